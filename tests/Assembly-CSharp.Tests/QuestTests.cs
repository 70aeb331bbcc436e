// Quests from my page: quest select, stage select, stage confirmation, character select, the stage progress's start and
// the placement, by taps, into the quest battle.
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

    [Fact]
    public void AStageChosenFromMyPageStartsItsBattleWithTheChosenHeroAndPlacement()
    {
        GameBoot.ToMyPage();
        Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/ExpeditionCell", MyPage + "UIPageQuestSelect");
        Tap(MyPage + "UIPageQuestSelect/QuestListView/Scroll/Cells/UIObject_QuestCell(Clone)", MyPage + "UIPageStageSelect");
        Assert.StartsWith("map_code=1&", GameBoot.Sent("quest/getStageList")[0]);
        Tap(MyPage + "UIPageStageSelect/StageListView/Scroll/Cells/UIObject_StageCell(Clone)/_cellStageButton", MyPage + "UIPageStageConfirmation");
        Assert.Equal("Stage 1-1", TextScreen.Find(MyPage + "UIPageStageConfirmation/labelTitle").GetComponent<UILabel>().text);
        // the stage costs a ticket of the 5 the user has: the cost check asks first
        Tap(MyPage + "UIPageStageConfirmation/btStart", MyPage + "UIPageStageCostCheck");
        const string select = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenCharacterSelect/Pages/UIPageCharacterSelect";
        Tap(MyPage + "UIPageStageCostCheck/OKButton", select);
        Assert.False(TextScreen.Find(select + "/Characters/character2").GetComponent<UIButton>().isEnabled); // not for this stage
        const string election = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageElection";
        Tap(select + "/btOk", "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageStageProgress");
        Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageStageProgress/StartGameButton", election);
        Assert.Equal("1/3", TextScreen.Find(election + "/labelElectedUnitNum").GetComponent<UILabel>().text);
        Assert.True(UICamera.Tap(TextScreen.Find(election + "/CompleatButton")));
        Assert.True(Engine.RunUntil(() => MGManager.InitEnd && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the battle never asked for input");

        Assert.Contains("item_group_code=1001", GameBoot.Sent("chara/setMainDeck")[0]);
        Assert.Contains("stage_code=101", GameBoot.Sent("quest/startStage")[0]);
        // the hero (deck order 1, chara 101) on the first of the placement's start panels
        string formation = GameBoot.Sent("battle/setFormation")[0];
        foreach (var value in new[] { "d_order1=1", "position_code1=3", "chara_id1=101", "stage_id=101", "battle_id=1" })
            Assert.Contains(value, formation);
        Assert.Equal(3, MGManager.BattleInfo.FieldPlayers[0].FieldNumber);
    }
}
