/*
 * Switches a level's marker objects on and off: the level object itself, the final point, and the
 * mission and truck points, picked by list index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelCreater_H : MonoBehaviour
{
	public LevelMap levelMap;
	public GameObject loaderStartPoint, carStartPoint, finalPoint;
	public List<GameObject> missionPointList = new List<GameObject>();
	public List<GameObject> truckPointList = new List<GameObject>();

	public void InstantiateLevel()
	{
		gameObject.SetActive(true);
	}

	public void HideAll()
	{
		// This hides every mission and truck point but leaves finalPoint as it is.
		missionPointList.ForEach(p => p.SetActive(false));
		truckPointList.ForEach(p => p.SetActive(false));
	}

	public void ToggleFinalPoint(bool show) { finalPoint.SetActive(show); }

	/// <summary>
	/// Returns false without any change when index is past the end, so callers can step through
	/// points until it fails. A negative index still throws.
	/// </summary>
	public bool ToggleTruckPoint(int index, bool show)
	{
		if (index >= truckPointList.Count) return false;
		truckPointList[index].SetActive(show);
		return true;
	}

	/// <summary>
	/// This has no range check, so an index past the end of missionPointList throws.
	/// </summary>
	public void ToggleClearMissionPoint(int index, bool show) { missionPointList[index].SetActive(show); }
}

public class LevelMap
{
	public float carHeight;
}
