/*
 * Dialog that lets a player share a stage maker stage, with text chosen by whether the stage is
 * their own. openDialog builds a Sender with the stage ID, name and ownership, then opens the page
 * over the frame when the manager supports it. UIInit reads that Sender and fills three templates.
 * Button clicks then put the stage name and ID into the templates. They either open an external
 * share URL or, for the board button, open a message write dialog once the content root is idle.
 */
using System;
using System.Collections;
using UnityEngine;
using WeldaNex;

public class UIPageStageMaker_SendChallengeDialog : UIAnimatorPageAppBase
{
	const string RES_ID_UIPAGESTAGEMAKER_SENDCHALLENGEDIALOG = "RES_ID_UIPAGESTAGEMAKER_SENDCHALLENGEDIALOG";

	[SerializeField]
	private UILabel _mainMessage = default(UILabel);

	[SerializeField]
	private UILabel _stageIdLabel = default(UILabel);

	[SerializeField]
	private GameObject _shareRoot = default(GameObject);

	[SerializeField]
	private GameObject _shareRootDMM = default(GameObject);

	Sender _sender;

	string _inviteTextTemplate;
	string _bbsTextTemplate;
	string _mainMessageTemplate;
	/// <summary>
	/// Set while a board write dialog is waiting for the content root to go idle, so repeated taps
	/// queue only one dialog. The callback clears it.
	/// </summary>
	bool _isOpenMessage;

	public class Sender : SAUIContentBase.SenderBase
	{
		public int StageId { get; set; }
		public string StageName { get; set; }
		public bool IsMine { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		// With isDMM false, only _shareRoot is shown.
		var isDMM = false;
		_shareRoot.SetActive(!isDMM);
		_shareRootDMM.SetActive(isDMM);
		
		_sender = GetSenderObject<Sender>();

		GetComponent<UIPanel>().alpha = 0.0f;

		// The templates mark the stage name as {0} and the stage ID as {1}. These are filled later
		// with Replace, not string.Format.
		_inviteTextTemplate = _sender.IsMine
			? "【挑戦状】\nライバルアリーナVSでオリジナルステージ『{0}』(ステージID：{1})を作りました！挑戦を待つ！！\n\nvsとは⇒http://game-site.example/\n#ライバルアリーナ"
			: "【メイカーズ】\n『{0}』\n(ステージID：{1})\n#ライバルアリーナ";

		_bbsTextTemplate = _sender.IsMine
			? "【挑戦状】\nメイカーズで『{0}』(ステージID：{1})を作りました！挑戦を待つ！！"
			: "【メイカーズ】\n『{0}』\n(ステージID：{1})";

		_mainMessageTemplate = _sender.IsMine
			? "友達に自分の作ったステージへの\n挑戦状をおくろう！"
			: "このステージを友達に教えよう！";

		_mainMessage.text = _mainMessageTemplate;
		_stageIdLabel.text = string.Format("[ffb400]ステージID: [-]{0}", _sender.StageId);

		yield return 0;
	}

	protected override void GNaviSetting()
	{
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");

		switch (btn.name)
		{
			case "btBack":
				ContentRoot.BackPage();
				break;
			
			case "btLine":
				Application.OpenURL("line://msg/text/" + EscapeString());
				break;

			case "btTwitter":
				Application.OpenURL("twitter://post?message=" + EscapeString());
				break;
			
			case "btTwitterDMM":
				Application.OpenURL("https://twitter.com/intent/tweet?text=" + EscapeString());
				break;

			case "btWorldBBS":
				if (_isOpenMessage)
				{
					break;
				}
				_isOpenMessage = true;
				SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
				{
					_isOpenMessage = false;
					var message = _bbsTextTemplate.Replace("{0}", _sender.StageName).Replace("{1}", _sender.StageId.ToString());
					var sender = new UIPageMessageDialog_Write.Sender(message, new MessageTargetInfo(MessageTargetCodeDiv.World, 0, "ワールド板"), false, 0);
					UIPageMessageDialog_Write.OpenDialog(ContentRoot, sender);
				});
				break;
		}
	}

	public static bool openDialog(SAUIContentManager mng, int stageID, string title, bool isMine)
	{
		// A manager that is an SAUIOverFrameManager opens the page over the frame, and any other
		// manager uses PageOpen. A false result is logged and returned.
		var ofmng = mng as SAUIOverFrameManager;
		bool ret = false;

		Sender sender = new Sender()
		{
			StageId = stageID,
			StageName = title,
			IsMine = isMine
		};
		if (ofmng != null)
		{
			ret = ofmng.PageOpenOverFrame(RES_ID_UIPAGESTAGEMAKER_SENDCHALLENGEDIALOG, sender);
		}
		else
		{
			ret = mng.PageOpen(RES_ID_UIPAGESTAGEMAKER_SENDCHALLENGEDIALOG, sender, true);
		}
		if (ret == false)
		{
			AppDebug.LogError("UIPageStageMaker_SendChallengeDialog: ダイアログのオープンに失敗 ");
		}
		return ret;
	}
	
	/// <summary>
	/// Fills the invite template with the stage name and ID, then URL-escapes the result so it can
	/// be appended to a share URL.
	/// </summary>
	private string EscapeString()
	{
		return WWW.EscapeURL(_inviteTextTemplate.Replace("{0}", _sender.StageName).Replace("{1}", _sender.StageId.ToString()));
	}
}
