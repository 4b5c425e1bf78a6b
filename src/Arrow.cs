/*
 * Each frame, this moves the object onto followtarget and turns it about the vertical axis to face
 * target. Nothing happens while either one is unset.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public Transform followtarget, target;
	public bool isloaderTarget;

	public void Update()
	{
		if (followtarget == null || target == null) return;
		var direction = target.position - followtarget.position;
		transform.position = followtarget.position;
		// Atan2(x, z) measures yaw from +z toward +x: a direction of (1,0,0) gives 90 degrees.
		transform.eulerAngles = new Vector3(0, (float)(System.Math.Atan2(direction.x, direction.z) * 180 / System.Math.PI), 0);
	}
}
