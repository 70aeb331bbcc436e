/*
 * Calls one intro-quest API and turns its combined result into the separate result shapes used for
 * the area, battle and reward steps. CallNovicMissionAPI sends the step and a suffixed area code,
 * keeps the raw response, and then copies the fields for the requested step into a field or into
 * saved battle data before it calls back. The BATTLE step saves a Competition_Data under
 * "BATTLEINFO". OnStateIdle_OtherPageOpenCheck reads whatever is stored under that same key and
 * opens a battle talk page when the stored map is the capture mission.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 初心者支援ミッションに関するリソースを管理します
/// </summary>
public class AppNoviceMissionManager : WeldaNex.SAManagerBase<AppNoviceMissionManager>
{
	//========================================================================
	//	定数
	//========================================================================

	/// <summary>
	/// 初心者支援ミッションのエリアコード
	/// </summary>
	public const int	QUEST_CODE_NOVICE_MISSION	= 9801;
	/// <summary>
	/// 初心者支援ミッションのエリアコード(チュートリアル)
	/// </summary>
	public const int    QUEST_CODE_NOVICE_MISSION_TUTORIAL = 9003;
	/// <summary>
	/// 初心者支援ミッションのエリアコード(チュートリアル)
	/// </summary>
	public const int    QUEST_CODE_NOVICE_MISSION_TUTORIAL_SECOND = 9004;
	/// <summary>
	/// 捕獲ミッションのエリアコード
	/// </summary>
	public const int	QUEST_CODE_CAPTURE_MISSION	= 9601;
    /// <summary>
	/// クエストのステップ
	/// </summary>
    public enum STEP
    {
        /// <summary>
		/// なし
		/// </summary>
        NONE = 0,
        /// <summary>
        /// マップ
        /// </summary>
        AREA = 10,
        /// <summary>
        /// バトル
        /// </summary>
        BATTLE = 30,
        /// <summary>
        /// リザルト
        /// </summary>
        RESULT = 40,
    };

	//========================================================================
	//	フィールド
	//========================================================================

	// クエスト・エリア選択のAPI情報
	API_tutorial_manageIntroQuest.result    _apiResultObject;

	// クエスト報酬受け取りのAPI情報
	API_quest_getReward.result				_apiRewardResult;
    // クエストエリアのAPI情報
    API_quest_getAreaList.result _apiQuestArea;

	//========================================================================
	//	プロパティ
	//========================================================================
    public API_quest_getReward.result getAPIRewardResult { get { return this._apiRewardResult; } }
    /// <summary>
    /// Holds the latest raw response, which every API callback sets before it does any
    /// step-specific copying.
    /// </summary>
    public API_tutorial_manageIntroQuest.result getAPIResult { get { return this._apiResultObject; } }
	//========================================================================
	//	メソッド
	//========================================================================

	/// 待機状態の時に他外部UIページを開こうとしているか判定 (trueで阻止、falseで継続)
	public bool OnStateIdle_OtherPageOpenCheck(WeldaNex.SAUIContentManager contentRoot)
	{
        // Reads the battle data stored under "BATTLEINFO", the key the BATTLE step of
        // CallNovicMissionAPI saves to.
        Competition_Data competitionData = Competition_Data.GetData("BATTLEINFO");
        if (competitionData.MapCode == QUEST_CODE_CAPTURE_MISSION) 
        {
            // Builds the capture-mission battle talk, using the talk resource and action name
            // exactly as written.
            var senderTalk = new UIPageTalk_AppTalk.Sender("RES_ID_STORY960101_BATTLE_JSON", "NO_ACTON");
            // A plain content manager opens the talk as a normal page; an over-frame manager opens
            // it over the current frame instead.
            if (contentRoot as WeldaNex.SAUIOverFrameManager == null)
            {
				contentRoot.PageOpen("RES_ID_UIPAGETUTORIAL_BATTLETALK", senderTalk, true);
            }
            else
            {
				(contentRoot as WeldaNex.SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGETUTORIAL_BATTLETALK", senderTalk);
            }
        }
		// Always returns false, so the idle state is never blocked; opening the talk page is only
		// a side effect.
		return false;
	}

    /// <summary>
    /// The callback runs only after the step's data has been stored, so the getters and
    /// "BATTLEINFO" are up to date when it fires.
    /// </summary>
    public void CallNovicMissionAPI(STEP step, int areaCode, System.Action cb)
    {
        // Example: step BATTLE with areaCode 9801 sends pid "30" and area_code "980101". The "01"
        // is appended as text, not added as a number.
        Dictionary<string, string> data = new Dictionary<string, string>()
        {
            {"pid", ((int)step).ToString()},
            {"area_code", (areaCode.ToString() + "01")},
        };

        AppWWWManager.Instance.PreloadCacheOrWWWCall(data, (API_tutorial_manageIntroQuest.result result) =>
            {
                this._apiResultObject = result;
                // For NONE or any value without a case, only the raw result is stored, and the
                // callback still runs.
                switch (step)
                {
                    case STEP.AREA:
                        {
                            // Packs the area-related fields into an area-list result, so the area
                            // step gets the same shape a normal area-list response has.
                            API_quest_getAreaList.result questAreaAPIResult = new API_quest_getAreaList.result();
                            questAreaAPIResult.areaList = _apiResultObject.areaList;
                            questAreaAPIResult.deckInfo = _apiResultObject.questDeckInfo;
                            questAreaAPIResult.stageInfo = _apiResultObject.stageInfo;
                            this._apiQuestArea = questAreaAPIResult;
                            break;
                        }
                    case STEP.BATTLE:
                        {
                            // Copies the battle fields from the intro-quest response into a normal
                            // battle-info shape. The deck comes from battleDeckInfo, not from
                            // questDeckInfo.
                            API_battle_getBattleInfo.result battleInfo = new API_battle_getBattleInfo.result();
                            battleInfo.myInfo = _apiResultObject.myInfo;
                            battleInfo.areaInfo = _apiResultObject.areaInfo;
                            battleInfo.fieldInfo = _apiResultObject.fieldInfo;
                            battleInfo.deckInfo = _apiResultObject.battleDeckInfo;
                            battleInfo.enemyPlayerInfo = _apiResultObject.enemyPlayerInfo;
                            battleInfo.enemyDeckInfo = _apiResultObject.enemyDeckInfo;
                            battleInfo.captureItemInfo = _apiResultObject.captureItemInfo;
                            battleInfo.unitTypeList = _apiResultObject.unitTypeList;
                            battleInfo.enableCaptureFlg = _apiResultObject.enableCaptureFlg;
                            battleInfo.openQuestMapDivGroup= _apiResultObject.openQuestMapDivGroup;
                            battleInfo.openQuestMapCode = _apiResultObject.openQuestMapCode;

                            Competition_Data compData = new Competition_Data();

                            // デッキ情報
                            Dictionary<int, int> charaInfo = new Dictionary<int, int>();
                            // Maps each DECK_ORDER to the first entry that has a non-negative
                            // POSITION_CODE. Example: (order 1, pos -1) then (order 1, pos 2)
                            // gives {1:2}, because the negative entry is skipped and does not
                            // claim the key.
                            foreach (API_battle_getBattleInfo.deckInfo info in battleInfo.deckInfo)
                            {
                                if (!charaInfo.ContainsKey(info.DECK_ORDER))
                                {
                                    if (info.POSITION_CODE >= 0)
                                    {
                                        charaInfo.Add(info.DECK_ORDER, info.POSITION_CODE);
                                    }
                                }
                            }


                            // Stores the code exactly as passed in, without the "01" suffix sent
                            // to the API.
                            compData.AreaID = areaCode;

                            // Matching is done on the decimal text, and the branches are tried in
                            // order: 9801, then 9003, then 9004. Example: areaCode 980105 contains
                            // "9801" and is treated as Novice. Any code that matches none of them
                            // falls back to the capture mission 9601 with the Capture battle type.
                            if (areaCode.ToString().Contains(AppNoviceMissionManager.QUEST_CODE_NOVICE_MISSION.ToString()))
                            {
                                compData.MapCode = AppNoviceMissionManager.QUEST_CODE_NOVICE_MISSION;
                                compData.SetBattleType(Competition_Data.BattleType.Novice);
                            }
                            else if (areaCode.ToString().Contains(AppNoviceMissionManager.QUEST_CODE_NOVICE_MISSION_TUTORIAL.ToString()))
                            {
                                compData.MapCode = AppNoviceMissionManager.QUEST_CODE_NOVICE_MISSION_TUTORIAL;
                                compData.SetBattleType(Competition_Data.BattleType.Novice);
                            }
                            else if (areaCode.ToString().Contains(AppNoviceMissionManager.QUEST_CODE_NOVICE_MISSION_TUTORIAL_SECOND.ToString()))
                            {
                                compData.MapCode = AppNoviceMissionManager.QUEST_CODE_NOVICE_MISSION_TUTORIAL_SECOND;
                                compData.SetBattleType(Competition_Data.BattleType.Novice);
                            }
                            else
                            {
                                compData.MapCode = AppNoviceMissionManager.QUEST_CODE_CAPTURE_MISSION;
                                compData.SetBattleType(Competition_Data.BattleType.Capture);
                            }

                            compData.SetCharacter(charaInfo);
                            compData.BattleInfo = battleInfo;
                            compData.SetBattleID(0);

                            // 選択したカードを保存しておく
                            compData.Save("BATTLEINFO");
                            break;
                        }
                    case STEP.RESULT:
                        {
                            // Copies the reward fields into the shape returned by
                            // getAPIRewardResult.
                            API_quest_getReward.result rewardResult = new API_quest_getReward.result();
                            rewardResult.CurrentGem = _apiResultObject.CurrentGem;
                            rewardResult.CurrentVm = _apiResultObject.CurrentVm;
                            rewardResult.captureList = _apiResultObject.captureList;
                            rewardResult.quest_status = _apiResultObject.quest_status;
                            rewardResult.openQuestMapCode = _apiResultObject.openQuestMapCode;
                            rewardResult.achievementInfo = _apiResultObject.achievementInfo;
                            rewardResult.ED_SCENARIO_ID = _apiResultObject.ED_SCENARIO_ID;
                            rewardResult.enableCaptureFlg = _apiResultObject.enableCaptureFlg;
                            rewardResult.openQuestMapDivGroup = _apiResultObject.openQuestMapDivGroup;
                            this._apiRewardResult = rewardResult;                            

                            break;
                        }
                }
                // Runs for every step, after that step's fields have been stored.
                cb.Invoke();
            });
    }
}
