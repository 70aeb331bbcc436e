// Quests from my page: quest select, stage select, stage confirmation, character select, the stage progress's start and
// the placement, by taps, into the quest battle, played by drags on the board to its win; the stage progress's return to the quest result.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class QuestTests
{
    const string MyPage = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";

    static void Tap(string path, string page)
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(path) != null, 600), "nothing to tap at " + path + "\n" + TextScreen.Snapshot());
        Engine.RunFrames(60); // a cell's own start and its opening animation
        Assert.True(UICamera.Tap(TextScreen.Find(path)));
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(page), 3000), page + " never came up\n" + TextScreen.Snapshot());
    }

    const string Election = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageElection";

    const string Progress = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageStageProgress";

    const string Select = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenCharacterSelect/Pages/UIPageCharacterSelect";

    // From my page by taps to the first stage's progress, before its first battle
    static void ToStageProgress(string serverData = null)
    {
        ToCharacterSelect(serverData);
        Tap(Select + "/btOk", Progress);
    }

    // From my page by taps to the first stage's character select
    static void ToCharacterSelect(string serverData = null)
    {
        GameBoot.ToMyPage(serverData);
        Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/ExpeditionCell", MyPage + "UIPageQuestSelect");
        Tap(MyPage + "UIPageQuestSelect/QuestListView/Scroll/Cells/UIObject_QuestCell(Clone)", MyPage + "UIPageStageSelect");
        Assert.StartsWith("map_code=1&", GameBoot.Sent("quest/getStageList")[0]);
        Tap(MyPage + "UIPageStageSelect/StageListView/Scroll/Cells/UIObject_StageCell(Clone)/_cellStageButton", MyPage + "UIPageStageConfirmation");
        Assert.Equal("Stage 1-1", TextScreen.Find(MyPage + "UIPageStageConfirmation/labelTitle").GetComponent<UILabel>().text);
        // the stage costs a ticket of the 5 the user has: the cost check asks first
        Tap(MyPage + "UIPageStageConfirmation/btStart", MyPage + "UIPageStageCostCheck");
        // the stage's talk (its OP_SCENARIO_ID), then the character select
        const string talk = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTalkStory/Pages/UIPageTalk_StoryLWFBack";
        Tap(MyPage + "UIPageStageCostCheck/OKButton", talk);
        for (int i = 0; i < 3; i++) GameBoot.Tap(talk + "/btNext");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Select), 3000), TextScreen.Snapshot());
        Assert.False(TextScreen.Find(Select + "/Characters/character2").GetComponent<UIButton>().isEnabled); // not for this stage
    }

    [Fact]
    public void TheCharacterSelectGoesBackToTheChosenMapsStagesWhoseQuestSelectClosesForTheGNavisBack()
    {
        // the map code goes with the stage through its talk: the quest select reopens that map's stages;
        // the quest select opened without my page's menu (its sender has no MenuView) closes
        ToCharacterSelect();
        const string quests = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenQuestSelect/Pages/";
        Tap(Select + "/btBack", quests + "UIPageStageSelect");
        Assert.StartsWith("map_code=1&", GameBoot.Sent("quest/getStageList")[1]);
        Tap(quests + "UIOverPageGNavi_Main/Footer/Buttons/btBack", quests + "UIPageQuestSelect");
        Tap(quests + "UIOverPageGNavi_Main/Footer/Buttons/btBack", GameBoot.MyPage);
    }

    // From my page by taps to the first stage's battle, waiting for input
    internal static void ToBattle(string serverData = null, string elected = "1/3")
    {
        ToStageProgress(serverData);
        Tap(Progress + "/StartGameButton", Election);
        Assert.Equal(elected, TextScreen.Find(Election + "/labelElectedUnitNum").GetComponent<UILabel>().text);
        Assert.True(UICamera.Tap(TextScreen.Find(Election + "/CompleatButton")));
        Assert.True(Engine.RunUntil(() => MGManager.InitEnd && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the battle never asked for input");
    }

    [Fact]
    public void AStageChosenFromMyPageStartsItsBattleWithTheChosenHeroAndPlacementAndItsWinIsSent()
    {
        ToBattle();
        Assert.Contains("item_group_code=1001", GameBoot.Sent("chara/setMainDeck")[0]);
        Assert.Contains("stage_code=101", GameBoot.Sent("quest/startStage")[0]);
        // the hero (deck order 1, chara 101) on the first of the placement's start panels
        string formation = GameBoot.Sent("battle/setFormation")[0];
        foreach (var value in new[] { "d_order1=1", "position_code1=3", "chara_id1=101", "stage_id=101", "battle_id=1" })
            Assert.Contains(value, formation);
        Assert.Equal(3, MGManager.BattleInfo.FieldPlayers[0].FieldNumber);

        WinByTheRivalsLine();
    }

    // Played by drags on the board: each turn the hero goes to the rival's line (panel / 3), until one side is wiped out;
    // the win is sent and the stage progress comes back
    internal static void WinByTheRivalsLine()
    {
        for (int turn = 0; turn < 8 && !MGManager.PhaseManager.IsBattleFinished; turn++)
        {
            int hero = MGManager.BattleInfo.FieldPlayers[0].FieldNumber, line = MGManager.BattleInfo.FieldEnemies[0].FieldNumber / 3;
            PlayTurn(hero, line * 3 + (hero / 3 != line ? hero % 3 : (hero + 1) % 3));
        }
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Progress), 3000), "the won battle never went on");
        Assert.Contains("battle_id=1", GameBoot.Sent("quest/endGame")[0]);
    }

    [Fact]
    public void TheBattlePagesLogOpensWithTheTurnsEntriesAndClosesAndItsAutoMarkAndInputTimeShow()
    {
        // a rival of 40 HP, which outlasts two hits
        ToBattle(GameBoot.ServerDataWith(("battle/getBattleInfo", "{" + Rival(40, 0) + "}")));
        const string page = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/UIPageMainGame";
        // the stage's CHOICE_LIMIT_SECOND (60) counts down while the battle waits for the move
        Assert.True(Engine.RunUntil(() => TextScreen.Find(page + "/InputTimer/Label") != null, 30), TextScreen.Snapshot());
        Assert.Matches("^残り (60|59|58) 秒$", TextScreen.Find(page + "/InputTimer/Label").GetComponent<UILabel>().text);
        Assert.Null(TextScreen.Find(page + "/WatchingButtons")); // a watched battle's only
        PlayTurn(3, 4);

        GameBoot.Tap(page + "/btBattleLog");
        const string log = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/UIPageMainGame_BattleLog";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(log), 600), TextScreen.Snapshot());
        Assert.Equal("TURN 1", TextScreen.Find(log + "/labelTurn").GetComponent<UILabel>().text);
        // the turn's two hits, the player's (an own frame) and the enemy's icons
        var entries = GameObject.Find(log + "/ScrollView/Grid").GetComponentsInChildren<MGObject_UIBattleLogIcon>();
        Assert.Equal(new[] { "Rivalに攻撃\n(12)ダメージ", "Heroに攻撃\n(3)ダメージ" }, entries.Select(e => e.transform.Find("logtext").GetComponent<UILabel>().text));
        Assert.Equal(new[] { "MaingameScreen_thumb_log_frame_01_01", "MaingameScreen_thumb_log_frame_02_01" }, entries.Select(e => e.transform.Find("triggerIcon/frame").GetComponent<UISprite>().spriteName));
        GameBoot.Tap(log + "/bt_back");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(log) == null, 600), "the battle log never closed");
        // the next turn's log holds that turn's hits only
        PlayTurn(4, 5); // the rival has gone to its panel 3, facing panel 5
        GameBoot.Tap(page + "/btBattleLog");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(log), 600), TextScreen.Snapshot());
        Assert.Equal("TURN 2", TextScreen.Find(log + "/labelTurn").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "Rivalに攻撃\n(12)ダメージ", "Heroに攻撃\n(3)ダメージ" }, GameObject.Find(log + "/ScrollView/Grid").GetComponentsInChildren<MGObject_UIBattleLogIcon>().Select(e => e.transform.Find("logtext").GetComponent<UILabel>().text));
        GameBoot.Tap(log + "/bt_back");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(log) == null, 600), "the battle log never closed");

        Assert.Null(TextScreen.Find(page + "/_autoMark"));
        GameBoot.Tap(page + "/btAuto");
        Assert.NotNull(TextScreen.Find(page + "/_autoMark"));
    }

    [Fact]
    public void AUnitDraggedToAnotherCellOfThePlacementIsSentOnIt()
    {
        ToStageProgress();
        Tap(Progress + "/StartGameButton", Election);
        // the hero from its start panel (3) to the first one: its thumbnail dropped on that panel's
        const string cell = "/UICommonObject_CharacterThumbnail(Clone)";
        GameBoot.Drag(Election + "/Board/Panel(Clone)[4]" + cell, Election + "/Board/Panel(Clone)[1]" + cell);
        GameBoot.Tap(Election + "/CompleatButton");
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("battle/setFormation").Length > 0, 600), "no placement was sent");
        Assert.Contains("d_order1=1&position_code1=0&", GameBoot.Sent("battle/setFormation")[0]);
    }

    [Fact]
    public void APlacementUnitTappedShowsItsMiniDetailWhichClosesBackToThePlacement()
    {
        ToStageProgress();
        Tap(Progress + "/StartGameButton", Election);
        // the hero on its start panel (3): its name, attack, HP and ability (getBattleInfo's deck)
        const string Detail = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageCommon_CharacterMiniDetailDialog";
        Tap(Election + "/Board/Panel(Clone)[4]/UICommonObject_CharacterThumbnail(Clone)", Detail);
        Assert.Equal(new[] { "Hero", "6", "20", "ATK+5 on entry" }, new[] { "labelName", "labelAtk", "labelHp", "labelAbility1" }.Select(label => TextScreen.Find(Detail + "/" + label).GetComponent<UILabel>().text));
        // closed, the placement still starts the battle
        Tap(Detail + "/CloseButton", Election);
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Detail) == null, 600), TextScreen.Snapshot());
        Assert.True(UICamera.Tap(TextScreen.Find(Election + "/CompleatButton")));
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("battle/setFormation").Length > 0, 600), "no placement was sent");
        Assert.Contains("d_order1=1&position_code1=3&", GameBoot.Sent("battle/setFormation")[0]);
    }

    internal static void PlayTurn(int from, int to)
    {
        const string board = "3D_Root/MGObject_FloorRoot(Clone)/Player/Panel";
        GameBoot.Drag(board + from, board + to);
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT || MGManager.PhaseManager.IsBattleFinished, 3000), "the turn never ended");
        Assert.Equal(to, MGManager.BattleInfo.FieldPlayers[0].FieldNumber);
    }

    [Fact]
    public void ABattleGivenUpFromItsMenuOffersTheContinueWhichTakenSendsQuestContinueAndGoesBackToThePlacement()
    {
        ToBattle();
        const string pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/";
        GameBoot.Tap(pages + "UIPageMainGame/_uiRoot/btMenu");
        GameBoot.Tap(pages + "UIPageMainGame_Menu/btEnd");
        GameBoot.Tap(pages + "UIPageCommon_YesNoDialogAddSub/btYes");
        // lost: the continue's dialog asks for the battle's continue cost in gems
        var message = pages + "UIPageCommon_YesNoDialogAddSub/Message";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(message) != null && TextScreen.Find(message).GetComponent<UILabel>().text == "ジェムを5個使って\n再挑戦しますか？", 3000), TextScreen.Snapshot());
        GameBoot.Tap(pages + "UIPageCommon_YesNoDialogAddSub/btYes");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Election), 3000), "the continue never went back to the placement\n" + TextScreen.Snapshot());
        Assert.Contains("continue_div=1", GameBoot.Sent("quest/continue")[0]);
        Assert.Empty(GameBoot.Sent("quest/endGame"));
    }

    [Fact]
    public void ReturningFromTheStageProgressAsksTheRewardOfTheGivenUpStageAndShowsItsCapturedUnitsThenGoesBackToTheQuestSelect()
    {
        ToStageProgress();
        // the stage has captured a unit: the give-up dialog shows it before the return
        const string dialog = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageGiveUpDialog";
        Tap(Progress + "/EscapeButton", dialog);
        GameBoot.Tap(dialog + "/DecisionButton");
        const string result = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageResult_Quest/LWF/lwf_ExpResult/labelRare";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(result + "3") != null && TextScreen.Find(result + "3").GetComponent<UILabel>().text == "1個", 3000), TextScreen.Snapshot());
        Assert.Equal(new[] { "1個", "0個", "1個", "0個", "0個" }, new[] { 1, 2, 3, 4, 5 }.Select(i => TextScreen.Find(result + i).GetComponent<UILabel>().text));
        var sent = Assert.Single(GameBoot.Sent("quest/getReward"));
        Assert.Contains("stage_id=1&", sent); // the stage that quest/startStage gave
        Assert.Contains("resign_flg=1", sent);
        // then each captured unit met and shown in detail, then the experience, back to the quest select (its map's stages)
        const string detail = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageCommon_ServantDetail/";
        foreach (var unit in new[] { "Slime", "Wolf" })
        {
            GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageCommon_CharaMix/LWF/lwf_CharaMix/UI/btNext");
            Assert.True(Engine.RunUntil(() => TextScreen.Find(detail + "Front/_labelName") != null && TextScreen.Find(detail + "Front/_labelName").GetComponent<UILabel>().text == unit, 3000), TextScreen.Snapshot());
            GameBoot.Tap(detail + "btCancelFront");
        }
        // the experience: the base and the affinity bonus of battle/addUnitExp
        const string exp = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageCommon_GetExp/";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(exp + "btClose") != null, 3000), TextScreen.Snapshot());
        Assert.Single(GameBoot.Sent("battle/addUnitExp"));
        Assert.Equal("13", TextScreen.Find(exp + "Bonus/Total/labelTotalBonus").GetComponent<UILabel>().text);
        GameBoot.Tap(exp + "btClose");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenQuestSelect/Pages/UIPageStageSelect"), 6000), TextScreen.Snapshot());
    }

    [Fact]
    public void TheExperienceOfAResultWithoutTheHerosMasteryStillEndsBackAtTheQuestSelect()
    {
        // battle/addUnitExp with no heroResultInfo (the hero's mastery view hidden): its bonuses still run to the close
        ToStageProgress(GameBoot.ServerDataWith(("battle/addUnitExp", "{\"heroResultInfo\": null}")));
        const string dialog = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageGiveUpDialog";
        Tap(Progress + "/EscapeButton", dialog);
        GameBoot.Tap(dialog + "/DecisionButton");
        for (int i = 0; i < 2; i++)
        {
            GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageCommon_CharaMix/LWF/lwf_CharaMix/UI/btNext");
            GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageCommon_ServantDetail/btCancelFront");
        }
        const string exp = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageCommon_GetExp/";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(exp + "btClose") != null, 3000), TextScreen.Snapshot());
        GameBoot.Tap(exp + "btClose");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenQuestSelect/Pages/UIPageStageSelect"), 6000), TextScreen.Snapshot());
    }

    [Fact]
    public void MyPagesHeroesCellListsItsMapsRefusesTheLockedOneWithItsTipAndOpensAStageOfTheOther()
    {
        GameBoot.ToMyPage();
        const string heroes = MyPage + "UIPageHeroesQuestSelect/QuestListView/Scroll/Cells/UIObject_QuestCell(Clone)";
        Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/HeroesCell", MyPage + "UIPageHeroesQuestSelect");
        Assert.Contains("map_div_group=2", Assert.Single(GameBoot.Sent("quest/getMapList")));
        // the locked map (Map 2): its tip, closed by taps
        const string tip = MyPage + "UIPageTalk_StoryLWFBack";
        Tap(heroes + "[2]", tip);
        Assert.True(Engine.RunUntil(() => TextScreen.Find(tip + "/TalkWindow/Text").GetComponent<UILabel>().text == "このマップはまだ解放されていません。", 600), TextScreen.Snapshot());
        for (int i = 0; i < 2; i++) GameBoot.Tap(tip + "/btNext");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(tip) == null && GameBoot.Idle(MyPage + "UIPageHeroesQuestSelect"), 3000), TextScreen.Snapshot());
        Tap(heroes, MyPage + "UIPageStageSelect");
        Assert.StartsWith("map_code=1&", GameBoot.Sent("quest/getStageList")[0]);
        Tap(MyPage + "UIPageStageSelect/StageListView/Scroll/Cells/UIObject_StageCell(Clone)/_cellStageButton", MyPage + "UIPageStageConfirmation");
        Assert.Equal("Stage 1-1", TextScreen.Find(MyPage + "UIPageStageConfirmation/labelTitle").GetComponent<UILabel>().text);
    }

    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/";

    [Fact]
    public void AWantedBossShowsItsTargetMarkAtTheStartAndItsBattleIsWon()
    {
        // the rival as the stage's wanted boss (no capture items: beaten, not to be caught)
        ToBattle(GameBoot.ServerDataWith(("battle/getBattleInfo", @"{""captureItemInfo"": [], " + Rival(20, 1) + "}")));
        Assert.True(MGManager.BattleInfo.FieldEnemies[0].IsBoss);
        Assert.NotNull(MGManager.NguiEffectRoot.Find("MGCutin_WdTarget(Clone)"));
        PlayTurn(3, 4);
        PlayTurn(4, 5); // the rival (8 left) has gone to its panel 3, facing panel 5
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Progress), 3000), "the won battle never went on\n" + TextScreen.Snapshot());
        Assert.Contains("battle_id=1", GameBoot.Sent("quest/endGame")[0]);
    }

    // The stand-in's rival (not to be captured) with other HP, or as the stage's boss: getBattleInfo's enemyDeckInfo field
    static string Rival(int hp, int bossFlg)
    {
        return @"""enemyDeckInfo"": [ { ""DECK_ORDER"": 1, ""POSITION_CODE"": 4, ""NOW_HP"": " + hp + @", ""BOSS_FLG"": " + bossFlg + @", ""CAPTURE_DIFFICULTY"": 0,
            ""CAPTURE_FLG"": 0, ""OWNER_GET_FLG"": 1, ""charaInfo"": { ""CHARA_ID"": 201, ""ITEM_CODE"": 2001, ""ITEM_NAME"": ""Rival"", ""ITEM_DIV_CODE"": 501,
            ""FILE_PATH"": ""0002"", ""RARE_RANK"": 1, ""LEVEL"": 1, ""TOTAL_ATTACK"": 4, ""TOTAL_SPEED"": 20, ""TOTAL_HP"": " + hp + @", ""ATTRIBUTE_CODE"": 2, ""COST"": 1,
            ""SKILL_INFO"": [], ""SKIN_LIST"": [] } } ]";
    }

    // The stand-in's battle area with another win condition and turn limit
    static string AreaInfo(int winDiv, int turn)
    {
        return @"{""areaInfo"": { ""QUEST_AREA_CODE"": ""1"", ""QUEST_AREA_NAME"": ""Area 1"", ""QUEST_AREA_FILE_PATH"": """", ""QUEST_AREA_EFFECT_PATH"": """",
            ""WIN_DIV"": " + winDiv + @", ""TURN"": " + turn + @", ""LIMIT_TIME"": 0, ""DISP_AREA_STEP"": 1, ""MAX_AREA_STEP"": 1 }}";
    }

    [Fact]
    public void ABattleWonOnABossStageWithoutABossIsADrawSentAsTheQuestsEndAfterTheContinueIsRefused()
    {
        // WIN_DIV 3 (the boss beaten) and no boss: the rival beaten leaves the battle drawn; quest/endGame answers the area failed
        ToBattle(GameBoot.ServerDataWith(
            ("battle/getBattleInfo", AreaInfo(3, 10)),
            ("quest/endGame", @"{""quest_status"": 24}")));
        PlayTurn(3, 4);
        PlayTurn(4, 5);
        Assert.True(MGManager.PhaseManager.IsBattleFinished);
        Assert.Equal(MGDef.RESULT.DRAW, MGManager.BattleInfo.GetResult());
        // not won: the continue is offered first
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialogAddSub/btNo");
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("quest/endGame").Length > 0, 3000), "the draw was never sent\n" + TextScreen.Snapshot());
        Assert.True(Engine.RunUntil(() => GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenQuestSelect/Pages/UIPageQuestSelect"), 3000), "the failed area never went back to the quest select\n" + TextScreen.Snapshot());
        Assert.Empty(GameBoot.Sent("quest/continue"));
    }

    [Fact]
    public void ABattleUndecidedAtItsTurnLimitIsLostWithItsMessageAndAContinueWithTooFewGemsOffersTheGemsThenEnds()
    {
        // one turn (TURN 1): both hit, neither falls; the continue's answer: too few gems (successFlg 0)
        ToBattle(GameBoot.ServerDataWith(
            ("battle/getBattleInfo", AreaInfo(1, 1)),
            ("quest/continue", @"{""successFlg"": 0}")));
        PlayTurn(3, 4);
        Assert.True(MGManager.PhaseManager.IsBattleFinished);
        Assert.Equal(MGDef.RESULT_TYPE.TURN_EXCESS, MGManager.BattleInfo.ForceBattleResult);
        Assert.Equal(MGDef.RESULT.LOSE, MGManager.BattleInfo.GetResult());
        // the battle end's message plate, then the loss and its continue
        const string plate = "MGObject_UIMessagePlate(Clone)/Label";
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.transform.Find(plate) != null, 600), "no message plate");
        Assert.Equal("制限ターンを超えました", MGManager.PhaseManager.transform.Find(plate).GetComponent<UILabel>().text);
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialogAddSub/btYes");
        const string gem = Pages + "UIPageMainGame_ContinueGem";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(gem), 3000), "too few gems never showed\n" + TextScreen.Snapshot());
        Assert.Equal("ジェムが足りません", TextScreen.Find(gem + "/Title").GetComponent<UILabel>().text);
        Assert.Contains("continue_div=1", GameBoot.Sent("quest/continue")[0]);
        // not bought: the lost battle ends
        GameBoot.Tap(gem + "/btLeft");
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("quest/endGame").Length > 0, 3000), "the loss was never sent\n" + TextScreen.Snapshot());
    }

    [Fact]
    public void AUnitTappedOnTheBoardShowsItsSkillDetailWhichATapOnAnEmptyPanelCloses()
    {
        ToBattle();
        const string board = "3D_Root/MGObject_FloorRoot(Clone)/Player/Panel", detail = Pages + "UIPageMainGame/SkillDetail/";
        Assert.Null(TextScreen.Find(detail));
        // the hero on its panel 3: its name, attack (its ability's +5), HP and abilities
        GameBoot.Tap(board + 3);
        Assert.Equal(new[] { "Hero", "11", "20", "ATK+5 on entry" }, new[] { "labelName", "labelAtk", "labelHp", "labelAbility1" }.Select(label => TextScreen.Find(detail + label).GetComponent<UILabel>().text));
        // a tap on an empty panel
        GameBoot.Tap(board + 0);
        Assert.Null(TextScreen.Find(detail));
    }
}
