/*
 * A registry of show/hide panels keyed by GameObject name and filled in Awake. A panel can only be
 * reached after it has woken, and the last one woken under a name replaces any earlier one.
 * GetIsTweening is true until duration has passed on the unscaled clock.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UITween : MonoBehaviour
{
	static Dictionary<string, UITween> tweens = new Dictionary<string, UITween>();
	public float duration = 0.3f;
	float endTime;
	bool isShow;

	void Awake()
	{
		tweens[gameObject.name] = this;
	}

	public static void ShowTween(string name) { tweens[name].Play(true); }

	public static void HideTween(string name) { tweens[name].Play(false); }

	public static void SetTweenHide(string name)
	{
		// This hides at once. Any delayed call still pending also ends hidden, because it reads
		// the isShow that was cleared here.
		tweens[name].isShow = false;
		tweens[name].endTime = 0;
		tweens[name].gameObject.SetActive(false);
	}

	public static bool GetIsTweening(string name) { return Time.unscaledTime < tweens[name].endTime; }

	void Play(bool show)
	{
		isShow = show;
		endTime = Time.unscaledTime + duration;
		// Showing activates the object at once, while hiding leaves it active until the delayed
		// call. Show then hide within duration ends hidden, because the callback reads isShow when
		// it runs.
		gameObject.SetActive(show || gameObject.activeSelf);
		DOVirtual.DelayedCall(duration, () => gameObject.SetActive(isShow));
	}
}
