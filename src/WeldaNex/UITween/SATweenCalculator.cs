// The game's own framework (WeldaNex): easing curves for its tweens, by ease type.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// イージングの計算
	/// </summary>
	public static class SATweenCalculator
	{
		/// <summary>
		/// イージングの種類
		/// </summary>
		public enum EaseType
		{
			linear,
			spring,
			easeOutQuad,
			easeInCubic,
			easeInOutCubic,
			easeInQuart,
			easeOutQuart,
			easeInOutQuart,
			easeInQuint,
			easeOutSine,
			easeOutExpo,
			easeInCirc,
			easeInOutCirc,
			easeInOutBack,
		}

		/// <summary>
		/// 進み具合t（0～1）に対する進捗率（0で0、1で1）
		/// </summary>
		public static float Ease(EaseType type, float t)
		{
			// Any type without a case, linear among them, falls to the default and returns t
			// unchanged.
			switch (type)
			{
				case EaseType.spring:
					// Ends pinned at 0 and 1: at t=0 the sum is 0, and at t=1 the sine term is
					// multiplied by zero and the factor is 1; between them it overshoots.
					return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
				case EaseType.easeOutQuad:
					return -t * (t - 2f);
				case EaseType.easeInCubic:
					return t * t * t;
				case EaseType.easeInOutCubic:
					// The halves meet at t=0.5: the second branch gives 1+4×(−0.125)=0.5.
					return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
				case EaseType.easeInQuart:
					return t * t * t * t;
				case EaseType.easeOutQuart:
					return 1f - (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
				case EaseType.easeInOutQuart:
					return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
				case EaseType.easeInQuint:
					return t * t * t * t * t;
				case EaseType.easeOutSine:
					return Mathf.Sin(t * Mathf.PI * 0.5f);
				case EaseType.easeOutExpo:
					// The exponential alone reaches only about 0.999 at t=1, so t at or past 1
					// returns exactly 1.
					return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case EaseType.easeInCirc:
					return 1f - Mathf.Sqrt(1f - t * t);
				case EaseType.easeInOutCirc:
					return t < 0.5f
						? (1f - Mathf.Sqrt(1f - 4f * t * t)) * 0.5f
						: (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) * 0.5f;
				case EaseType.easeInOutBack:
					{
						// s is about 2.595, which makes the curve dip below 0 near the start and
						// pass 1 near the end.
						const float s = 1.70158f * 1.525f;
						if (t < 0.5f)
						{
							var u = 2f * t;
							return 0.5f * (u * u * ((s + 1f) * u - s));
						}
						var v = 2f * t - 2f;
						return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
					}
				default:
					return t;
			}
		}

		/// <summary>
		/// Vector3の補間
		/// </summary>
		public static Vector3 Calculate(EaseType type, Vector3 start, Vector3 end, float t)
		{
			// t is clamped to 0..1 first, but spring and easeInOutBack can still return values
			// outside 0..1, moving the result past start or end.
			var e = Ease(type, Mathf.Clamp01(t));
			return start + (end - start) * e;
		}
	}
}
