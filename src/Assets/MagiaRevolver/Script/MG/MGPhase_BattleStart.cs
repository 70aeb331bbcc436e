/*
 * Builds the battlefield at the start of a battle. PhaseInit waits for MGManager.InitEnd.
 * PhaseMain creates the stage and waits for it and its motion, then spawns player units and then
 * enemy units one by one with an ENTRY_INTERVAL pause, refreshes the speed order and field data,
 * and shows reserve icons. It finishes with setup per battle type: Novice battles apply hints,
 * gauges, event squares and items from the stored intro quest API result, Quest-type battles pick
 * a start animation from WIN_DIV, and PvP adds mastery points before the start animation.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MGPhase_BattleStart : MGPhaseBase
{
    /// <summary>
    /// Seconds waited after each unit appears; with three players and three enemies that adds 2.4
    /// seconds, plus the enemy entry effects.
    /// </summary>
    private const float ENTRY_INTERVAL = 0.4f;

    private enum STATE
    {
        INIT_WAIT,
        UPDATE,
        END,
    }

    public MGPhase_BattleStart()
    {
    }

    protected override MGDef.SKILL.TIMING_CODE TimingCode { get { return MGDef.SKILL.TIMING_CODE.NONE; } }

    protected override IEnumerator PhaseInit()
    {
        while (!MGManager.InitEnd)
        {
            yield return 0;
        }
    }

    protected override IEnumerator PhaseMain()
    {
        // マップの生成
        MGManager.StageInfo.CreateStage(transform, Vector3.zero);

        // マップの生成待ち
        while (!MGManager.StageInfo.Field3DWork.IsInit)
        {
            yield return 0;
        }

        // セーブデータ読み込み時
        if (MGManager.SaveManager.IsSaveLoading)
        {
            // When resuming from save data, the field is put into the IDLE motion before the
            // motion wait below.
            MGManager.StageInfo.setMotion(MGDef.FIELD_MOTION.IDLE);
        }

        // モーション待ち
        while (!MGManager.StageInfo.isEndMotion())
        {
            yield return 0;
        }

        // キャラクター生成
        foreach(MGChrParam prm in MGManager.BattleInfo.FieldPlayers)
        {
            MGChrParam.CreateCharacterWork(prm, Vector3.zero, MGManager.CharacterRoot);
            prm.setActive(true);

            // 登場間隔
            yield return MGManager.WaitTime(ENTRY_INTERVAL);
        }

        // Enemies appear only after all players, each waiting for its entry effect and then the
        // interval.
        foreach (MGChrParam prm in MGManager.BattleInfo.FieldEnemies)
        {
            MGChrParam.CreateCharacterWork(prm, Vector3.zero, MGManager.CharacterRoot);
            prm.setActive(true);

            // 登場間隔
            yield return StartCoroutine(prm.EnemyEntryEffect());
            yield return MGManager.WaitTime(ENTRY_INTERVAL);
        }

        // 先行、後攻順のリスト更新
        MGManager.BattleInfo.UpdateSpeedOrderList(true);

        // マップ情報更新
        MGManager.StageInfo.UpdateFieldDic();
        MGManager.StageInfo.UpdateFieldRideFlg();

        // 控えアイコン表示
        yield return StartCoroutine(MGManager.Page.SetReserveIconList(MGManager.BattleInfo.ReservePlayers, false));
        // Player reserves (false) are laid out before enemy reserves (true), each waiting for its
        // icon coroutine.
        yield return StartCoroutine(MGManager.Page.SetReserveIconList(MGManager.BattleInfo.ReserveEnemies, true));

        MGManager.PlaySound("RES_ID_SE_BATTLE_CUTIN_BATTLE_START");

        switch (MGManager.BattleData.BTType)
        {
            // --------------------------
            // チュートリアルバトル
            // --------------------------
            case Competition_Data.BattleType.Tutorial:
                if (WeldaNex.SAManagerBase<AppTutorialManager>.Instance.IsSameStep(AppTutorialManager.STEP.S0040_BATTLE))
                {
                    // Only at tutorial step S0040_BATTLE does the player's gauge start at 60.
                    MGManager.Page.P_TensionGauge.SetPoint(60);
                }
                break;

            case Competition_Data.BattleType.Capture:
                break;

            // --------------------------
            // ビギナーズ
            // --------------------------
            case Competition_Data.BattleType.Novice:
                // 解説ポップが閉じるまで処理は止める
                yield return StartCoroutine(WaitHintPopEnd());
                
                // APIから受け取ったテンションゲージ情報を設定する
                API_tutorial_manageIntroQuest.result result = WeldaNex.SAManagerBase<AppNoviceMissionManager>.Instance.getAPIResult;
                
                // テンションゲージをMAXにセット
                if (result.crossFireGauge != 0)
                {
                    // Any non-zero gauge value from the API fills that side's gauge to 100,
                    // whatever the value is.
                    MGManager.Page.P_TensionGauge.SetPoint(100);
                }
                if (result.enemyCrossFireGauge != 0)
                {
                    MGManager.Page.E_TensionGauge.SetPoint(100);
                }
                
                // フィールドにイベントマスセット
                List<int> positions = result.panelStatusList.Where(a => a.STATUS == 1).Select(a => a.POSITION_CODE).ToList();
                // Only panels whose STATUS is 1 are passed on, for both the player and enemy
                // lists.
                List<int> enemyPositions = result.enemyPanelStatusList.Where(a => a.STATUS == 1).Select(a => a.POSITION_CODE).ToList();

                MGManager.StageInfo.updateFieldRideEvenOnceFlg(positions, enemyPositions);
                
                // アイテムセット
                ItemDrop(result.itemPositionList);
                ItemDrop(result.enemyItemPositionList, true);
                
                break;

            // --------------------------
            // アドベンチャー、ストーリー
            // --------------------------
            case Competition_Data.BattleType.Quest:
            case Competition_Data.BattleType.StageMaker:
            case Competition_Data.BattleType.StrategistMastery:
                // WIN_DIV 2 plays the generic BATTLE_START animation; any other value plays the
                // sortie animation chosen by quest_div.
                int WIN_DIV_TYPE = 2;
                if (MGManager.BattleData.BattleInfo.areaInfo.WIN_DIV == WIN_DIV_TYPE)
                {
                    yield return StartCoroutine(MGManager.LWFManager.PlayLWF(MGLWFManager.LWF_DIV.BATTLE_START));
                }
                else
                {
                    yield return StartCoroutine(MGManager.LWFManager.PlayLWFExpSortie(MGManager.BattleData.BattleInfo.quest_div));   // 冒険バトル開始（エリア長が居る場合ボス討伐以外の場合）
                }
                break;

            // --------------------------
            // PvP
            // --------------------------
            case Competition_Data.BattleType.PvP:
                //バトル参加ポイント加算
                MGManager.MasteryManager.AddMasteryPoint(MGDef.MASTERY_DIV.OFFICIAL_GAME_JOIN, Competition_Data.BattleType.PvP);

                yield return StartCoroutine(MGManager.LWFManager.PlayLWF(MGLWFManager.LWF_DIV.BATTLE_START));
                break;
        }
    }

    protected override IEnumerator PhaseEnd()
    {
        yield return 0;
    }

    /// <summary>
    /// フィールドにアイテムを設置する
    /// </summary>
    private void ItemDrop(List<API_tutorial_manageIntroQuest.itemPositionInfo> infoList, bool isEnemy = false)
    {
        // Drops each listed item at its position for the given side; an empty list drops nothing.
        foreach (API_tutorial_manageIntroQuest.itemPositionInfo info in infoList)
        {
            MGManager.StageInfo.DropFieldItem(info.ITEM_CODE, info.POSITION_CODE, isEnemy);
        }
    }

    /// <summary>
    /// バトルポップが閉じるまで処理を止める
    /// </summary>
    private IEnumerator WaitHintPopEnd()
    {
        // Opens the battle info page with the API hint title and message and the area's TURN,
        // yields one frame, then polls IsBusy until it clears.
        API_tutorial_manageIntroQuest.result result = WeldaNex.SAManagerBase<AppNoviceMissionManager>.Instance.getAPIResult;
        UIPageMainGame_BattleInformation.Sender _sender = new UIPageMainGame_BattleInformation.Sender(
            result.hintTitle,
            result.hintMessage,
            MGManager.BattleData.BattleInfo.areaInfo.TURN);
        MGManager.Page.ContentRoot.PageOpen("RES_ID_UIPageMainGame_BattleInfomation", _sender, true);

        yield return 0;
        while (MGManager.Page.IsBusy)
        {
            yield return 0;
        }
    }
}
