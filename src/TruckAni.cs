/*
 * After Open, openAngle rises by openSpeed degrees per second. Once it reaches 45, it goes back to
 * 0, the child DumpTruckArea's pit value is set to 0, and DumpTruckUnloadMissionOver is posted.
 */
using UnityEngine;

public class TruckAni : MonoBehaviour
{
	public float openAngle;
	public float openSpeed = 45;
	bool isOpening;

	public void Open()
	{
		isOpening = true;
	}

	void Update()
	{
		if (!isOpening) return;
		openAngle += openSpeed * Time.deltaTime;
		// At the default speed of 45, the opening finishes about one second after Open.
		if (openAngle < 45) return;
		isOpening = false;
		openAngle = 0;
		GetComponentInChildren<DumpTruckArea>().pitArea.FreshValue(0);
		NotificationCenter.DefaultCenter.PostNotification(this, "DumpTruckUnloadMissionOver");
	}
}
