/*
 * isFading stays true from DoFade until fadeOutTime has passed, the callback has run, and
 * fadeInTime more has passed.
 */
using System;
using DG.Tweening;

public static class FadeEffect
{
	public static bool isFading;

	public static void DoFade(float fadeOutTime, Action callback, string text, float fadeInTime)
	{
		isFading = true;
		DOVirtual.DelayedCall(fadeOutTime, () => {
			if (callback != null) callback();
			DOVirtual.DelayedCall(fadeInTime, () => isFading = false);
		});
	}
}
