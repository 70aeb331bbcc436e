// The game's own page, missing from the first commit, written from its callers: the dialog that asks whether to take a nearby user's challenge.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// 挑戦を受けるかどうかのダイアログ。受けたら対戦IDを保存して成功、断るか時間切れなら失敗で閉じる
/// </summary>
public class UIPageFreeBattle_ChallengeResponseDialog : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGEFREEBATTLE_CHALLENGERESPONSEDIALOG";

	[SerializeField]
	private UILabel _userNameLabel;
	[SerializeField]
	private UILabel _ratingLabel;
	[SerializeField]
	private UILabel _remainTimeLabel;

	/// <summary>
	/// Read once in UIInit; UIUpdate, Answer and UIOnDelete all use it afterwards.
	/// </summary>
	private Sender _sender;
	/// <summary>
	/// Passed to the callback in UIOnDelete; true only when the player accepted and the server
	/// answered with errorCode 0.
	/// </summary>
	private bool _isSuccess;
	/// <summary>
	/// Set by the first Answer, so a timeout, a button and the update loop never send a second
	/// status.
	/// </summary>
	private bool _isEnd;
	/// <summary>
	/// Time.time when init ran; both the shown countdown and the timeout count from here.
	/// </summary>
	private float _startTime;

	private class Sender : SAUIContentBase.SenderBase
	{
		public Action<bool> _callback { get; set; }
		public FreeBattleUserInfo _challengerInfo { get; set; }
		public int _battleID { get; set; }
		public int _arenaCode { get; set; }
		public int _mapCode { get; set; }
		public int _waitTime { get; set; }
		public int _dispWaitTime { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		if (_sender._challengerInfo != null)
		{
			if (_userNameLabel != null) { _userNameLabel.text = _sender._challengerInfo.UserName; }
			if (_ratingLabel != null) { _ratingLabel.text = _sender._challengerInfo.Rating.ToString(); }
		}
		_startTime = Time.time;
		// The label starts at the full display time before the first update.
		SetRemainTime(_sender._dispWaitTime);
		yield return 0;
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
		if (_isEnd) { return; }
		// The label counts down _dispWaitTime but the timeout uses _waitTime, and the two can
		// differ: with 10 and 12, the label shows 0 from 10 seconds but no answer goes out until
		// 12.
		float elapsed = Time.time - _startTime;
		SetRemainTime(_sender._dispWaitTime - elapsed);
		if (elapsed >= _sender._waitTime)
		{
			// A timeout counts as a decline.
			Answer(false);
		}
	}

	void SetRemainTime(float seconds)
	{
		// Rounds up and clamps at zero, so 2.3 seconds shows 3 and a negative time shows 0.
		if (_remainTimeLabel != null) { _remainTimeLabel.text = Mathf.CeilToInt(Mathf.Max(0f, seconds)).ToString(); }
	}

	/// <summary>
	/// 挑戦に答えて閉じる
	/// </summary>
	void Answer(bool isAccept)
	{
		if (_isEnd) { return; }
		_isEnd = true;
		var param = new Dictionary<string, string>
		{
			{ "status", (isAccept ? UIPageFreeBattle_ChallengerDialog.POOL_STATUS_MATCHED : UIPageFreeBattle_ChallengerDialog.POOL_STATUS_WAIT).ToString() },
			{ "b_id", _sender._battleID.ToString() },
		};
		AppWWWManager.Instance.callWebAPIAsObservable<API_pvp_setLocationPoolStatus.result>(AppWWWManager.API.PVP_SET_LOCATION_POOL_STATUS, param)
			.Subscribe(result =>
			{
				// A decline is always a failure, even when the server call succeeds.
				_isSuccess = isAccept && result.errorCode == 0;
				// The answering side saves the battle with isOwner false; the challenging side
				// saves it with true.
				if (_isSuccess) { UIPageFreeBattle_ChallengerDialog.SaveBattle(_sender._battleID, false); }
				// The error handler below also closes, leaving _isSuccess false.
				Close();
			}, _ => Close()).AddTo(this);
	}

	void Close()
	{
		// Waits for the content root to go idle before going back, so the close does not cut into
		// a running transition.
		SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => ContentRoot.BackPage());
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btYes":
			Answer(true);
			break;
		case "btNo":
		case "btClose":
			Answer(false);
			break;
		}
	}

	/// <summary>
	/// 挑戦の応答ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, Action<bool> callback, FreeBattleUserInfo challengerInfo, int battleID, int arenaCode, int mapCode, int waitTime, int dispWaitTime)
	{
		var sender = new Sender()
		{
			_callback = callback,
			_challengerInfo = challengerInfo,
			_battleID = battleID,
			_arenaCode = arenaCode,
			_mapCode = mapCode,
			_waitTime = waitTime,
			_dispWaitTime = dispWaitTime
		};
		var overFrameMng = mng as SAUIOverFrameManager;
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender) : mng.PageOpen(RES_ID_DIALOG, sender, true);
		if (!ret) { AppDebug.LogError("UIPageFreeBattle_ChallengeResponseDialog.openDialog: ダイアログのオープンに失敗"); }
		return ret;
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		if (_sender != null && _sender._callback != null)
		{
			// Runs on every way the page is removed, giving the callback the result as it stood.
			_sender._callback(_isSuccess);
		}
	}

	protected override void GNaviSetting()
	{
	}
}
