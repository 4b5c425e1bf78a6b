// Stand-in for DOTween (DG.Tweening): delayed calls on the stand-in engine's clock.
using System;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }
	}

	public static class DOVirtual
	{
		public static void DelayedCall(float delay, Action callback, bool ignoreTimeScale = true)
		{
			UnityEngine.Engine.Delay(delay, !ignoreTimeScale, callback);
		}
	}
}
