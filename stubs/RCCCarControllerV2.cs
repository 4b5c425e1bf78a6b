// Stand-in for Realistic Car Controller's RCCCarControllerV2, a vehicle physics asset: whether the player drives it.
using UnityEngine;

/// <summary>
/// Only the canControl flag; no driving or physics, unlike the real controller.
/// </summary>
public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl;
}
