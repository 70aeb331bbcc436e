/*
 * Plays the successful boss defeat LWF movie, adds no handlers, and marks initialization done in
 * Awake.
 */
using LWF;
using UnityEngine;

/// <summary>
/// ボス撃破演出
/// </summary>
public class LwfObject_CrossFire_Suc : WeldaNex.SALWFObjectBase
{
	#region LWF method

	protected override string LWFName
	{
		get { return "LWF_CROSSFIRE_SUC"; }
	}

	private void Awake()
	{
		_isInitEnd = true;
	}

	#endregion
}
