// The game's own framework (WeldaNex.UITween): one step of a tween sequence - a transform property moved from one value to another over time.
using System;
using UnityEngine;

namespace WeldaNex.UITween
{
	/// <summary>
	/// シーケンスの一つの動き
	/// </summary>
	[Serializable]
	public class TweenStep
	{
		/// <summary>動かす値</summary>
		public enum PROPERTY
		{
			Position,
			Scale,
			Rotation,
		}

		/// <summary>動かす対象（未設定ならTweenerのオブジェクト）</summary>
		public Transform target;
		public PROPERTY property = PROPERTY.Position;
		public Vector3 from;
		public Vector3 to;
		/// <summary>開始までの秒数</summary>
		public float delay;
		/// <summary>動く秒数</summary>
		public float duration;
		public SATweenCalculator.EaseType easeType = SATweenCalculator.EaseType.linear;

		/// <summary>
		/// 経過時間elapsedの時の値を対象に設定する
		/// </summary>
		public void Apply(Transform owner, float elapsed)
		{
			var trs = target != null ? target : owner;
			if (trs == null || elapsed < delay)
			{
				return;
			}
			var t = duration <= 0f ? 1f : (elapsed - delay) / duration;
			var value = SATweenCalculator.Calculate(easeType, from, to, t);
			switch (property)
			{
				case PROPERTY.Position:
					trs.localPosition = value;
					break;
				case PROPERTY.Scale:
					trs.localScale = value;
					break;
				case PROPERTY.Rotation:
					trs.localEulerAngles = value;
					break;
			}
		}
	}
}
