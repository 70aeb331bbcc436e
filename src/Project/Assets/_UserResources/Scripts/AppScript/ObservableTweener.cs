// The game's own class, missing from the first commit, written from its callers: tweens as observables. Each tweener
// sends, once a frame, the value eased (SATweenCalculator) from "from" to "to" over "duration" seconds of frame time, sends "to" last and
// completes (over unscaled time when isIgnoreTimeScale); callers write the values where they want them (ForEachAsync). In UniRx's namespace, where its callers
// (one of them writes UniRx.ObservableTweener) find it.
using System;
using UnityEngine;
using WeldaNex;

namespace UniRx
{
	public static class ObservableTweener
	{
		public static IObservable<float> FloatTweener(this float from, float to, float duration, SATweenCalculator.EaseType easeType = SATweenCalculator.EaseType.linear, bool isIgnoreTimeScale = false)
		{
			return Tween(duration, easeType, isIgnoreTimeScale).Select(v => from + (to - from) * v);
		}

		public static IObservable<Vector2> Vector2Tweener(this Vector2 from, Vector2 to, float duration, SATweenCalculator.EaseType easeType = SATweenCalculator.EaseType.linear, bool isIgnoreTimeScale = false)
		{
			return Tween(duration, easeType, isIgnoreTimeScale).Select(v => new Vector2(from.x + (to.x - from.x) * v, from.y + (to.y - from.y) * v));
		}

		public static IObservable<Vector3> Vector3Tweener(this Vector3 from, Vector3 to, float duration, SATweenCalculator.EaseType easeType = SATweenCalculator.EaseType.linear, bool isIgnoreTimeScale = false)
		{
			return Tween(duration, easeType, isIgnoreTimeScale).Select(v => new Vector3(from.x + (to.x - from.x) * v, from.y + (to.y - from.y) * v, from.z + (to.z - from.z) * v));
		}

		public static IObservable<Color> ColorTweener(this Color from, Color to, float duration, SATweenCalculator.EaseType easeType = SATweenCalculator.EaseType.linear, bool isIgnoreTimeScale = false)
		{
			return Tween(duration, easeType, isIgnoreTimeScale).Select(v => new Color(from.r + (to.r - from.r) * v, from.g + (to.g - from.g) * v, from.b + (to.b - from.b) * v, from.a + (to.a - from.a) * v));
		}

		/// <summary>The eased progress (0 to 1) once a frame, from the frame after subscription, ending with 1.</summary>
		private static IObservable<float> Tween(float duration, SATweenCalculator.EaseType easeType, bool isIgnoreTimeScale)
		{
			return Observable.Create<float>(observer =>
			{
				float elapsed = 0f;
				IDisposable frames = null;
				frames = Observable.EveryUpdate().Subscribe(_ =>
				{
					elapsed += isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
					float t = (duration <= 0f || elapsed >= duration) ? 1f : elapsed / duration;
					observer.OnNext(t >= 1f ? 1f : SATweenCalculator.Ease(easeType, t));
					if (t >= 1f)
					{
						if (frames != null) { frames.Dispose(); }
						observer.OnCompleted();
					}
				});
				return frames;
			});
		}
	}
}
