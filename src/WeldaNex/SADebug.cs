// The game's own framework (WeldaNex): the framework's log, handed on to the engine's Debug log.
using System;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// WeldaNexのログ出力
	/// </summary>
	public static class SADebug
	{
		/// <summary>
		/// Every framework log call goes through these four methods, and each one passes its
		/// argument unchanged to UnityEngine.Debug.
		/// </summary>
		public static void Log(object message)
		{
			Debug.Log(message);
		}

		public static void LogWarning(object message)
		{
			Debug.LogWarning(message);
		}

		public static void LogError(object message)
		{
			Debug.LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Debug.LogException(exception);
		}
	}
}
