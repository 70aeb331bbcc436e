// The tutorial after its first talk, by taps and drags to my page: each step reports itself (tutorial/manageProgress) and
// is saved (AccountManager.TutorialStep); a restarted game goes on from the saved step.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TutorialTests
{
    const string Talk = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTalkStory/Pages/UIPageTalk_StoryLWFBack/";
    const string BattleTalk = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/UIPageTutorial_BattleTalk/";
    const string Tips = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTutorial/Pages/UIPageTutorial_TipsDisp/";
    const string Quests = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenQuestSelect/Pages/UIPageQuestSelect/QuestListView/Scroll/Cells/";
    const string Stages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenQuestSelect/Pages/UIPageStageSelect/StageListView/Scroll/Cells/";
    const string Progress = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/";
    const string MyPageTalk = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIPageTalk_StoryLWFBack/";
    const string Shop = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenShop/Pages/";
    const string ShopTalk = Shop + "UIPageTutorial_ElectionTalk/";
    const string Formation = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenFormation/Pages/";
    const string Board = "3D_Root/MGObject_FloorRoot(Clone)/Player/Panel";
    const string Placement = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageElection/";
    const string ElectionTalk = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageTutorial_ElectionTalk/";
    const string Unit = "/UICommonObject_CharacterThumbnail(Clone)";

    static void Saved(AppTutorialManager.STEP step)
    {
        // TutorialStep holds the step's number as a string, so S0060_TIPS is saved as "60".
        Assert.True(Engine.RunUntil(() => AccountManager.TutorialStep == ((int)step).ToString(), 3000), "never saved " + step + "\n" + TextScreen.Snapshot());
        // The "&" added to both sides ends the value, so pid=21 cannot match a report of pid=210.
        Assert.Contains("pid=" + (int)step + "&", GameBoot.Sent("tutorial/manageProgress").Last() + "&");
    }

    // a talk's line, once written out, moves on by a tap
    static void Next(string talk)
    {
        // 240 frames give the line time to be written out, so the tap moves the talk on.
        Engine.RunFrames(240);
        GameBoot.Tap(talk + "btNext");
    }

    // the battle's talk asks for one move, the hero from panel 3 to 4, and the rival falls to its attack
    static void Battle()
    {
        Next(BattleTalk);
        // The drag is made only once the focus board is up, while the board awaits the asked move.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(BattleTalk + "UIObjectTutorial_focusBoard(Clone)") != null, 3000), TextScreen.Snapshot());
        GameBoot.Drag(Board + "3", Board + "4");
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.IsBattleFinished, 3000), "the battle never ended");
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());
    }

    [Fact]
    public void ANewUsersTutorialGoesStepByStepToMyPageReportingAndSavingEachStep()
    {
        GameBoot.Register("Hero");
        // Three taps for the three lines of the first talk, as TalkTests plays them.
        for (int i = 0; i < 3; i++) Next(Talk);
        Saved(AppTutorialManager.STEP.S0040_BATTLE);

        Battle();
        Next(BattleTalk);
        Saved(AppTutorialManager.STEP.S0050_TALK);
        for (int i = 0; i < 2; i++) Next(Talk);
        Saved(AppTutorialManager.STEP.S0060_TIPS);
        // five tips, the next button once the last is shown
        for (int i = 0; i < 4; i++) GameBoot.Tap(Tips + "btRightArrow");
        GameBoot.Tap(Tips + "btNext");
        Saved(AppTutorialManager.STEP.S0070_QUEST);
        GameBoot.Tap(Quests + "UIObject_QuestCell(Clone)");
        GameBoot.Tap(Stages + "UIObject_StageCell(Clone)/_cellStageButton");
        Saved(AppTutorialManager.STEP.S0080_TALK);
        for (int i = 0; i < 2; i++) Next(Talk);
        Saved(AppTutorialManager.STEP.S0090_PROGRESS);
        for (int i = 0; i < 2; i++) Next(Progress + "UIPageTutorial_ElectionTalk/");
        Saved(AppTutorialManager.STEP.S0100_ELECTION);
        // the placement's talk asks for the units of deck order 1 and 2 (on panels 3 and 5) to be swapped: it goes on,
        // and the CompleatButton comes back, only after that swap (not after a tap, nor a move to an empty panel)
        Next(ElectionTalk);
        Next(ElectionTalk);
        Assert.False(TextScreen.Find(Placement + "CompleatButton").GetComponent<UIButton>().isEnabled);
        // A move to another panel is not the asked swap: the talk's request stays shown and the
        // button stays off.
        GameBoot.Drag(Placement + "Board/Panel(Clone)[4]" + Unit, Placement + "Board/Panel(Clone)[1]" + Unit);
        Assert.Equal("兵をドラッグして、1番目と2番目の兵を入れ替えてください。", TextScreen.Find(ElectionTalk + "TalkWindow/Text").GetComponent<UILabel>().text);
        // Dragging the unit at [4] onto the one at [6] swaps them.
        GameBoot.Drag(Placement + "Board/Panel(Clone)[4]" + Unit, Placement + "Board/Panel(Clone)[6]" + Unit);
        Assert.True(Engine.RunUntil(() => TextScreen.Find(ElectionTalk + "TalkWindow/Text").GetComponent<UILabel>().text == "この並びで戦いに出ましょう。", 600), TextScreen.Snapshot());
        Assert.True(TextScreen.Find(Placement + "CompleatButton").GetComponent<UIButton>().isEnabled);
        // After the swap, panel [4] shows the unit that was on [6].
        Assert.Equal("I0002_ICON", TextScreen.Find(Placement + "Board/Panel(Clone)[4]" + Unit + "/_characterThumbnailSprite").GetComponent<UISprite>().spriteName);
        Next(ElectionTalk);
        Saved(AppTutorialManager.STEP.S0110_BATTLE);
        Battle();
        Next(BattleTalk);
        Saved(AppTutorialManager.STEP.S0130_TALK);
        for (int i = 0; i < 2; i++) Next(Talk);
        Saved(AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL);
        // the strategist trial (the list's second quest): its talk, the stage progress, the election, its battle
        GameBoot.Tap(Quests + "UIObject_QuestCell(Clone)[2]");
        GameBoot.Tap(Stages + "UIObject_StageCell(Clone)/_cellStageButton");
        for (int i = 0; i < 2; i++) Next(Talk);
        GameBoot.Tap(Progress + "UIPageStageProgress/StartGameButton");
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageElection/CompleatButton");
        // played by drags as a quest's: the hero to the rival's line each turn, until one side is wiped out
        Assert.True(Engine.RunUntil(() => MGManager.InitEnd && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the trial never asked for input");
        // At most 8 turns, so a battle that never ends fails at Saved instead of looping forever.
        for (int turn = 0; turn < 8 && !MGManager.PhaseManager.IsBattleFinished; turn++)
        {
            // Panels are rows of 3; dividing by 3 gives the rival's row, e.g. rival 7 is in row 2.
            int hero = MGManager.BattleInfo.FieldPlayers[0].FieldNumber, line = MGManager.BattleInfo.FieldEnemies[0].FieldNumber / 3;
            // From another row the hero keeps its column (hero 4, row 2: 6 + 1 = 7). Within the
            // row it steps one column on, wrapping (hero 8: 6 + 0 = 6), so the drag never ends on
            // its own panel.
            GameBoot.Drag(Board + hero, Board + (line * 3 + (hero / 3 != line ? hero % 3 : (hero + 1) % 3)));
            // Each turn waits for the next input or the battle's end, so the loop sees
            // IsBattleFinished.
            Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT || MGManager.PhaseManager.IsBattleFinished, 3000), "the turn never ended");
        }
        Saved(AppTutorialManager.STEP.S0180_TALK);
        for (int i = 0; i < 2; i++) Next(Talk);
        Saved(AppTutorialManager.STEP.S0190_MYPAGE);
        for (int i = 0; i < 2; i++) Next(MyPageTalk);
        Saved(AppTutorialManager.STEP.S0200_SHOP);
        for (int i = 0; i < 2; i++) Next(ShopTalk);
        // the tutorial's draw (manageProgress's gachaResult): each unit's meeting (its TAP reports pid 211) and detail, then the list of both
        Saved(AppTutorialManager.STEP.S0210_GACHA);
        foreach (string unit in new[] { "Wolf", "Slime" })
        {
            // the box opens by itself for the first unit, by a touch for the next
            if (unit == "Slime") GameBoot.Tap(Shop + "UIPageCommon_GachaBox/LWF/lwf_GachaBox");
            GameBoot.Tap(Shop + "UIPageCommon_CharaMix/LWF/lwf_CharaMix/UI/btNext");
            // Each unit's meeting reports pid 211 before its detail opens.
            Assert.Contains("pid=211&", GameBoot.Sent("tutorial/manageProgress").Last() + "&");
            // The null check comes first because the detail page is absent until opened, and
            // GetComponent on a null Find would throw.
            Assert.True(Engine.RunUntil(() => TextScreen.Find(Shop + "UIPageCommon_ServantDetail/Front/_labelName") != null
                && TextScreen.Find(Shop + "UIPageCommon_ServantDetail/Front/_labelName").GetComponent<UILabel>().text == unit, 3000), TextScreen.Snapshot());
            GameBoot.Tap(Shop + "UIPageCommon_ServantDetail/btCancelFront");
        }
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Shop + "UIPageGacha_ResultList"), 3000), TextScreen.Snapshot());
        // One child per drawn unit, Wolf and Slime.
        Assert.Equal(2, TextScreen.Find(Shop + "UIPageGacha_ResultList/Units").transform.childCount);
        GameBoot.Tap(Shop + "UIPageGacha_ResultList/btNext");
        Saved(AppTutorialManager.STEP.S0220_SHOP);
        Next(ShopTalk);
        Saved(AppTutorialManager.STEP.S0230_MYPAGE);
        Next(MyPageTalk);
        Saved(AppTutorialManager.STEP.S0240_FORMATION);
        // its talk, the tutorial's hero's party and its own talk; the party made by the code's own choice is saved
        Next(Formation + "UIPageTalk_StoryLWFBack/");
        Next(Formation + "UIPageTalk_StoryLWFBack/");
        Saved(AppTutorialManager.STEP.S0250_MYPAGE);
        // The party chosen by the code is sent through chara/setDeckPosition before my page.
        Assert.NotEmpty(GameBoot.Sent("chara/setDeckPosition"));
        Next(MyPageTalk);
        Saved(AppTutorialManager.STEP.S0260_MOVIE);
        // the ending movie, then my page with the tutorial finished
        Saved(AppTutorialManager.STEP.S0990_FINISHED);
        Assert.True(Engine.RunUntil(() => GameObject.Find(GameBoot.MyPage) != null, 3000), TextScreen.Snapshot());
        Assert.False(AppTutorialManager.Instance.IsTutorialMode);
    }

    [Fact]
    public void ARestartedGameGoesOnFromTheSavedStep()
    {
        GameBoot.ToTitleAsUser(null, AppTutorialManager.STEP.S0060_TIPS);
        GameBoot.Tap(GameBoot.TitlePage + "/Buttons/btNext");
        // the saved step is reported again and its screen opens: the tips
        Assert.True(Engine.RunUntil(() => GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenTutorial/Pages/UIPageTutorial_TipsDisp"), 3000), TextScreen.Snapshot());
        // The saved step is reported once more on resuming, not only stored.
        Assert.Contains("pid=60&", GameBoot.Sent("tutorial/manageProgress").Last() + "&");
        Assert.Equal("60", AccountManager.TutorialStep);
    }
}
