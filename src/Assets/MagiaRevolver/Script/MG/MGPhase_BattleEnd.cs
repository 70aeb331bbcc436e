/*
 * Runs the last phase of a battle as three coroutines. PhaseInit clears target effects, stops a
 * looping sound and blocks touch. PhaseMain handles the end of the match: for real PvP it waits
 * for the server to confirm the outcome, then shows any forced-result message, offers the report
 * dialog after a FORCE_DROW PvP battle, sends the end notice and plays the win or lose
 * presentation through SetEndText. PhaseEnd stops recording and picks the next screen by battle
 * type. For Quest battles, ContinueProgress's callbacks set _isContinue, and PhaseEnd reads it to
 * choose between ending the quest and retrying. Most network steps send a request and then poll a
 * flag or result field once per frame.
 */
using LWF;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MGPhase_BattleEnd : MGPhaseBase
{
    /// <summary>
    /// Set only inside the continue API callback, when the server reports success. PhaseEnd's Quest
    /// branch reads it after ContinueProgress returns to choose between the END request and the
    /// retry path. Nothing in this class sets it back to false.
    /// </summary>
    private bool _isContinue;

    public MGPhase_BattleEnd()
    {
    }

    /// <summary>
    /// Maps each forced result type to the message plate text that PhaseMain shows; an empty string
    /// means no plate. PhaseMain looks it up with the indexer, so any ForceBattleResult that
    /// reaches PhaseMain needs an entry here or the lookup throws.
    /// </summary>
    private static readonly Dictionary<MGDef.RESULT_TYPE, string> ResultStr = new Dictionary<MGDef.RESULT_TYPE, string>()
    {
        { MGDef.RESULT_TYPE.NORMAL, string.Empty },
        { MGDef.RESULT_TYPE.PLAYER_LEAVING, string.Empty },
        { MGDef.RESULT_TYPE.ENEMY_LEAVING, "対戦相手が降参しました" },
        { MGDef.RESULT_TYPE.WATCHING_PLAYER_LEAVING, "対戦相手が降参しました" },
        { MGDef.RESULT_TYPE.PLAYER_ERROR, "サーバーとの通信に失敗しました" },
        { MGDef.RESULT_TYPE.FORCE_DROW, "不正なデータを検出しました" },
        { MGDef.RESULT_TYPE.BOTH_LOSE, string.Empty },
        { MGDef.RESULT_TYPE.TURN_EXCESS, "制限ターンを超えました" },
        { MGDef.RESULT_TYPE.SKILL_LOSE, "スキルによる敗北" },
        { MGDef.RESULT_TYPE.SKILL_WIN, "スキルによる勝利" },
    };

    /// <summary>
    /// SetEndText reads each row by position. Index 0 is the status for setStatus(true, ...), 1 the
    /// status for setStatus(false, ...), 2 an optional field motion (null skips it), 3 the BGM
    /// resource ID and 4 the LWF result animation. The rows are: 0 default win, 1 quest win before
    /// the last area step, 2 quest win at the last step, 3 loss, 4 draw, 5 watched loss that is not
    /// BOTH_LOSE. Entries are cast back to these types, so changing a row's order or types breaks
    /// those casts.
    /// </summary>
    object[][] resultDataList = new object[][]
    {
        new object[]{
            MGMiniCharaManager.STATUS.LOSE,
            MGMiniCharaManager.STATUS.WIN,
            MGDef.FIELD_MOTION.PLAYER_WIN,
            "RES_ID_BGM_RESULT_WIN",
            MGLWFManager.LWF_DIV.WIN,
        },
        new object[]{
            MGMiniCharaManager.STATUS.LOSE,
            MGMiniCharaManager.STATUS.WIN,
            MGDef.FIELD_MOTION.PLAYER_WIN,
            "RES_ID_BGM_RESULT_WIN",
            MGLWFManager.LWF_DIV.OVERCOME,
        },
        new object[]{
            MGMiniCharaManager.STATUS.LOSE,
            MGMiniCharaManager.STATUS.WIN,
            MGDef.FIELD_MOTION.PLAYER_WIN,
            "RES_ID_BGM_RESULT_WIN",
            MGLWFManager.LWF_DIV.EXPSORTIEFIN,
        },
        new object[]{
            MGMiniCharaManager.STATUS.WIN,
            MGMiniCharaManager.STATUS.LOSE,
            MGDef.FIELD_MOTION.PLAYER_LOSE,
            "RES_ID_BGM_RESULT_LOSS",
            MGLWFManager.LWF_DIV.LOSE,
        },
        new object[]{
            MGMiniCharaManager.STATUS.BAD,
            MGMiniCharaManager.STATUS.BAD,
            null,
            "RES_ID_BGM_RESULT_LOSS",
            MGLWFManager.LWF_DIV.DRAW,
        },
        new object[]{
            MGMiniCharaManager.STATUS.WIN,
            MGMiniCharaManager.STATUS.LOSE,
            MGDef.FIELD_MOTION.PLAYER_LOSE,
            "RES_ID_BGM_RESULT_WIN",
            MGLWFManager.LWF_DIV.WIN,
        },
    };

    protected override MGDef.SKILL.TIMING_CODE TimingCode { get { return MGDef.SKILL.TIMING_CODE.NONE; } }

    public bool IsBackPageGem { get; set; }

    protected override IEnumerator PhaseInit()
    {
        // Called with both flag values, so neither variant of the target effect is left on screen
        // during the result.
        MGManager.BattleInfo.DestroyTagetEffect(false);
        MGManager.BattleInfo.DestroyTagetEffect(true);
        WeldaNex.SAAudioManager.Stop("RES_ID_SE_BATTLE_UI_ASSAULTGAUGE_MAX_FLAME_LOOP", false, 2f);
        // Stops touch input on the battle screen while the result is being processed.
        MGManager.BattleInfo.IsForceNoTouch = true;
        MGManager.Page.DeleteSkillDetail();
        yield return 0;
    }

    protected override IEnumerator PhaseMain()
    {
        // Only real PvP matches ask the server to confirm the outcome; NPC battles typed as PvP
        // skip this wait.
        if (MGManager.BattleData.BTType == Competition_Data.BattleType.PvP && !MGManager.BattleInfo.IsNPCBattle)
        {
            // 勝敗判定チェック
            MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.CHECK_END_BATTLE);
            float timerCount = 0f;
            bool waitTextFlg = false;
            // Polls every frame until the network layer sets IsCheckPvPEndGame, with no upper
            // limit. Once the summed deltaTime passes 3 seconds the wait text is shown once; at 60
            // fps that is after about 180 frames.
            while (!MGManager.BattleInfo.IsCheckPvPEndGame)
            {
                if (timerCount > 3f && !waitTextFlg)
                {
                    MGManager.Page.SwitchWaitText(true, "勝敗確認中...");
                    waitTextFlg = true;
                }
                timerCount += Time.deltaTime;
                yield return 0;
            }
            // Hides the wait text whether or not it was shown.
            MGManager.Page.SwitchWaitText(false, string.Empty);
        }

        // Result types with a non-empty ResultStr entry show a message plate first, and the phase
        // waits until the plate's animation ends.
        if(!string.IsNullOrEmpty(ResultStr[MGManager.BattleInfo.ForceBattleResult]))
        {
            yield return StartCoroutine(CreateMessageObject(ResultStr[MGManager.BattleInfo.ForceBattleResult]));
        }

        // 不正通報
        if (MGManager.BattleInfo.ForceBattleResult == MGDef.RESULT_TYPE.FORCE_DROW &&
            MGManager.BattleData.BTType == Competition_Data.BattleType.PvP)
        {
            // 不正通報確認ダイアログ
            UIPageCommon_YesNoDialogAddSub.openDialog(MGManager.Page.ContentManager,
                "運営に報告", "このバトルを報告しますがよろしいですか？", 
                "※不正データに関する調査に利用します\n※対応進捗はお知らせにてご報告します", string.Empty, isYes =>
                {
                    // Declining marks the report complete here so the wait loop below ends.
                    // Accepting only sends REPORT_BATTLE and does not set the flag in this lambda.
                    if (!isYes)
                    {
                        MGManager.BattleInfo.SetReportComplete();
                        return;
                    }

                    MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.REPORT_BATTLE);
                }, "はい", "いいえ");
            // The dialog does not block, so this loop is what holds the phase until
            // IsReportComplete becomes true.
            while (!MGManager.BattleInfo.IsReportComplete)
            {
                yield return 0;
            }
        }

        // 終了通知
        if (MGManager.BattleData.BTType == Competition_Data.BattleType.PvP)
        {
            // Every PvP battle sends END and waits for PVPEndGameResult, including NPC and
            // FORCE_DROW ones. PhaseEnd later passes that result to the result screen.
            MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.END);
            while (MGManager.NetworkManager.PVPEndGameResult == null)
            {
                yield return 0;
            }
        }

        // 勝敗表示
        yield return StartCoroutine(SetEndText());
    }

    /// <summary>
    /// Chooses where to go after the battle by battle type; Tutorial changes no screen here.
    /// </summary>
    protected override IEnumerator PhaseEnd()
    {
        // 録画データ処理
        WeldaNex.SAManagerBase<LobiRecManager>.Instance.StopRecordingAndPostMovie();

        switch (MGManager.BattleData.BTType)
        {
            case Competition_Data.BattleType.Tutorial:
                break;

            case Competition_Data.BattleType.Novice:
            case Competition_Data.BattleType.Capture:
                // On a Novice or Capture win, the result screen opens only inside the mission API
                // callback, so the transition waits for that call to finish.
                if (MGManager.BattleInfo.GetResult() == MGDef.RESULT.WIN)
                {
                    WeldaNex.SAManagerBase<AppNoviceMissionManager>.Instance.CallNovicMissionAPI(
                        AppNoviceMissionManager.STEP.RESULT
                        , MGManager.BattleData.AreaID
                        , () =>
                        {
                            CallResultScreen();
                        });
                }
                else
                {
                    CallQuestSelect();
                }
                break;

            case Competition_Data.BattleType.StrategistMastery:
                if (MGManager.BattleInfo.GetResult() == MGDef.RESULT.WIN)
                {
                    WeldaNex.SAManagerBase<AppTutorialManager>.Instance.CallNextStep(MGManager.Page.ContentRoot);
                }
                else
                {
                    // A loss plays a talk story and names the quest select screen as the
                    // destination after it.
                    UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender("RES_ID_S0150_02_TALK_JSON", "RES_ID_UISCREENQUESTSELECT");
                    WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENTALKSTORY", sender);
                }
                break;

            case Competition_Data.BattleType.PvP:
                // FORCE_DROW PvP battles go to the my page screen and skip the result screen, even
                // though PhaseMain still sent END.
                if (MGManager.BattleInfo.ForceBattleResult == MGDef.RESULT_TYPE.FORCE_DROW)
                {
                    WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
                }
                else
                {
                    API_pvp_endGame.result result = MGManager.NetworkManager.PVPEndGameResult;
                    CallResultScreen(result);
                }
                break;

            case Competition_Data.BattleType.StageMaker:
                // StageMaker sends END here rather than in PhaseMain and waits for
                // StageMakerEndResult, which CallResultScreen reads.
                MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.END);
                while (MGManager.NetworkManager.StageMakerEndResult == null)
                {
                    yield return 0;
                }
                CallResultScreen();
                break;

            case Competition_Data.BattleType.Quest:
                // A continue is offered only when CONTINUE_DISABLED_FLG is 0. Any non-win gets the
                // normal dialog; a win where a hunt item is held and the boss was killed gets the
                // isBossKill variant. In every other case _isContinue stays false.
                if (MGManager.BattleData.BattleInfo.CONTINUE_DISABLED_FLG == 0)
                {
                    if (MGManager.BattleInfo.GetResult() != MGDef.RESULT.WIN)
                    {
                        yield return StartCoroutine(ContinueProgress());
                    }
                    else if (MGManager.BattleInfo.IsHaveHuntItem() && MGManager.BattleInfo.IsBossKill())
                    {
                        yield return StartCoroutine(ContinueProgress(true));
                    }
                }
                
                // Without a continue, END is sent, the save data is cleared and quest_status picks
                // the screen: 21 goes to stage progress, 24 to quest select and 25 to the result
                // screen. Any other value changes no screen.
                if (!_isContinue)
                {
                    MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.END);
                    while (MGManager.NetworkManager.QuestEndGameResult == null)
                    {
                        yield return 0;
                    }
                    API_quest_endGame.result result = MGManager.NetworkManager.QuestEndGameResult;
                    // セーブデータ破棄
                    MGManager.SaveManager.Clear();
                    switch (result.quest_status)
                    {
                        case 21:                          // エリアクリア
                            WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENSTAGEPROGRESS");
                            break;
                        case 24:                          // エリア失敗
                            CallQuestSelect();
                            break;
                        case 25:                          // エリア失敗(お邪魔エリア)
                            CallResultScreen();
                            break;
                    }
                }
                else
                {
                    // Adjust EVENT継続
                    com.adjust.sdk.Adjust.saTrackEvent(com.adjust.sdk.Adjust.ADJUST_EVENT_CONTINUE);

                    // On the retry path IsQuestRetry is set and saved under the BATTLEINFO key
                    // before moving on. SaveManager.Clear is not called on this path.
                    Competition_Data _battleData = Competition_Data.GetData("BATTLEINFO");
                    // 再挑戦フラグON
                    _battleData.IsQuestRetry = true;
                    _battleData.Save("BATTLEINFO");

                    // 編成画面へ遷移
                    WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENELECTION");
                }

                break;

            case Competition_Data.BattleType.Watching:
                // 決着観戦拍手セット
                MGManager.WatchManager.SetListApplause();

                // 終了通知
                MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.END_WATCH);
                // Applause is set before END_WATCH is sent, and the phase waits for EndWatchResult
                // before returning to the watching screen.
                while (MGManager.NetworkManager.EndWatchResult == null)
                {
                    yield return 0;
                }
                WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENWATCHING");
                break;
        }


        yield return 0;
    }

    /// <summary>
    /// Builds the result screen sender from the current battle. resignFlg is the inverse of isWin:
    /// 0 on a win and 1 otherwise, draws included. Only the PvP path passes endGameResultData;
    /// other callers leave it null. For StageMaker it also adds the end result and area name, so it
    /// must run after StageMakerEndResult has arrived.
    /// </summary>
    private void CallResultScreen(API_pvp_endGame.result result = null)
    {
        UIScreenResult.Sender sender = new UIScreenResult.Sender
        {
            stageID = MGManager.BattleData.AreaID,
            resignFlg = MGManager.BattleInfo.GetResult() == MGDef.RESULT.WIN ? 0 : 1,
            _battleType = MGManager.BattleData.BTType,
            endGameResultData = result,
            isWin = MGManager.BattleInfo.GetResult() == MGDef.RESULT.WIN,
            isArenaBattle = MGManager.BattleData.IsArenaBattle,
            battleId = MGManager.BattleData.BTID,
        };

        if (MGManager.BattleData.BTType == Competition_Data.BattleType.StageMaker)
        {
            API_maker_endGame.result makerResultData = MGManager.NetworkManager.StageMakerEndResult;
            sender._stageMakerResultData = makerResultData;
            sender.title = MGManager.BattleData.BattleInfo.areaInfo.QUEST_AREA_NAME;
        }

        WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", sender);
    }

    private void CallQuestSelect()
    {
        // Group 2 opens the heroes quest select with the HEROES tab. Group 1 and any other value
        // fall to the default quest select with the EXPEDITION tab. Both focus on the battle's
        // MapCode.
        switch (MGManager.BattleData.BattleInfo.openQuestMapDivGroup)
        {
            default:
            case 1:
                {
                    WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENQUESTSELECT", new UIPageQuestSelect.Sender()
                    {
                        ShowTargetQuestID = MGManager.BattleData.MapCode,
                        Type = UIObject_MyPageMenuView.MENU_CELL_TYPE.EXPEDITION,
                    });
                }
                break;

            case 2:
                {
                    WeldaNex.SAUISystemManager.setScreenChange("RES_ID_UISCREENHEROESQUESTSELECT", new UIPageQuestSelect.Sender()
                    {
                        ShowTargetQuestID = MGManager.BattleData.MapCode,
                        Type = UIObject_MyPageMenuView.MENU_CELL_TYPE.HEROES,
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Fades all BGM over 0.5 seconds and waits the same time, then picks a resultDataList row from
    /// GetResult and the battle type. For example, a Quest win at DISP_AREA_STEP 2 of MAX_AREA_STEP
    /// 3 takes row 1, while a win at step 3 of 3 takes row 2. The coroutine ends when the LWF
    /// animation does.
    /// </summary>
    public IEnumerator SetEndText()
    {
        // FadeOut
        WeldaNex.SAAudioManager.StopAllAtType(WeldaNex.AUDIO_TYPE.BGM, true, 0.5f);
        yield return new WaitForSeconds(0.5f);

        MGManager.Page.SetUIMotion(false);

        // Row 0 is the win row for non-Quest battles, and the fallback if GetResult is not WIN,
        // LOSE or DRAW.
        object[] selectData = resultDataList[0];
        // On WIN this becomes the enemy field units and on LOSE the player's. A draw leaves it
        // empty, so no unit gets the dead motion.
        List<MGChrParam> filedUnitList = new List<MGChrParam>();
        switch (MGManager.BattleInfo.GetResult())
        {
            case MGDef.RESULT.WIN:
                filedUnitList = MGManager.BattleInfo.FieldEnemies;
                if (MGManager.BattleData.BTType == Competition_Data.BattleType.Quest)
                {
                    if (MGManager.BattleData.BattleInfo.areaInfo.DISP_AREA_STEP < MGManager.BattleData.BattleInfo.areaInfo.MAX_AREA_STEP)
                    {
                        selectData = resultDataList[1];
                    }
                    else
                    {
                        // 総合ボス討伐時
                        selectData = resultDataList[2];
                    }
                }
                break;
            case MGDef.RESULT.LOSE:
                filedUnitList = MGManager.BattleInfo.FieldPlayers;
                // In a watched battle, a loss other than BOTH_LOSE uses row 5, which pairs the
                // loss motions with the win BGM. BOTH_LOSE uses the ordinary loss row 3.
                if (MGManager.BattleData.BTType == Competition_Data.BattleType.Watching)
                {
                    // 対戦で降参時
                    if (MGManager.BattleInfo.ForceBattleResult != MGDef.RESULT_TYPE.BOTH_LOSE)
                    {
                        selectData = resultDataList[5];
                    }
                    else
                    {
                        // 双方降参
                        selectData = resultDataList[3];
                    }
                }
                else
                {
                    selectData = resultDataList[3];
                }
                break;
            case MGDef.RESULT.DRAW:
                selectData = resultDataList[4];
                break;
        }

        // 全キャラ負けモーション
        filedUnitList.ForEach(prm =>
        {
            // Units that are already dead keep their state; only living ones switch to the DEAD
            // motion.
            if (!prm.IsDead)
            {
                prm.setMotionStatus(MGDef.CHARA3D_MOTION.DEAD);
            }
        });

        // ミニキャラの状態変化
        MGManager.MiniChara.setStatus(true, (MGMiniCharaManager.STATUS)selectData[0]);
        MGManager.MiniChara.setStatus(false, (MGMiniCharaManager.STATUS)selectData[1]);

        // フィールド勝敗モーション
        if (selectData[2] != null)
        {
            // The draw row holds null here, so on a draw the field motion is left as it is.
            MGManager.StageInfo.setMotion((MGDef.FIELD_MOTION)selectData[2]);
        }

        // 終了BGM
        MGManager.PlaySound((string)selectData[3]);

        // 勝敗文字表示
        MGLWFManager.LWF_DIV lwfDiv = (MGLWFManager.LWF_DIV)selectData[4];
        // Waits for the result lettering animation, so PhaseMain finishes only after it ends.
        yield return StartCoroutine(MGManager.LWFManager.PlayLWF(lwfDiv));
    }

    /// <summary>
    /// Waits for the content root to be idle, goes back a page and waits for touch before opening
    /// the continue dialog. The local flags isContinueProcessEnd and isGemNotPay carry the dialog
    /// and API outcomes back to this coroutine. Cancel ends the wait without setting _isContinue,
    /// and a successful API call sets it.
    /// </summary>
    private IEnumerator ContinueProgress(bool isBossKill = false)
    {
        while (!MGManager.Page.ContentRoot.IsStateIdle)
        {
            yield return 0;
        }

        MGManager.Page.ContentRoot.BackPage();
        while (!MGManager.Page.IsTouchEnable)
        {
            yield return 0;
        }

        bool isGemNotPay = false;

        bool isContinueProcessEnd = false;

        // Uses Replace rather than string.Format, so only the literal {0} token is swapped for
        // continue_cost.
        string mainMessage = "ジェムを{0}個使って\n再挑戦しますか？".Replace("{0}", MGManager.BattleData.BattleInfo.continue_cost.ToString());
        // isBossKill picks the alternate title and note for the case where PhaseEnd found a boss
        // kill with a hunt item held.
        string subMessage = isBossKill ? " ※体力全回復し、このバトルをやり直します\n※捕獲アイテムはバトル開始時の所持数" : "※体力以外はこのバトル開始時の状態でスタートします";
        string title = isBossKill ? "ターゲットを捕獲できませんでした" : "全ユニット回復で再挑戦";

        UIPageCommon_YesNoDialogAddSub.openDialog(MGManager.Page.ContentManager, title, mainMessage, subMessage, string.Empty, isYes =>
        {
            if (!isYes)
            {
                isContinueProcessEnd = true;
                return;
            }

            // Sends the continue request with continue_div 1. The handler sets the end flag before
            // checking successFlg, so both success and failure release the wait below.
            LoadSequenceHandler handler = new LoadSequenceHandler(MGManager.Page.ContentRoot,
                new WebAPICallHandler<API_quest_continue.result>(new Dictionary<string, string> { { "continue_div", "1" } }, (result) =>
                {
                    isContinueProcessEnd = true;
                    
                    if (result.successFlg == 1)
                    {
                        _isContinue = true;
                    }
                    else
                    {
                        isGemNotPay = true;
                    }
                }, MGManager.Page.ContentRoot)
            );

            handler.StartSequence();
        }, "再挑戦", "キャンセル");

        yield return 0;

        while (!isContinueProcessEnd)
        {
            yield return 0;
        }

        // After the dialog, waits until touch is enabled again before acting on the outcome.
        while (!MGManager.Page.IsTouchEnable)
        {
            yield return 0;
        }

        if (isGemNotPay)
        {
            // When successFlg is not 1, the gem continue page opens and _isContinue stays false,
            // so PhaseEnd takes the END path once touch returns.
            MGManager.Page.ContentRoot.PageOpen("RES_ID_UIPageMainGame_ContinueGem", true);
            yield return 0;

            while (!MGManager.Page.IsTouchEnable)
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Spawns the message plate under this phase's transform and sets its text. The animator
    /// callback destroys the plate on MOTION_END and releases the wait, and the coroutine then
    /// yields one more frame.
    /// </summary>
    private IEnumerator CreateMessageObject(string text)
    {
        bool animationEnd = false;
        GameObject gm = WeldaNex.SACustomBehaviour.CreateWork(MGManager.PrefabManager.get<GameObject>("RES_ID_MGOBJECT_UIMESSAGEPLATE"), transform);
        MGObject_UIMessagePlate work = gm.GetComponent<MGObject_UIMessagePlate>();
        work.SetMessage(text);
        work.Heloer.setTriggerCallback((SAUtil_AnimatorHelper.TRIGGER trigger) =>
        {
            if (trigger == SAUtil_AnimatorHelper.TRIGGER.MOTION_END)
            {
                UnityEngine.Object.Destroy(work.gameObject);
                animationEnd = true;
            }
        });
        while (!animationEnd)
        {
            yield return 0;
        }

        yield return 0;
    }
}
