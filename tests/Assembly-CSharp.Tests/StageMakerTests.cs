// The stage maker: from my page's StageMakerCell a stage is made step by step (field, items, units, placement, rival's
// thinking, title) and saved with maker/setEditInfo.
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
        Assert.Empty(GameBoot.Sent("maker/setEditInfo"));

        GameBoot.Type(Pages + "UIPageStageMaker_CreateOtherOption/TitleInput", "Golem wall");
        GameBoot.Tap(Pages + "UIPageStageMaker_CreateOtherOption/NextButton");
        GameBoot.Tap(Pages + "UIPageStageMaker_ImageDialog/YesNo/btNo"); // saved, back to the top
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageStageMaker_Top"), 3000), TextScreen.Snapshot());

        string sent = Assert.Single(GameBoot.Sent("maker/setEditInfo"));
        foreach (var value in new[] { "stage_code=0&", "title=Golem wall&", "background_code=1&", "enemy_unit_positions={\"4\":2004}" })
            Assert.Contains(value, sent);
    }
}
