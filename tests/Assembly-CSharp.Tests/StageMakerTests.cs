// The stage maker: from my page's StageMakerCell a stage is made step by step (field, items, units, placement, rival's
// thinking, title) and saved with maker/setEditInfo; one of my stages is published (maker/setStageStatus).
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StageMakerTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenStageMaker/Pages/";

    [Fact]
    public void AStageMadeWithOneUnitIsSavedWithThatUnitOnItsPanel()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/StageMakerCell");
        GameBoot.Tap(Pages + "UIPageStageMaker_Top/MakeButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateField/NextButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateItemSelect/NextButton");
        // unit/getList's units, the last got first: the golem (2004)
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateUnitSelect/ScrollRoot/ScrollView/UIObjectCommon_ServantIcon(Clone)/objThumbnail");
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateUnitSelect/NextButton");
        // the one unit chosen stands on the middle panel (4)
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateElection/NextButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateAISelect/NextButton");

        // a stage without a title is refused
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateOtherOption/NextButton");
        Assert.Equal("タイトルが設定されていません", TextScreen.Find(Pages + "UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        // The refusal sent nothing: no setEditInfo before a title is typed.
        Assert.Empty(GameBoot.Sent("maker/setEditInfo"));

        GameBoot.Type(Pages + "UIPageStageMaker_CreateOtherOption/TitleInput", "Golem wall");
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateOtherOption/NextButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_ImageDialog/YesNo/btNo"); // saved, back to the top
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageStageMaker_Top"), 3000), TextScreen.Snapshot());

        string sent = Assert.Single(GameBoot.Sent("maker/setEditInfo"));
        // The values sent: stage code 0, the typed title, background 1 and the golem 2004 on panel
        // 4, the positions as a JSON map.
        foreach (var value in new[] { "stage_code=0&", "title=Golem wall&", "background_code=1&", "enemy_unit_positions={\"4\":2004}" })
            Assert.Contains(value, sent);
    }
    [Fact]
    public void AStageWhoseInfoIsRefusedLeavesItsDialogForTheList()
    {
        // ServerDataWith makes getStageInfo's answer carry errorCode 1.
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("maker/getStageInfo", "{\"errorCode\": 1}")));
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/StageMakerCell");
        GameBoot.Tap(Pages + "UIPageStageMaker_Top/MyStageButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_MyStageTop/ScrollRoot/ScrollView/UIObject_StageMakeCell(Clone)");
        // After the refusal the test waits for the list to be idle again with no play dialog left
        // open.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageStageMaker_MyStageTop") && TextScreen.Find(Pages + "UIPageStageMaker_PlayDialog") == null, 1200), TextScreen.Snapshot());
    }
    [Fact]
    public void AStagePublishedFromMyStagesShowsItsDialog()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/StageMakerCell");
        GameBoot.Tap(Pages + "UIPageStageMaker_Top/MyStageButton");
        // The stock tab's cells are the stages that can be published.
        GameBoot.Tap(Pages + "UIPageStageMaker_MyStageTop/Tabs/ToStockButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_MyStageTop/ScrollRoot/ScrollView/UIObject_StageMakeCell(Clone)");
        GameBoot.Tap(Pages + "UIPageStageMaker_PlayDialog/Stock/btRelease");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");

        // the yes/no dialog's answer comes once it is gone: the stage is published and its dialog opens
        Assert.Contains("stage_code=302&action_div=1", Assert.Single(GameBoot.Sent("maker/setStageStatus")));
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageStageMaker_ImageDialog"), 600), TextScreen.Snapshot());
        Assert.Equal("公開されました！", TextScreen.Find(Pages + "UIPageStageMaker_ImageDialog/Title").GetComponent<UILabel>().text);
    }
}
