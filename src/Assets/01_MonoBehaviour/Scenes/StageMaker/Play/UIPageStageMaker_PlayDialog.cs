/*
 * Detail popup for one stage maker stage. UIInit reads the stage code from the Sender, fetches the
 * stage info, and fills the title, stage ID, enemy thumbnails and field effect indicators. It
 * waits until the info arrives or the load fails. On failure it goes back once the page is idle
 * and current. Otherwise SetButtonObject picks a button layout from the list the popup was opened
 * from. UIButtonClicked starts a battle, edits, deletes, releases or shares the stage, or opens a
 * servant's details. After a successful delete or release it sets "isUpdate" on ContentRoot.Stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIPageStageMaker_PlayDialog : UIAnimatorPageAppBase {

	/// <summary>
	/// Filled by the opening page. CurrentListType selects the button layout and the last argument
	/// of the share dialog.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		//ステージID
		public int	StageId { set; get; }
		//表示押下時のリストの種類
		public UIPageStageMaker_PlayBase.ListType CurrentListType { set; get; }
	}

	private const int BACKGROUND_SIZE = 620;
	/// <summary>
	/// Compared as integers with _stageInfo.STATUS: NO_CLEAR 0, RELEASE_WAIT 1, RELEASE 2,
	/// RELEASE_STOP 3.
	/// </summary>
	public enum STATUS
	{
		NO_CLEAR,
		RELEASE_WAIT,
		RELEASE,
		RELEASE_STOP,
	}
	/// <summary>
	/// Compared with the single FIELD_EFFECT_DIV value, so at most one of the two "twice" effects
	/// is active.
	/// </summary>
	public enum EFFECT_DIV
	{
		NONE,
		ATTRIBUTE_TWICE,
		CROSSFIRE_TWICE,
	}
	[SerializeField]
	private UILabel		_titleLabel;
	[SerializeField]
	private UILabel		_stageIdLabel;
	[SerializeField]
	private List<UICommonObject_CharacterThumbnail>			_thumbList;
	[SerializeField]
	private GameObject	_buttonRootRelease;
	[SerializeField]
	private GameObject	_buttonRootStock;
	[SerializeField]
	private GameObject	_buttonRootOthers;
	[SerializeField]
	private GameObject	_statusObject;
	[SerializeField]
	private UILabel		_statusLabel;
	[SerializeField]
	private UIButton	_deleteButton;
	[SerializeField]
	private UIButton	_releaseButton;
	[SerializeField]
	private UILabel		_releaseLabel;
	[SerializeField]
	private UIButton	_shareButton;
	[SerializeField]
	private UILabel		_shareLabel;
	[SerializeField]
	private UISprite	_turnLimitSprite;
	[SerializeField]
	private UISprite	_crossFireSprite;
	[SerializeField]
	private UISprite	_attributeSprite;
	[SerializeField]
	private UILabel		_trunLimitLabel;
	[SerializeField]
	private UILabel		_crossFireLabel;
	[SerializeField]
	private UILabel		_attributeLabel;
	[SerializeField]
	private UISprite	_backGroundSprite;

	Sender						_sender;
	API_maker_getStageInfo.stageInfo	_stageInfo;
	/// <summary>
	/// Together with a null _stageInfo, this flag ends the wait in UIInit.
	/// </summary>
	bool						_isLoadFailed;
	private static Color COLOR_GRAY				= new Color(0.5f, 0.5f, 0.5f);
	private static Vector2 OTHERS_SHARE_BUTTON_POS = new Vector2(204f, 360f);

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();

		GetComponent<UIPanel>().alpha	= 0f;

		var sendParam = new Dictionary<string, string>();
		sendParam.Add("stage_code", _sender.StageId.ToString());

		SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_maker_getStageInfo.result>(
			AppWWWManager.API.MAKER_GETSTAGEINFO, sendParam).DoOnErrorRetryDialog(ContentRoot)
		.Subscribe(result =>
		{
			// _stageInfo stays null, so the wait ends only through this flag.
			if(result.errorCode != 0){
				AppDebug.LogError("Error: ErrorCode" + result.errorCode);
				_isLoadFailed = true;
				return;
			}

			_stageInfo = result.stageInfo;

			_titleLabel.text = _stageInfo.TITLE;
			_stageIdLabel.text = string.Format("[ffb400]ステージID: [-]{0}", _stageInfo.STAGE_CODE);

			var charaInfoList = _stageInfo.enemyDeckList;

			// Indexes _thumbList by deck position, so the deck must not have more entries than
			// _thumbList. Thumbnails past the deck size keep their scene state.
			for(var i = 0; i < charaInfoList.Count; ++i){
				_thumbList[i].CharacterInfo = new ParsedData_ServantUniq(charaInfoList[i].charaInfo, Loader).ThumbnailInfo;
				_thumbList[i].gameObject.SetActive(true);
			}
			// Example: FIELD_EFFECT_DIV 2 passes crossfire true and attribute false. A value of 0
			// grays out both effects.
			SetStageEffectObject(_stageInfo.LIMIT_TURN, (_stageInfo.FIELD_EFFECT_DIV == (int)EFFECT_DIV.CROSSFIRE_TWICE), (_stageInfo.FIELD_EFFECT_DIV == (int)EFFECT_DIV.ATTRIBUTE_TWICE));
		});

		yield return new WaitWhile(() => _stageInfo == null && !_isLoadFailed);

		// BackPage is run only once ContentRoot is idle and this page is current, and the rest of
		// the setup is skipped.
		if(_isLoadFailed){
			SAUtility.waitConditionsComplete(
				() => {
					return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
				},
				() => {
					ContentRoot.BackPage();
				}
			);
			yield break;
		}

		//ボタンの設定
		SetButtonObject();

		yield return 0;
	}

	protected override void GNaviSetting()
	{
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		// Plays for every button, including thumbnail buttons.
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		// 共通
		switch(btn.name){
			case "btStart":
					// The battle settings are saved under "BATTLEINFO". The load sequence pairs an
					// end-game call, sent with force=1, with opening character select for this
					// stage's code.
					var battleInfo = new Competition_Data();
					battleInfo.SetBattleType(Competition_Data.BattleType.StageMaker);
					battleInfo.IsArenaBattle = false;
					battleInfo.Save("BATTLEINFO");
					var loadSequence = new LoadSequenceHandler(ContentRoot, () =>
					{
						ContentRoot.PageOpen("RES_ID_UIPAGECHARACTERSELECT", new UIPageCharacterSelect.Sender{MapCode=_stageInfo.STAGE_CODE}, true );
					},
						new WebAPICallHandler<API_pvp_endGame.result>(new Dictionary<string, string>{{"v_div","1"},{"s_div","1"},{"force","1"}}, ContentRoot)
					);
				loadSequence.StartSequence();
				break;

			case "btback":
				ContentRoot.BackPage();
				break;

			// 掲示板確認
			case "btMessageView":
				UIPageMessageDialog_MessageView_BBS.OpenDialog(ContentRoot, new MessageTargetInfo(MessageTargetCodeDiv.StageMaker, _stageInfo.STAGE_CODE, _stageInfo.TITLE));
				break;

			case "btDelete":
				Action<bool>	onYesNoClosed_delete	= null;
				onYesNoClosed_delete	= isYes =>
				{
					if(isYes){
						// action_div 2 here and 1 in btRelease select the status change. The page
						// goes back and "isUpdate" is set even when errorCode is nonzero.
						new LoadSequenceHandler(ContentRoot,
							// 削除したらページを戻す
							new WebAPICallHandler<API_maker_setStageStatus.result>(new Dictionary<string, string>{{"stage_code",_sender.StageId.ToString()},{"action_div","2"}}, result =>
							{
								if(result.errorCode != 0){
									AppDebug.LogError("Error: ErrorCode" + result.errorCode);
								}

								SAUtility.waitConditionsComplete(
									() => {
										return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
									},
									() => {
										ContentRoot.BackPage();
										ContentRoot.Stack.set("isUpdate", true);
									}
								);
							}, ContentRoot
						)).StartSequence();
					}
				};
				UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確認", "このステージを削除しますか？\n※反映までに時間がかかる場合があります※", "", onYesNoClosed_delete);
				break;

			case "btEdit":
				//公開待ち、公開停止中の時は編集し再度プレイして公開申請するので確認をしてあげる
				if(_stageInfo.STATUS == (int)STATUS.RELEASE_WAIT || _stageInfo.STATUS == (int)STATUS.RELEASE_STOP){
					Action<bool>	onYesNoClosed_edit	= null;
					onYesNoClosed_edit	= isYes =>
					{
						if(isYes){
							SAUtility.waitConditionsComplete(
								() => {
									return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
								},
								() => {
									ContentRoot.PageOpen("RES_ID_UIPageStageMaker_CreateField", new UIPageStageMaker_CreateBase.Sender{StageId=_sender.StageId});
								}
							);
						}
					};
					UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確認", "編集をすると再度クリアしなければ公開できません\nよろしいでしょうか？", "", onYesNoClosed_edit);
				}else{
					// In any other status the editor opens without a prompt, again only once the
					// page is idle and current.
					SAUtility.waitConditionsComplete(
						() => {
							return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
						},
						() => {
							ContentRoot.PageOpen("RES_ID_UIPageStageMaker_CreateField", new UIPageStageMaker_CreateBase.Sender{StageId=_sender.StageId});
						}
					);
				}
				break;
			case "btRelease":
				Action<bool>	onYesNoClosed_rel	= null;
				onYesNoClosed_rel	= isYes =>
				{
					if(isYes){
						new LoadSequenceHandler(ContentRoot,
							new WebAPICallHandler<API_maker_setStageStatus.result>(new Dictionary<string, string>{{"stage_code",_sender.StageId.ToString()},{"action_div","1"}}, result =>
							{
								// On error neither "isUpdate" nor the share dialog is set or
								// shown.
								if(result.errorCode != 0){
									AppDebug.LogError("Error: ErrorCode" + result.errorCode);
									return;
								}

								ContentRoot.Stack.set("isUpdate", true);
							//シェアダイアログ呼び出し
							UIPageStageMaker_ImageDialog.openDialog(ContentRoot, "公開されました！", "あなたのステージが公開されました\nさっそくライバルにシェアしてみましょう\n※反映までに時間がかかる場合があります※", 
								"StageMakerScreen_bg_ppp01", _stageInfo.STAGE_CODE, _stageInfo.TITLE, true);
							}, ContentRoot
						)).StartSequence();
					}
				};
				UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確認", "このステージを公開しますか？", "", onYesNoClosed_rel);
				break;
			case "btShare":
				// The last argument is true only when the popup was opened from the RELEASE list.
				UIPageStageMaker_SendChallengeDialog.openDialog(ContentRoot, _stageInfo.STAGE_CODE, _stageInfo.TITLE, (_sender.CurrentListType == UIPageStageMaker_PlayBase.ListType.RELEASE));
				break;
		}

		// Thumbnail buttons are found by name. The first enemy entry with a matching ITEM_CODE is
		// shown from the already loaded charaInfo.
		if(btn.name.Contains("UICommonObject_CharacterThumbnail")){
			var thumb = btn.GetComponent<UICommonObject_CharacterThumbnail>();
			foreach(var charaInfo in _stageInfo.enemyDeckList){
				if(charaInfo.charaInfo.ITEM_CODE == thumb.CharacterInfo.ItemCode){
					//  鯖落ちても見れるように通信を入れない
					UIPageCommon_ServantDetail.openServantDetail_charaInfo(
						ContentRoot,
						charaInfo.charaInfo,
						true,
						false,
						"",
						false
					);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Needs _sender, and for STOCK also _stageInfo.STATUS, so UIInit calls it only after the stage
	/// info has loaded. The branches give three layouts: the player's released stage, the player's
	/// stock stage, or another user's stage. In STOCK, release is disabled only for NO_CLEAR. A
	/// STATUS of RELEASE matches no case and leaves the status label unchanged.
	/// </summary>
	public void SetButtonObject()
	{
		//公開中表示
		if(_sender.CurrentListType == UIPageStageMaker_PlayBase.ListType.RELEASE){
			_buttonRootRelease.SetActive(true);
			_buttonRootStock.SetActive(false);
			_buttonRootOthers.SetActive(false);
			_deleteButton.gameObject.SetActive(true);
			_statusObject.SetActive(true);
			_statusLabel.text = "公開中";
		}
		//作成中表示
		else if(_sender.CurrentListType == UIPageStageMaker_PlayBase.ListType.STOCK){
			_buttonRootRelease.SetActive(false);
			_buttonRootStock.SetActive(true);
			_buttonRootOthers.SetActive(false);
			_deleteButton.gameObject.SetActive(true);
			_statusObject.SetActive(true);
			//暫定でシェアは非表示で
			_shareButton.isEnabled = false;
			_shareLabel.color = COLOR_GRAY;

			//	ステージの公開状態に合わせてボタンの描画
			switch(_stageInfo.STATUS){
				case (int)STATUS.NO_CLEAR:
					_statusLabel.text = "未クリア";
					_releaseButton.isEnabled = false;
					_releaseLabel.color = COLOR_GRAY;
					break;
				case (int)STATUS.RELEASE_STOP:
					_statusLabel.text = "公開停止";
					break;
				case (int)STATUS.RELEASE_WAIT:
					_statusLabel.text = "公開待ち";
					break;
			}

		}
		else{
			//他ユーザーのステージを見に行く場合
			_buttonRootRelease.SetActive(false);
			_buttonRootStock.SetActive(false);
			_buttonRootOthers.SetActive(true);
			_releaseButton.gameObject.SetActive(false);
			_statusObject.SetActive(false);
			_deleteButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only grays out sprites and labels and never restores their colors, so it expects one call on
	/// a freshly built page.
	/// </summary>
	public void SetStageEffectObject(int turnCount, bool isCrossFireTwice, bool isAttributeTwice)
	{
		// Example: 15 shows "15ターン以内". Zero or less grays the turn limit and leaves the label text
		// unchanged.
		if(turnCount > 0){
			_trunLimitLabel.text = (turnCount + "ターン以内");
		}else{
			_turnLimitSprite.color	= COLOR_GRAY;
			_trunLimitLabel.color	= COLOR_GRAY;
		}
		if(!isCrossFireTwice){
			_crossFireSprite.color	= COLOR_GRAY;
			_crossFireLabel.color	= COLOR_GRAY;
		}
		if(!isAttributeTwice){
			_attributeSprite.color	= COLOR_GRAY;
			_attributeLabel.color	= COLOR_GRAY;
		}
	}
}
