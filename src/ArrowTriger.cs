/*
 * Aims the Arrow found under this object at exit and clears its isloaderTarget flag.
 */
using UnityEngine;

public class ArrowTriger : MonoBehaviour
{
	public Transform exit;

	public Arrow GetArrowComponent
	{
		get { return GetComponentInChildren<Arrow>(); }
	}

	public void ChangeTargetToExit()
	{
		GetArrowComponent.target = exit;
		GetArrowComponent.isloaderTarget = false;
	}
}
