// The game's own page, missing from the first commit, written from its callers: the rank-up effect dialog of the PvP result, showing the rank symbol before and after.
using System;
using System.Collections;
using UnityEngine;
using WeldaNex;

/// <summary>
/// ランクアップ演出ダイアログ。演出が終わるか、タップで閉じ、閉じたら終了コールバックを呼ぶ
/// </summary>
public class UIPageResult_PvP_RankUpEffect : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGERESULT_PVP_RANKUPEFFECT";

	// 演出の長さ（秒）
	private const float EFFECT_SEC = 3f;

	/// <summary>
	/// Either sprite slot may be left empty in the prefab; UIInit then skips that picture instead
	/// of setting it.
	/// </summary>
	[SerializeField]
	private UISprite _beforeRankSprite;
	[SerializeField]
	private UISprite _afterRankSprite;

	/// <summary>
	/// Kept after UIInit so that UIOnDelete can still reach the end callback when the page is
	/// removed.
	/// </summary>
	private Sender _sender;
	/// <summary>
	/// Set by the first Close, so the timer ending and a tap cannot both call BackPage.
	/// </summary>
	private bool _isClosing;

	/// <summary>
	/// Protected so that the rank-down subclass can build the same sender and pass it to Open with
	/// its own resource ID.
	/// </summary>
	protected class Sender : SAUIContentBase.SenderBase
	{
		public SAResourceManager.SpritePair _beforeRankSpritePair { get; set; }
		public SAResourceManager.SpritePair _afterRankSpritePair { get; set; }
		public Action _onEnd { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		if (_beforeRankSprite != null && _sender._beforeRankSpritePair != null) { _sender._beforeRankSpritePair.SetSprite(_beforeRankSprite); }
		if (_afterRankSprite != null && _sender._afterRankSpritePair != null) { _sender._afterRankSpritePair.SetSprite(_afterRankSprite); }
		yield return 0;
	}

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
		// The timer starts only after init has ended. After EFFECT_SEC (3 seconds) it calls Close,
		// which does nothing if a tap has already closed the dialog.
		StartCoroutine(WaitEffectEnd());
	}

	IEnumerator WaitEffectEnd()
	{
		yield return new WaitForSeconds(EFFECT_SEC);
		Close();
	}

	void Close()
	{
		if (_isClosing) { return; }
		_isClosing = true;
		// BackPage is held until ContentRoot is idle, so the back step is not issued while a page
		// transition is still running.
		SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => ContentRoot.BackPage());
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		// Any button closes the dialog, which is how a tap ends the effect early.
		Close();
	}

	/// <summary>
	/// 演出ダイアログを開く
	/// </summary>
	public static bool OpenEffectDialog(SAUIContentManager mng, SAResourceManager.SpritePair beforeRankSpritePair, SAResourceManager.SpritePair afterRankSpritePair, Action onEnd)
	{
		return Open(mng, RES_ID_DIALOG, new Sender() { _beforeRankSpritePair = beforeRankSpritePair, _afterRankSpritePair = afterRankSpritePair, _onEnd = onEnd });
	}

	protected static bool Open(SAUIContentManager mng, string resID, Sender sender)
	{
		var overFrameMng = mng as SAUIOverFrameManager;
		// If the manager is an SAUIOverFrameManager, the dialog opens over the frame; otherwise it
		// opens as an ordinary page.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(resID, sender) : mng.PageOpen(resID, sender, true);
		if (!ret)
		{
			AppDebug.LogError("OpenEffectDialog: ダイアログのオープンに失敗 " + resID);
			// When the open fails, the end callback runs at once, so the caller's flow still goes
			// on without the dialog.
			if (sender._onEnd != null) { sender._onEnd(); }
		}
		return ret;
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		// This is the normal place where the end callback runs: once the dialog page is deleted,
		// whether the timer or a tap closed it.
		if (_sender != null && _sender._onEnd != null) { _sender._onEnd(); }
	}

	protected override void GNaviSetting()
	{
	}
}
