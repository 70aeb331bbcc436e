// The game's own UI object, missing from the first commit, written from its callers: the search and invite area of the rival page.
using UnityEngine;
using WeldaNex;

/// <summary>
/// ライバル検索・招待の表示エリア
/// </summary>
public class UIObject_RivalSearchView : SACustomBehaviour
{
	/// <summary>招待の共有ボタン（アプリ版）</summary>
	public GameObject _shareButtonRootView;
	/// <summary>招待の共有ボタン（DMM版）</summary>
	public GameObject _shareButtonRootView_DMM;

	[SerializeField]
	private UILabel _userIdLabel;
	[SerializeField]
	private UIInput _searchInput;

	/// <summary>自分のユーザーID</summary>
	public UILabel UserIdLabel { get { return _userIdLabel; } }

	/// <summary>検索するユーザーIDの入力欄</summary>
	public UIInput SearchInput { get { return _searchInput; } }
}
