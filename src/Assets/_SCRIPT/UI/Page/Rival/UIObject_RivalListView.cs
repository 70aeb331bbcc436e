// The game's own UI object, missing from the first commit, written from its callers: the list area of the rival page (a scroll view of rival cells).
using UnityEngine;
using WeldaNex;

/// <summary>
/// ライバル一覧の表示エリア
/// </summary>
public class UIObject_RivalListView : SACustomBehaviour
{
	[SerializeField]
	private UITemplate_ScrollViewGenerator _scrollRoot;

	/// <summary>
	/// ユーザーセルを並べるスクロールビュー
	/// </summary>
	public UITemplate_ScrollViewGenerator ScrollRoot { get { return _scrollRoot; } }
}
