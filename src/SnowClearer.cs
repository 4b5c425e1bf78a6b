/*
 * Holds references to the game rule and road centre and a shovelFull flag. ToggleClearer switches
 * the component's enabled flag.
 */
using UnityEngine;

public class SnowClearer : MonoBehaviour
{
	public CarParkGameRule gameRule;
	public Transform roadCenter;
	public bool shovelFull;

	public void ToggleClearer(bool on)
	{
		enabled = on;
	}
}
