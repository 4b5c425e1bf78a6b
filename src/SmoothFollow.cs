/*
 * Keeps named camera setups and picks the current one by name. An unknown name makes List.Find
 * return null, so currentCamera becomes null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public List<SmoothFollowData> cameras = new List<SmoothFollowData>();
	public SmoothFollowData currentCamera;

	public void ChangeCameraByName(string name)
	{
		currentCamera = ReturnCamera(name);
	}

	public SmoothFollowData ReturnCamera(string name)
	{
		return cameras.Find(c => c.name == name);
	}
}

public class SmoothFollowData
{
	public string name;
	public bool isFirstPerson;
}
