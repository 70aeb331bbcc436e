using UnityEngine;

using AppDefine;

public abstract class AppDebug
{
	protected	AppDebug(){ }

	public static void Log(object message)
	{
		#if	FORCE_DEBUG_MODE
			Debug.Log(message);
		#endif
	}
	
	public static void Log(object message, Object context)
	{
		#if	FORCE_DEBUG_MODE
			Debug.Log(message, context);
		#endif
	}
	
	public static void LogWarning(object message)
	{
		#if	FORCE_DEBUG_MODE
			Debug.LogWarning(message);
		#endif
	}
	
	public static void LogWarning(object message, Object context)
	{
		#if	FORCE_DEBUG_MODE
			Debug.LogWarning(message, context);
		#endif
	}
	
	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
	
	public static void LogError(object message, Object context)
	{
		Debug.LogError(message, context);
	}
}
