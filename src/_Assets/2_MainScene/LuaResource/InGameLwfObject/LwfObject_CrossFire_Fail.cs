/*
 * Plays the failed boss defeat LWF movie, adds no handlers, and marks initialization done in
 * Awake.
 */
using LWF;
using UnityEngine;

/// <summary>
/// ボス撃破失敗演出
/// </summary>
public class LwfObject_CrossFire_Fail : WeldaNex.SALWFObjectBase
{
	#region LWF method

	protected override string LWFName
	{
		get { return "LWF_CROSSFIRE_FAIL"; }
	}

	private void Awake()
	{
		_isInitEnd = true;
	}

	#endregion
}
