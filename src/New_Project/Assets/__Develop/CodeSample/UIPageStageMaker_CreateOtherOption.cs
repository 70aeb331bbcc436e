/*
 * Builds the last stage maker step, where the player sets a title and up to three tag icons and
 * sends the whole stage to the server. UIInit restores the title and tag checks from _stageInfo,
 * then applies the selection limit. Back stores the values unchecked and returns to STEP5. Next
 * validates the title through StringManager and, only if it passes, SendAPIStageInfo posts every
 * setting. On success, a dialog either starts a test battle through character select or returns to
 * STEP0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UnityEngine;
using UniRx;
using MiniJSON;
using PartyEditor;
using P31RestKit;
using LitJson;

public class UIPageStageMaker_CreateOtherOption : UIPageStageMaker_CreateBase {

	const int MAX_TAG_BUTTONSELECT_COUT = 3;

	[SerializeField]
	private UIInput _input;

	[SerializeField]
	private List<UIObject_StageMakerItem> _tagIconList = new List<UIObject_StageMakerItem>();

	protected override IEnumerator UIInit()
	{
        yield return StartCoroutine(base.UIInit());

		_input.value = _stageInfo.Title;

		// TagIconList values are used as indexes into _tagIconList, while SetOptionData stores
		// each icon's ItemCode, so restoring needs each icon's ItemCode to equal its position.
		foreach(int index in _stageInfo.TagIconList)
		{
			_tagIconList[index].setCheck();
		}

		checkButtonLimit();
    }

	protected override void UIButtonClicked (UIButton btn)
	{
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);

        switch (btn.name){
        case "BackButton":
			SAUtility.waitConditionsComplete(
				() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
				() => {
					// Back stores the tags and raw title without validation and ignores the return
					// value.
					SetOptionData(false);
					_endTransition = TRANSITION.BACK;
					ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP5], new Sender(){Transition = TRANSITION.BACK_START, StageInfo = _stageInfo});
				});
            break;
        case "NextButton":
			SAUtility.waitConditionsComplete(
				() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
				() => {
					// The send runs only when SetOptionData returns true, which needs the
					// name-check callback to have set isClear before SetOptionData returns.
					if( SetOptionData(true) == false){
						return;
					}
					SendAPIStageInfo();
				});
            break;
		case "InfoButton":
			UIPageCommon_OkDialog.openDialog(ContentRoot, "タイトルとアイコン設定", "好みのタイトルとアイコン選びましょう。", false, null, string.Empty);
			break;

        default:
            break;
        }

		// 発生したボタンがTag切り替えボタンだった際
		if( btn.name.Contains("TagButton")){
			// A tag click toggles that icon and then reapplies the three-icon limit.
			UIObject_StageMakerItem tagItem = btn.GetComponent<UIObject_StageMakerItem>();
			tagItem.setCheck();

			checkButtonLimit();
		}
	}

	/// <summary>
	/// ステージ情報にデータを設定
	/// </summary>
	/// <returns>The option data.</returns>
	/// <param name="isCheck">If set to <c>true</c> is check.</param>
	private bool SetOptionData(bool isCheck)
	{
		// The codes of checked icons are gathered first, then copied into the existing list.
		List<int> newSet = new List<int>();

		foreach( UIObject_StageMakerItem check in _tagIconList){
			if( check.IsCheck){
				newSet.Add(check.ItemCode);
			}
		}

		// リストを上書きしようとするとエラーが出るための
		// 回避策です。
		_stageInfo.TagIconList.Clear();
		foreach(int itemCode in newSet){
			_stageInfo.TagIconList.Add(itemCode);
		}

		bool isClear = false;
		// 決定ボタンでの生成の場合はチェックをかけます
		if ( isCheck ){
			// NONE stores the title and allows the send; an empty or whitespace-only title, or any
			// other result, opens a failure dialog and leaves isClear false.
			StringManager.checkNameString(_input.value, (resultCode,name)=>
				{
					switch (resultCode) {
					case StringManager.CHECK_RESULT.NONE:
						_stageInfo.Title = _input.value;
						isClear = true;
						break;
					case StringManager.CHECK_RESULT.NO_INPUT_ERROR:
					case StringManager.CHECK_RESULT.WHITE_SPACE_ERROR:
						UIPageCommon_OkDialog.openDialog(ContentRoot, "設定失敗", "タイトルが設定されていません", false, null, string.Empty);
						break;
					default:
						UIPageCommon_OkDialog.openDialog(ContentRoot, "設定失敗", "不適切な言葉が使用されています", false, null, string.Empty);
						break;
					}
				});
		}
		else
		{
			// Without the check the title is stored exactly as typed, and the method returns
			// false.
			_stageInfo.Title = _input.value;
		}
		return isClear;
	}

	/// <summary>
	/// Counts the checked icons. At MAX_TAG_BUTTONSELECT_COUT or more, each unchecked icon is
	/// disabled, and checked icons keep their state so they can still be unchecked. Below the
	/// limit, all icons are enabled. For example, 3 checked out of 8 disables the other 5.
	/// </summary>
	private void checkButtonLimit()
	{
		// チェック済みの数をカウント
		int count = 0;
		foreach( UIObject_StageMakerItem cell in _tagIconList){
			if( cell.IsCheck){
				count++;
			}
		}

		// チェック数に合わせて切り替えボタンのOnOffを切り替えます
		foreach( UIObject_StageMakerItem cell in _tagIconList){
			if( count >= MAX_TAG_BUTTONSELECT_COUT){
				if( cell.IsCheck == false){
                    cell.setButtonEnable(false);
				}
			}else{
                cell.setButtonEnable(true);
			}
		}
	}

    /// <summary>
    /// ステージ情報送信
    /// </summary>
    private void SendAPIStageInfo()
	{
		// 送信に必要な情報を作成
		Dictionary<string, string> postParam = new Dictionary<string, string>();
	    // Every setting is sent as a string, and the tag, item and Election collections are
	    // serialized to JSON with MiniJSON.
	    postParam.Add("stage_code", _stageInfo.StageId.ToString());
	    postParam.Add("title", _stageInfo.Title.ToString());
	    postParam.Add("background_code", _stageInfo.BackGroudId.ToString());
	    postParam.Add("field_effect_div", _stageInfo.FieldEffect.ToString());
	    postParam.Add("limit_turn_div", _stageInfo.FieldTurn.ToString());
	    postParam.Add("field_item_drop_rate_div", _stageInfo.ItemPercent.ToString());
	    postParam.Add("enemy_player_think_div", _stageInfo.Thought.ToString());
	    postParam.Add("enemy_player_think_rank_div", _stageInfo.ThinkDepth.ToString());
	    postParam.Add("guardian_div", _stageInfo.Guardian.ToString());
	    string str = Json.Serialize(_stageInfo.TagIconList);
	    postParam.Add("tag_codes", str);
	    str = Json.Serialize(_stageInfo.ItemIdList);
	    postParam.Add("field_drop_items", str);
	    str = Json.Serialize(_stageInfo.Election);
	    postParam.Add("enemy_unit_positions", str);

		// A failed call offers a retry dialog; a nonzero errorCode in the result is only logged
		// and stops here, with no dialog.
		SAManagerBase<AppWWWManager>.Instance
			.callWebAPIAsObservable<API_maker_setEditInfo.result>(AppWWWManager.API.MAKER_SETEDITINFO, postParam)
            .DoOnErrorRetryDialog(ContentRoot,"エラーが発生しました。リトライしますか？")
            .Subscribe(
				result => {
					if ( result.errorCode != 0 )
					{
						AppDebug.LogError("Error: ErrorCode" + result.errorCode);
						return;
					}

					// Once this page is current, the completion dialog opens; "no" (the 保存 button)
					// goes back to STEP0 and "yes" (挑戦) starts a test battle.
					SAUtility.waitConditionsComplete(
						() => {return ContentRoot.IsCurrent(this);},
						() => {
                                UIPageStageMaker_ImageDialog.openDialog(ContentRoot,
                                                               "完 成", "ステージが完成しました！\nすぐに挑戦しますか？\nクリアすると公開することができます",
                                                               "StageMakerScreen_bg_ppp02",
                                                               (isYes) => {
							        // いいえが押されとき
                                    if (isYes == false){
                                        SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
                                                                         ()=>{ ContentRoot.PageOpen(UIPageStageMaker_CreateBase.StepDic[STEP.STEP0]);});
                                        return;
                                    }
                                    // 挑戦開始時
                                    SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this),
                                                                     ()=> {
                                                                        // バトルステージに行く前にバトル情報のインスタンスを渡しておく
                                                                        Competition_Data competitionData = new Competition_Data();
                                                                        // The battle data is saved under "BATTLEINFO" as a
                                                                        // non-arena StageMaker battle before the endGame
                                                                        // call. When that sequence finishes, character
                                                                        // select opens with the returned STAGE_CODE and
                                                                        // STEP0 as its back page.
                                                                        competitionData.SetBattleType(Competition_Data.BattleType.StageMaker);
                                                                        competitionData.IsArenaBattle = false;
                                                                        competitionData.Save("BATTLEINFO");

                                                                        // バトルのみでフロー通信
                                                                        LoadSequenceHandler loadSequence = new LoadSequenceHandler(ContentRoot, ()=>{ ContentRoot.PageOpen("RES_ID_UIPAGECHARACTERSELECT", new UIPageCharacterSelect.Sender(){MapCode=result.STAGE_CODE, BackPage=UIPageStageMaker_CreateBase.StepDic[STEP.STEP0]}, true);},
                                                                                   new WebAPICallHandler<API_pvp_endGame.result>(new Dictionary<string, string>(){
                                                                                        {"v_div", "1"},
                                                                                        {"s_div", "1"},
                                                                                        {"force", "1"},
                                                                    }, ContentRoot));
                                                                    // Creating the handler does not start it;
                                                                    // StartSequence begins the endGame call.
                                                                    loadSequence.StartSequence();
                                                                    });
						                                return;
						},
						"挑戦", "保存", null);
                    });
		});
	}
}
