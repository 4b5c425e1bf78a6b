/*
 * While inDumpArea is set, each frame lowers the pit value by currentDownSpeed, stopping at 0. The
 * step is per frame, not scaled by deltaTime.
 */
using UnityEngine;

public class LoaderArea : MonoBehaviour
{
	public bool inDumpArea;
	public PitArea pitArea = new PitArea();
	public float currentDownSpeed;
	public float radius;

	void Update()
	{
		if (inDumpArea) pitArea.MoveStep(-currentDownSpeed);
	}
}
