/*
 * Circle tests between this area and a loader shovel, using the distance between their positions
 * and their radii.
 */
using UnityEngine;

public class DumpTruckArea : MonoBehaviour
{
	public PitArea pitArea = new PitArea();
	public float radius;

	public void ToggleTransfer(bool on)
	{
		enabled = on;
	}

	public bool isLoaderShovelInRange(LoaderArea shovel)
	{
		// The shovel is wholly inside: distance 2 with shovel radius 1 is true for radius 3 but
		// false for 2.5.
		return Distance(shovel) + shovel.radius <= radius;
	}

	public bool isLoaderShovelAllNoInRange(LoaderArea shovel)
	{
		// The shovel is wholly outside. A partial overlap makes both tests false.
		return Distance(shovel) >= radius + shovel.radius;
	}

	float Distance(LoaderArea shovel)
	{
		return (shovel.transform.position - transform.position).magnitude;
	}
}
