/*
 * Plays the boss defeat LWF movie with no event handlers and marks initialization done in Awake.
 */
using LWF;
using UnityEngine;

/// <summary>
/// ボス撃破演出
/// </summary>
public class LwfObject_CrossFire : WeldaNex.SALWFObjectBase
{
	#region LWF method

	protected override string LWFName
	{
		get { return "LWF_CROSSFIRE"; }
	}

	private void Awake()
	{
		_isInitEnd = true;
	}

	#endregion
}
