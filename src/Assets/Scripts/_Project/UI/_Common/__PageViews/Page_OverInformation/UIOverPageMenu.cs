using UnityEngine;
using System.Collections;

using WeldaNex;

/// <summary>
/// This page adds no behaviour. Every override defers to the base or does nothing.
/// </summary>
public class UIOverPageMenu : SAUIPageBase
{
	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		// Init completes after one frame.
		yield return 0;
	}

	/// <summary>
	/// 初期化終了処理.
	/// </summary>
	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	/// <summary>
	/// ボタンイベント処理.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
	}
}
