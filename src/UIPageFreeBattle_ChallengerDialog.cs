// The game's own page, missing from the first commit, written from its callers: the dialog shown while the player's challenge to a nearby user waits for an answer.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// 近くのユーザーへの挑戦ダイアログ。相手が受けたら対戦IDを保存して成功、断られたり時間切れやキャンセルなら失敗で閉じる
/// </summary>
public class UIPageFreeBattle_ChallengerDialog : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGEFREEBATTLE_CHALLENGERDIALOG";

	// 待機プールの状態（setLocationPoolStatus/getLocationPoolStatusのstatus）
	public const int POOL_STATUS_WAIT = 1;		// 待機中
	public const int POOL_STATUS_CHALLENGE = 2;	// 挑戦中
	public const int POOL_STATUS_CHALLENGED = 3;	// 挑戦を受けている
	public const int POOL_STATUS_MATCHED = 4;		// 対戦成立
	public const int POOL_STATUS_LEAVE = 5;		// 待機プールから抜けた（断られた）

	// 状態確認の間隔（秒）
	private const float POLLING_SEC = 1f;

	[SerializeField]
	private UILabel _messageLabel;
	[SerializeField]
	private UILabel _remainTimeLabel;

	private Sender _sender;
	/// <summary>
	/// Passed to the callback in UIOnDelete; true only when a match with a positive battle ID came
	/// back.
	/// </summary>
	private bool _isSuccess;
	/// <summary>
	/// Set by the first Finish; it stops the polling loop and any later Finish call.
	/// </summary>
	private bool _isEnd;

	private class Sender : SAUIContentBase.SenderBase
	{
		public Action<bool> _callback { get; set; }
		public int _targetUserID { get; set; }
		public int _arenaCode { get; set; }
		public int _mapCode { get; set; }
		public int _waitTime { get; set; }
		public int _dispWaitTime { get; set; }
		public bool _isUseProvisionDeck { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		if (_messageLabel != null) { _messageLabel.text = "対戦を申し込んでいます"; }
		SetRemainTime(_sender._dispWaitTime);
		yield return 0;
	}

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
		// The challenge sequence starts only after init has ended, so the request and countdown
		// begin once the page is open.
		StartCoroutine(ChallengeSequence());
	}

	void SetRemainTime(float seconds)
	{
		if (_remainTimeLabel != null) { _remainTimeLabel.text = Mathf.CeilToInt(Mathf.Max(0f, seconds)).ToString(); }
	}

	IEnumerator ChallengeSequence()
	{
		bool isWaiting = true;
		// Registers the challenge with the target, arena, map and deck div (2 when the provision
		// deck is used, else 1); the wait ends on a reply or an error alike.
		SetPoolStatus(new Dictionary<string, string>
		{
			{ "status", POOL_STATUS_CHALLENGE.ToString() },
			{ "target_user_id", _sender._targetUserID.ToString() },
			{ "arena_code", _sender._arenaCode.ToString() },
			{ "map_code", _sender._mapCode.ToString() },
			{ "deck_div", (_sender._isUseProvisionDeck ? 2 : 1).ToString() },
		}, () => isWaiting = false);
		while (isWaiting) { yield return 0; }

		// The countdown starts after registration has answered, so request time does not use up
		// the wait.
		float startTime = Time.time;
		while (!_isEnd)
		{
			float elapsed = Time.time - startTime;
			SetRemainTime(_sender._dispWaitTime - elapsed);
			if (elapsed >= _sender._waitTime)
			{
				// A timeout fails and puts the player back to WAIT before closing.
				Finish(false, true);
				yield break;
			}

			isWaiting = true;
			// One poll at a time: the loop waits for each reply and then pauses POLLING_SEC, so
			// polls come about one second plus the request time apart.
			AppWWWManager.Instance.callWebAPIAsObservable<API_pvp_getLocationPoolStatus.result>(AppWWWManager.API.PVP_GET_LOCATION_POOL_STATUS, new Dictionary<string, string>())
				.Subscribe(result =>
				{
					isWaiting = false;
					// A match needs a battle ID above zero; this side saves it as owner.
					if (result.status == POOL_STATUS_MATCHED && result.battle_id > 0)
					{
						SaveBattle(result.battle_id, true);
						Finish(true, false);
					}
					else if (result.status == POOL_STATUS_LEAVE || result.status == POOL_STATUS_WAIT)
					{
						// LEAVE or WAIT means the target refused, so the page closes without
						// sending WAIT; any other status keeps polling.
						Finish(false, false);
					}
				}, _ => isWaiting = false).AddTo(this);
			// A failed poll only ends the wait, and the loop polls again.
			while (isWaiting) { yield return 0; }
			// After a Finish inside the reply, the loop leaves at its next check, after this
			// pause.
			yield return new WaitForSeconds(POLLING_SEC);
		}
	}

	/// <summary>
	/// 成立した対戦を保存する（対戦画面が読む）
	/// </summary>
	public static void SaveBattle(int battleID, bool isOwner)
	{
		// Both dialogs write the same "BATTLEINFO" data: read it, set the battle ID and owner
		// flag, then save it under the same key.
		Competition_Data battleData = Competition_Data.GetData("BATTLEINFO");
		battleData.SetBattleID(battleID);
		battleData.IsOwner = isOwner;
		battleData.Save("BATTLEINFO");
	}

	void SetPoolStatus(Dictionary<string, string> param, Action onEnd)
	{
		// onEnd runs on a reply or an error, so callers carry on whatever the outcome.
		AppWWWManager.Instance.callWebAPIAsObservable<API_pvp_setLocationPoolStatus.result>(AppWWWManager.API.PVP_SET_LOCATION_POOL_STATUS, param)
			.Subscribe(_ => onEnd(), _ => onEnd()).AddTo(this);
	}

	/// <summary>
	/// 結果を覚えて閉じる（失敗なら待機に戻す）
	/// </summary>
	void Finish(bool isSuccess, bool isReturnToWait)
	{
		// The first call wins; later calls from the poll, the timeout or a button do nothing.
		if (_isEnd) { return; }
		_isEnd = true;
		_isSuccess = isSuccess;
		// Going back waits for the content root to go idle.
		Action close = () => SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => ContentRoot.BackPage());
		if (isReturnToWait)
		{
			// On cancel or timeout the status is reset to WAIT first, and the page closes only
			// after that request answers.
			SetPoolStatus(new Dictionary<string, string> { { "status", POOL_STATUS_WAIT.ToString() } }, close);
		}
		else
		{
			close();
		}
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btCancel":
		case "btClose":
		case "btNo":
			// Cancelling ends the same way as a timeout.
			Finish(false, true);
			break;
		}
	}

	/// <summary>
	/// 挑戦ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, Action<bool> callback, int targetUserID, int arenaCode, int mapCode, int waitTime, int dispWaitTime, bool isUseProvisionDeck)
	{
		var sender = new Sender()
		{
			_callback = callback,
			_targetUserID = targetUserID,
			_arenaCode = arenaCode,
			_mapCode = mapCode,
			_waitTime = waitTime,
			_dispWaitTime = dispWaitTime,
			_isUseProvisionDeck = isUseProvisionDeck
		};
		var overFrameMng = mng as SAUIOverFrameManager;
		// Over-frame managers open the dialog over the current frame, others use PageOpen with
		// true; a failure is logged and returned.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender) : mng.PageOpen(RES_ID_DIALOG, sender, true);
		if (!ret) { AppDebug.LogError("UIPageFreeBattle_ChallengerDialog.openDialog: ダイアログのオープンに失敗"); }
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
