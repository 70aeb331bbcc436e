using System;

using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// @enum AUDIO_TYPE
	/// @brief Audio Type
	/// </summary>																									//! @brief 型
	public enum AUDIO_TYPE
	{
		/// <summary>BGM</summary>
		BGM,
		/// <summary>SE</summary>
		SE,
		/// <summary>Voice</summary>
		VOICE,
	}

	/// <summary>
	/// @enum AUDIO_STATAS
	/// @brief Audio Status Enum
	/// </summary>																									//! @brief Audioオブジェクトの状態
	public enum AUDIO_STATAS
	{
		/// <summary>Before initialization</summary>
		INIT,																										//! @brief 初期化前の状態
		/// <summary>Playing</summary>
		PLAY,																										//! @brief 再生中
		/// <summary>Stop</summary>
		STOP,																										//! @brief 停止中
		/// <summary>Pause</summary>
		PAUSE,																										//! @brief 一時停止中
		/// <summary>FadeIn</summary>
		FADEIN,																										//! @brief フェードイン中
		/// <summary>FadeOut</summary>
		FADEOUT,																									//! @brief フェードアウト中
	};
}
