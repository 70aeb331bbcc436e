using UnityEngine;

/// <summary>
/// アニメーション中に効果音を再生する
/// </summary>
public class AnimationSoundController : MonoBehaviour
{
	/// <summary>
	/// 効果音再生
	/// </summary>
	/// <param name="soundResID"></param>
	public void PlaySound(string soundResID)
	{
		// A single string parameter lets Unity animation events call this method directly.
		WeldaNex.SAAudioManager.Play(soundResID, false, 2.0f);
	}
}
