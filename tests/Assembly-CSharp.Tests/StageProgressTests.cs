// The story progress: a restart while a quest waits for its next battle (common/getGlobalInfo's battleInfo) goes back to
// the stage's progress, which shows the stage that quest/getAreaList gives and goes on to the next battle's formation.
using UnityEngine;
using WeldaNex;
using Xunit;

[Collection("Engine")]
public class StageProgressTests
{
    const string Page = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageProgress/Pages/UIPageStageProgress/";

    [Fact]
    public void ARestartBetweenAQuestsBattlesShowsTheStageProgressAndGoesOnToTheNextBattle()
    {
        // The global info says a battle of stage 101 is in progress, with that stage's info and
        // its two achievements.
        GameBoot.ToTitleAsUser(GameBoot.ServerDataWith(("common/getGlobalInfo", @"{""battleInfo"": { ""BATTLE_STATUS"": 21,
            ""BATTLE_DIV"": 1, ""BATTLE_ID"": ""1"", ""STAGE_ID"": 101, ""VICTORY_DIV"": 1, ""stageInfo"": { ""QUEST_STAGE_CODE"": 101,
            ""STAGE_NAME"": ""Stage 1-1"", ""DIFFICULTY"": 1, ""OPEN_FLG"": 1, ""OP_SCENARIO_ID"": """", ""ACHIEVEMENT_INFO"": [
            { ""ACHIEVEMENT_ID"": 1, ""DETAIL"": ""Win"", ""ITEM_NAME"": ""Gem"", ""AMOUNT"": 5, ""FILE_PATH"": ""0001"", ""IS_CLEAR"": 0 },
            { ""ACHIEVEMENT_ID"": 2, ""DETAIL"": ""Win in 5 turns"", ""ITEM_NAME"": ""Gem"", ""AMOUNT"": 10, ""FILE_PATH"": ""0001"", ""IS_CLEAR"": 0 } ] } } }")));
        GameBoot.Tap(GameBoot.TitlePage + "/Buttons/btNext");
        // the title asks whether to go back to the battle in progress
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages/UIPageCommon_YesNoDialog/btYes");

        // Idle takes the page's path without the trailing slash that Page keeps for its children.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Page.TrimEnd('/')), 1200), TextScreen.Snapshot());
        // The area list is asked for stage 101, the STAGE_ID of the battleInfo.
        Assert.Contains("stage_code=101", Assert.Single(GameBoot.Sent("quest/getAreaList")));
        Assert.Equal("Stage 1-1", TextScreen.Find(Page + "StageInfo/Title").GetComponent<UILabel>().text);
        Assert.Equal("3/10", TextScreen.Find(Page + "StageInfo/Turn").GetComponent<UILabel>().text);
        Assert.Equal("Hero", TextScreen.Find(Page + "Party/Name").GetComponent<UILabel>().text);
        // The progress shows three wave pointers.
        Assert.Equal(3, TextScreen.Find(Page + "Progress/Pointers").GetComponentsInChildren<UIObject_WavePointer>().Length);

        GameBoot.Tap(Page + "StartGameButton");
        // The next battle's formation opens as the scene RES_ID_UISCREENELECTION.
        Assert.True(Engine.RunUntil(() => SAUISystemManager.Instance.CurrentSceneName == "RES_ID_UISCREENELECTION", 600), TextScreen.Snapshot());
    }
}
