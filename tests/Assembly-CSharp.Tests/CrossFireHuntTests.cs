// The battle's cross fire and hunt: the tension gauge that fills at each turn's end, the cross fire aimed through its dialog
// at a panel of the enemy's board (and the enemy AI's own), the hunt with a capture item chosen from its list, whose
// capture ends the quest battle.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class CrossFireHuntTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/";
    const string Buttons = Pages + "UIPageMainGame/_uiRoot/";
    const string Board = "3D_Root/MGObject_FloorRoot(Clone)/";

    // The panel the rival stands on once this turn's moves are made (the enemy's AI gives its input as the turn begins)
    static int RivalPanel()
    {
        MGManager.InputData input = MGManager.TurnInputData;
        // An _enemyId of 0 means the AI has given no input yet, so the rival's current panel is
        // used instead.
        return input._enemyId != 0 ? input._enemyPanelID : MGManager.BattleInfo.FieldEnemies[0].FieldNumber;
    }

    // A drag from the hero's panel to the rival's on the enemy's board (the cross fire's or the hunt's aim)
    static void AimAtTheRival()
    {
        GameBoot.Drag(Board + "Player/Panel" + MGManager.BattleInfo.FieldPlayers[0].FieldNumber, Board + "Enemy/Panel" + RivalPanel());
    }

    static bool Shown(string page)
    {
        return TextScreen.Find(Pages + page) != null;
    }

    [Fact]
    public void AFullGaugesCrossFireAimedAtTheRivalsPanelPlaysItsCutInAndHitsItAsTheEnemysOwnDoesTheHero()
    {
        QuestTests.ToBattle();
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers[0], rival = MGManager.BattleInfo.FieldEnemies[0];
        // a unit hits the one in the column facing it (2 - its own): four turns out of the rival's way, 25 points at each end
        for (int turn = 0; turn < 4; turn++)
        {
            // The facing column is 2 - panel % 3. A rival on panel 4 (column 1) faces column 1; on
            // panel 3 (column 0) it faces column 2. Any panel off that column avoids the hit.
            int from = hero.FieldNumber, facing = 2 - RivalPanel() % 3;
            QuestTests.PlayTurn(from, Enumerable.Range(0, 9).First(p => p != from && p % 3 != facing));
        }
        // 4 turn ends × 25 = 100 on both gauges, with neither unit hit (20 HP each).
        Assert.Equal(new[] { 100, 100, 20, 20 }, new[] { MGManager.Page.P_TensionGauge.Point, MGManager.Page.E_TensionGauge.Point, hero.HpNow, rival.HpNow });

        GameBoot.Tap(Buttons + "btCrossFire");
        GameBoot.Tap(Pages + "UIPageMainGame_CrossfireDialog/btCancel");
        Assert.True(Engine.RunUntil(() => !Shown("UIPageMainGame_CrossfireDialog"), 300), "the cancelled dialog stayed");
        // A cancel must leave no cross fire in the turn's input.
        Assert.False(MGManager.BattleInfo.CrossFireInputFlag);

        GameBoot.Tap(Buttons + "btCrossFire");
        AimAtTheRival();
        Assert.True(Engine.RunUntil(() => Shown("UIPageCommon_CrossFire"), 600), "no cross fire cut-in\n" + TextScreen.Snapshot());
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the turn never ended");
        // the hero's 11 + 1 (red on green) on the rival, the rival's full gauge's cross fire 4 - 1 on the hero; neither fell,
        // so each gauge is left at 35, and the turn's end adds 25
        Assert.Equal(new[] { 20 - 12, 20 - 3 }, new[] { rival.HpNow, hero.HpNow });
        // 35 + 25 = 60.
        Assert.Equal(new[] { 60, 60 }, new[] { MGManager.Page.P_TensionGauge.Point, MGManager.Page.E_TensionGauge.Point });
    }

    [Fact]
    public void TheCageChosenFromTheHuntsListCapturesTheWoundedRivalWithItsCutInAndTheWonBattleIsSent()
    {
        QuestTests.ToBattle();
        MGChrParam rival = MGManager.BattleInfo.FieldEnemies[0];
        // The cage's entry is kept so its COUNT can be read after the capture.
        API_battle_getBattleInfo.captureItemInfo cage = MGManager.BattleData.BattleInfo.captureItemInfo[1];
        // into the rival's facing column: 12 of its 20 off
        int from = MGManager.BattleInfo.FieldPlayers[0].FieldNumber, facing = 2 - RivalPanel() % 3;
        // p % 3 == facing puts the hero in the rival's line: 20 - 12 = 8.
        QuestTests.PlayTurn(from, Enumerable.Range(0, 9).First(p => p != from && p % 3 == facing));
        Assert.Equal(8, rival.HpNow);

        GameBoot.Tap(Buttons + "btHunt");
        const string dialog = "UIPageMainGame_HuntDialog/";
        Assert.True(Engine.RunUntil(() => Shown(dialog + "Frame/ScrollView/Grid/MGObject_HuntItem(Clone)"), 300), TextScreen.Snapshot());
        // Labels read in list order, a name and then its count for each item, with the net first.
        Assert.Equal(new[] { "Net", "個数:3", "Cage", "個数:1" },
            TextScreen.Find(Pages + dialog + "Frame/ScrollView/Grid").GetComponentsInChildren<UILabel>().Select(l => l.text));
        // the next item: the cage (100 against the rival's difficulty 10: sure on 8 HP)
        GameBoot.Tap(Pages + dialog + "Frame/btAllowRight");
        AimAtTheRival();
        Assert.True(Engine.RunUntil(() => Shown("UIPageCommon_CaptureSuccess"), 600), "no capture cut-in\n" + TextScreen.Snapshot());
        Assert.True(rival.isCaptured);
        // The cage's one item is spent.
        Assert.Equal(0, cage.COUNT);
        // the server hears of the caught unit and the item before the battle's end
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("quest/capture").Length > 0, 600), "no capture was sent");
        Assert.StartsWith("battle_id=1&item_code=40300002&deck_order=1&", Assert.Single(GameBoot.Sent("quest/capture")));
        // The capture is sent first; endGame has not gone out yet at this point.
        Assert.Empty(GameBoot.Sent("quest/endGame"));
        Assert.True(Engine.RunUntil(() => GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageStageProgress"), 3000), "the won battle never went on");
        Assert.Contains("v_div=1", Assert.Single(GameBoot.Sent("quest/endGame")));
    }

    [Fact]
    public void TheGaugeGains25AtATurnsEndTimesTheFieldsValueOnAGaugeUpFieldOnly()
    {
        // FIELD_TYPE as the stage maker's field effects: 0 none, 1 attributes, 2 the cross fire gauge
        foreach (var field in new[] { new[] { 0, 0, 25 }, new[] { 1, 2, 25 }, new[] { 2, 2, 50 } })
        {
            // StartBattle goes back to the title each time, so each field starts from an empty
            // gauge.
            BattleTests.StartBattle(info => { info.fieldInfo.FIELD_TYPE = field[0]; info.fieldInfo.FIELD_TYPE_VALUE = field[1]; });
            BattleTests.PlayTurn(input => input.setNoMove());
            Assert.Equal(20, MGManager.BattleInfo.FieldPlayers[0].HpNow); // no hit taken (5 more points)
            Assert.Equal(field[2], MGManager.Page.P_TensionGauge.Point);
        }
    }

    [Fact]
    public void ACrossFireThatFellsItsTargetEmptiesTheGaugeAndWins()
    {
        // a gauge-up field of 4: full after the first turn
        BattleTests.StartBattle(info => { info.fieldInfo.FIELD_TYPE = 2; info.fieldInfo.FIELD_TYPE_VALUE = 4; });
        BattleTests.PlayTurn(input => input.SetData(1, 5)); // the hero hits the rival down to 8
        Assert.True(MGManager.Page.P_TensionGauge.IsAvailable);
        // The aim is set straight on the turn's input, without the dialog.
        MGManager.TurnInputData.SetCrossFirePanel(RivalPanel());
        // past the cross fire: emptied (a miss leaves 35), before the turn's end fills it again
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.ATTACK, 3000), "no attack phase");
        // The gauge is read in the attack phase, before the turn end's 25 is added.
        Assert.Equal(0, MGManager.Page.P_TensionGauge.Point);
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.IsBattleFinished, 3000), "the battle went on");
        Assert.True(MGManager.BattleInfo.FieldEnemies[0].IsDead);
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());
    }

    [Fact]
    public void ACrossFireAimedAtAnEmptyPanelPlaysItsCutInAndFailureAndTheTurnsLogHoldsTheRivalsCrossFire()
    {
        // a gauge-up field of 4: both gauges full after the first turn
        BattleTests.StartBattle(info => { info.fieldInfo.FIELD_TYPE = 2; info.fieldInfo.FIELD_TYPE_VALUE = 4; });
        BattleTests.PlayTurn(input => input.setNoMove());
        GameBoot.Tap(Buttons + "btCrossFire");
        // (RivalPanel() + 1) % 9 is never the rival's panel; 8 wraps to 0.
        GameBoot.Drag(Board + "Player/Panel" + MGManager.BattleInfo.FieldPlayers[0].FieldNumber, Board + "Enemy/Panel" + (RivalPanel() + 1) % 9);
        // two cut-ins, each with its failure: the hero's miss and the rival's full gauge's cross fire, which fells no one
        int cutIns = 0, failures = 0;
        // The flags hold last frame's state, so each showing of a page counts once, on its first
        // frame.
        bool cutIn = false, failure = false;
        Assert.True(Engine.RunUntil(() =>
        {
            if (Shown("UIPageCommon_CrossFire") && !cutIn) cutIns++;
            if (Shown("UIPageCommon_CrossFire_Fail") && !failure) failures++;
            cutIn = Shown("UIPageCommon_CrossFire");
            failure = Shown("UIPageCommon_CrossFire_Fail");
            return MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT;
        }, 3000), "the turn never ended");
        Assert.Equal(new[] { 2, 2 }, new[] { cutIns, failures });
        // the rival's on the hero: 4 - 1
        MGBattleLogManager.BattleLog log = Assert.Single(MGManager.LogManager.BattleLogList, l => l._logTypeIcon == "MaingameScreen_ico_log_05");
        Assert.Equal(new[] { "Heroにクロスファイア\n(3)ダメージ", "MaingameScreen_thumb_log_frame_02_01" }, new[] { log._logText, log._triggerFrameName });
    }

    [Fact]
    public void AReopenedHuntStartsOnTheCageChosenBeforeAndItsLeftArrowGoesBackToTheNet()
    {
        BattleTests.StartBattle();
        const string dialog = "UIPageMainGame_HuntDialog/";
        GameBoot.Tap(Buttons + "btHunt");
        GameBoot.Tap(Pages + dialog + "Frame/btAllowRight");
        GameBoot.Tap(Pages + dialog + "btCancel");
        Assert.True(Engine.RunUntil(() => !Shown("UIPageMainGame_HuntDialog"), 300), "the cancelled dialog stayed");
        GameBoot.Tap(Buttons + "btHunt");
        // The reopened dialog starts on the item chosen last.
        Assert.Equal(MGManager.BattleData.BattleInfo.captureItemInfo[1].ITEM_CODE, MGManager.TurnInputData._huntItemID); // the cage
        GameBoot.Tap(Pages + dialog + "Frame/btAllowLeft");
        Assert.Equal(MGManager.BattleData.BattleInfo.captureItemInfo[0].ITEM_CODE, MGManager.TurnInputData._huntItemID); // the net
    }

    [Fact]
    public void AHuntAimedAtARivalThatCannotBeCapturedMarksItSpendsTheItemAndCatchesNothing()
    {
        BattleTests.StartBattle(info => info.enemyDeckInfo[0].CAPTURE_FLG = 0);
        // Marks are counted by the clone's object name.
        System.Func<int> marks = () => Object.FindObjectsOfType<MGObject_Target>().Count(t => t.name == "MGObject_CanNotHunt(Clone)");
        GameBoot.Tap(Buttons + "btHunt");
        Assert.Equal(1, marks());
        // a drag to the own board while aiming moves nothing
        int from = MGManager.BattleInfo.FieldPlayers[0].FieldNumber;
        GameBoot.Drag(Board + "Player/Panel" + from, Board + "Player/Panel" + (from + 1) % 9);
        // The drag on the own board must not end the player's input.
        Assert.False(MGManager.TurnInputData.IsPlayerInputEnd);
        AimAtTheRival();
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the turn never ended");
        // One more frame lets the marks be removed before they are counted.
        Engine.RunFrames(1);
        Assert.Equal(0, marks());
        Assert.False(MGManager.BattleInfo.FieldEnemies[0].isCaptured);
        Assert.Equal(3 - 1, MGManager.BattleData.BattleInfo.captureItemInfo[0].COUNT); // the net, the list's first
    }
}
