// The game's own framework (WeldaNex.UITween): a named sequence of tween steps that a Tweener plays (set up in the prefab).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex.UITween
{
	/// <summary>
	/// Tweenerが再生する名前付きのシーケンス
	/// </summary>
	[Serializable]
	public class TweenSequence
	{
		/// <summary>シーケンス名（"State0"、"Show"など）</summary>
		public string name = string.Empty;

		/// <summary>同時に動く各ステップ（それぞれ遅延と時間を持つ）</summary>
		public List<TweenStep> steps = new List<TweenStep>();

		/// <summary>全ステップが終わるまでの秒数</summary>
		public float Length
		{
			get
			{
				float length = 0f;
				foreach (var step in steps)
				{
					length = Mathf.Max(length, step.delay + step.duration);
				}
				return length;
			}
		}
	}
}
