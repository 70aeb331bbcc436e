// The game's own page, missing from the first commit, written from its callers: shows another user's main deck (opened from a rival cell's deck button in the rival page's place, so closing it opens that page again).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// 他ユーザーのメインデッキ表示
/// </summary>
public class UIPageRival_OtherUserDeckViewer : UIAnimatorPageAppBase
{
	[SerializeField]
	private UILabel _userNameLabel;
	[SerializeField]
	private UILabel _deckNameLabel;
	/// <summary>デッキのユニット名（1行に1体）</summary>
	[SerializeField]
	private UILabel _unitListLabel;

	private Sender _sender;

	public class Sender : SAUIContentBase.SenderBase
	{
		public string UserName;
		public int TargetUserID;
		/// <summary>マスコットのデッキならtrue</summary>
		public bool IsMascot;
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		if (_userNameLabel != null) { _userNameLabel.text = _sender.UserName; }

		var param = new Dictionary<string, string> { { "target_user_id", _sender.TargetUserID.ToString() } };
		if (_sender.IsMascot) { param.Add("mascot_id", _sender.TargetUserID.ToString()); }

		bool isLoaded = false;
		SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_unit_getMainDeckInfo.result>(AppWWWManager.API.UNIT_GETMAINDECKINFO, param)
			.Subscribe(result =>
			{
				if (_deckNameLabel != null) { _deckNameLabel.text = result.deckName; }
				if (_unitListLabel != null) { _unitListLabel.text = string.Join("\n", result.deckInfo.Select(chara => chara.ITEM_NAME).ToArray()); }
				isLoaded = true;
			}, _ => isLoaded = true).AddTo(this);

		while (!isLoaded) { yield return 0; }
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btClose":
		case "btBack":
			// ライバル一覧はこのページをスタックせずに開く
			ContentRoot.PageOpen("RES_ID_UIPAGERIVAL_TOP");
			break;
		}
	}

	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_PageMoveTarget("RES_ID_UIPAGERIVAL_TOP");
	}
}
