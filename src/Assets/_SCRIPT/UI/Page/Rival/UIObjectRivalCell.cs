// The game's own UI object, missing from the first commit, written from its callers: one user of the rival, black list and stage maker result lists,
// with its follow, deck, message board and unblock buttons (follow and deck are the page's, the others are sent out as events).
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// ライバル（ユーザー）セル
/// </summary>
public class UIObjectRivalCell : SACustomBehaviour, IScrollableCell<object>
{
	[SerializeField]
	private UILabel _userNameLabel;
	[SerializeField]
	private UILabel _userIdLabel;
	/// <summary>フォロー／フォロー解除（ページが処理する）</summary>
	[SerializeField]
	private UIButton _followButton;
	[SerializeField]
	private UILabel _followButtonLabel;
	/// <summary>デッキ表示（ページが処理する）</summary>
	[SerializeField]
	private UIButton _deckButton;
	[SerializeField]
	private UIButton _bbsButton;
	[SerializeField]
	private UIButton _releaseBlockButton;
	/// <summary>無効時にセルを覆う板</summary>
	[SerializeField]
	private GameObject _fadeBoard;

	private RivalUserInfo _userInfo;
	private bool _isMaxFollow;

	private Subject<RivalUserInfo> _onClickBBSButtonSubject = new Subject<RivalUserInfo>();
	private Subject<RivalUserInfo> _onClickReleaseBlockSubject = new Subject<RivalUserInfo>();

	/// <summary>掲示板ボタンが押された</summary>
	public IObservable<RivalUserInfo> OnClickBBSButtonObservable { get { return _onClickBBSButtonSubject; } }

	/// <summary>ブロック解除ボタンが押された</summary>
	public IObservable<RivalUserInfo> OnClickReleaseBlockObservable { get { return _onClickReleaseBlockSubject; } }

	/// <summary>
	/// 表示するユーザー
	/// </summary>
	public RivalUserInfo UserInfo
	{
		get { return _userInfo; }
		set { _userInfo = value; UpdateView(); }
	}

	/// <summary>
	/// フォロー数が上限ならtrue（未フォローのユーザーをフォローできない）
	/// </summary>
	public bool IsMaxFollow
	{
		get { return _isMaxFollow; }
		set { _isMaxFollow = value; UpdateView(); }
	}

	void Awake()
	{
		if (_bbsButton != null)
		{
			_bbsButton.onClick.Add(new EventDelegate(() => { if (_userInfo != null) { _onClickBBSButtonSubject.OnNext(_userInfo); } }));
		}
		if (_releaseBlockButton != null)
		{
			_releaseBlockButton.onClick.Add(new EventDelegate(() => { if (_userInfo != null) { _onClickReleaseBlockSubject.OnNext(_userInfo); } }));
		}
	}

	bool IsFollowing
	{
		get { return _userInfo != null && (_userInfo.FollowDiv == RivalUserInfo.FollowStatus.Follow || _userInfo.FollowDiv == RivalUserInfo.FollowStatus.Rival); }
	}

	void UpdateView()
	{
		if (_userInfo == null) { return; }
		if (_userNameLabel != null) { _userNameLabel.text = _userInfo.UserName; }
		if (_userIdLabel != null) { _userIdLabel.text = _userInfo.IsMascot ? string.Empty : _userInfo.UserID.ToString(); }
		if (_followButtonLabel != null) { _followButtonLabel.text = IsFollowing ? "フォロー解除" : "フォロー"; }
		if (_followButton != null) { _followButton.isEnabled = !_userInfo.IsDisable && (IsFollowing || !_isMaxFollow); }
		if (_fadeBoard != null) { _fadeBoard.SetActive(_userInfo.IsDisable); }
	}

	/// <summary>
	/// 無効（フォロー解除済みなど）の表示にする
	/// </summary>
	public void SetFadeBoard()
	{
		UpdateView();
		if (_fadeBoard != null) { _fadeBoard.SetActive(true); }
		if (_followButton != null) { _followButton.isEnabled = false; }
		if (_deckButton != null) { _deckButton.isEnabled = false; }
	}

	/// <summary>
	/// 弟子バトル（ステージメーカーの結果）用の表示：デッキとブロック解除は出さない
	/// </summary>
	public void SetDeshiBattleUI()
	{
		if (_deckButton != null) { _deckButton.gameObject.SetActive(false); }
		if (_releaseBlockButton != null) { _releaseBlockButton.gameObject.SetActive(false); }
	}

	public Transform GetTransform()
	{
		return CacheTransform;
	}

	public object GetValue()
	{
		return _userInfo;
	}

	public void SetValue(object value)
	{
		UserInfo = value as RivalUserInfo;
	}
}
