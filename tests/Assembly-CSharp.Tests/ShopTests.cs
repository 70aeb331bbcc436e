// The shop: my page's shop cell opens the gacha page of gacha/getList; a draw sends gacha/execute and shows what it gave.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ShopTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenShop/Pages/";
    const string Gacha = Pages + "UIPageShop_Main/GachaMenu/Scroll/Gachas/GachaInfo(Clone)/";

    [Fact]
    public void DrawingTheTappedGachaSendsItsCodeAndShowsTheUnitItGave()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/ShopCell");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageShop_Main"), 1200), TextScreen.Snapshot());
        Assert.Equal("Dark merchant", TextScreen.Find(Gacha + "labelTitle").GetComponent<UILabel>().text);

        // the first box's six-draw button: the code asks before it spends the gems
        GameBoot.Tap(Gacha + "btSetRoot/btGachaPlay6");
        Assert.Equal("Gemを25使用します。", TextScreen.Find(Pages + "UIPageCommon_YesNoDialog/Message").GetComponent<UILabel>().text);
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");

        var sent = Assert.Single(GameBoot.Sent("gacha/execute"));
        Assert.Contains("gacha_code=102", sent);
        Assert.Contains("use_item_count=25", sent);
        // the box, the meeting, then the first unit of the answer in detail
        string name = Pages + "UIPageCommon_ServantDetail/Front/_labelName";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(name) != null && TextScreen.Find(name).GetComponent<UILabel>().text == "Wolf", 3000), TextScreen.Snapshot());
        Assert.Equal("12", TextScreen.Find(Pages + "UIPageCommon_ServantDetail/Front/_labelHp").GetComponent<UILabel>().text);
    }
}
