using UnityEngine;

/// <summary>
/// マイページメニューのセルクラス
/// </summary>
public class UIObject_AnimationTargetSampleCell : UIObject_MyPageMenuCellBase
{
	// Use this for initialization
	protected void Start ()
	{
		// 親クラスのを呼び出して
		base.Start();
	}
}
