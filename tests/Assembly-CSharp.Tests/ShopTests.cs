// The shop: my page's shop cell opens the gacha page of gacha/getList; a draw sends gacha/execute and shows what it gave.
// Selling: a unit of chara/getSaleList picked on the sale page is sold from its detail (chara/sellChara).
// The GNavi's gem page (shop/getList): an item bought for gems sends shop/execute; the unpaid store's refusal cancels the purchase.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ShopTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenShop/Pages/";
    /// <summary>
    /// The first gacha box made from gacha/getList; the trailing slash lets its children's names be
    /// appended.
    /// </summary>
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
        // The 25 gems asked here are the use_item_count sent below.
        Assert.Equal("Gemを25使用します。", TextScreen.Find(Pages + "UIPageCommon_YesNoDialog/Message").GetComponent<UILabel>().text);
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");

        var sent = Assert.Single(GameBoot.Sent("gacha/execute"));
        // 102 is the code of the tapped gacha, and 25 its six-draw price.
        Assert.Contains("gacha_code=102", sent);
        Assert.Contains("use_item_count=25", sent);
        // the box, the meeting (its TAP takes the unit: chara/selectOverlapProcessing), then the first unit of the answer in detail
        GameBoot.Tap(Pages + "UIPageCommon_CharaMix/LWF/lwf_CharaMix/UI/btNext");
        // The meeting's TAP takes the unit with result_div=1.
        Assert.Contains("result_div=1", Assert.Single(GameBoot.Sent("chara/selectOverlapProcessing")));
        string name = Pages + "UIPageCommon_ServantDetail/Front/_labelName";
        // The label may be found before the unit is set on it, so the wait is for the name itself.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(name) != null && TextScreen.Find(name).GetComponent<UILabel>().text == "Wolf", 3000), TextScreen.Snapshot());
        Assert.Equal("12", TextScreen.Find(Pages + "UIPageCommon_ServantDetail/Front/_labelHp").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ABoxWithNoGachaStillOpensItsShareDialog()
    {
        // A box whose gachaList is empty still draws its share button.
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("gacha/getList", "{\"gachaPageList\": [{\"GACHA_NAME\": \"Closed\", \"PAGE_DIV\": 1, \"OBJECT_FILE_PATH\": \"90300001\", \"gachaList\": []}]}")));
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/ShopCell");
        GameBoot.Tap(Gacha + "btnShare");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_ShareDialog"), 600), TextScreen.Snapshot());
    }

    const string GemPages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";
    const string GemCell = GemPages + "UIPageGem/List/ScrollView/UIObjectGemCell(Clone)/";

    // my page, the GNavi's gem button, the age check the page opens for a user who never told their age
    static void ToGemPage()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header/Top/Large/btGem");
        GameBoot.Tap(GemPages + "UIPageGem_CheckAge/btnAge3");
        GameBoot.Tap(GemPages + "UIPageCommon_YesNoDialog/btYes");
        // btnAge3 is sent as age_div=3.
        Assert.Contains("age_div=3", Assert.Single(GameBoot.Sent("shop/setAge")));
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(GemPages + "UIPageGem"), 1200), TextScreen.Snapshot());
    }

    [Fact]
    public void AnItemBoughtForGemsSendsShopExecuteWithItsCode()
    {
        ToGemPage();
        GameBoot.Tap(GemPages + "UIPageGem/Tabs/Tab2");
        Assert.Equal("Gacha ticket 1枚", TextScreen.Find(GemCell + "labelItem").GetComponent<UILabel>().text);
        GameBoot.Tap(GemCell + "btnPurchase");
        // The confirmation gives the item, its count and its price of 10 gems.
        Assert.Equal("Gacha ticket ×1枚\nをGem ×10個で購入しますか？", TextScreen.Find(GemPages + "UIPageGem_PurchaseYesNoDialog/Message").GetComponent<UILabel>().text);
        GameBoot.Tap(GemPages + "UIPageGem_PurchaseYesNoDialog/btYes");

        // The item's ID and a count of 1 are what shop/execute carries.
        Assert.Contains("shop_item_id=3001&shop_item_buy_count=1", Assert.Single(GameBoot.Sent("shop/execute")));
        // the answer's gems shown under the code's own message
        Assert.True(Engine.RunUntil(() => TextScreen.Find(GemPages + "UIPageCommon_OkDialog/labelMessage") != null, 600), TextScreen.Snapshot());
        // 40 is the page's 50 gems, as the cancelled purchase below shows, less the 10 paid.
        Assert.Equal("40個", TextScreen.Find(GemPages + "UIPageGem/labelGemSum").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheUnpaidStoreRefusesGemsAndThePurchaseIsCancelled()
    {
        ToGemPage();
        // the first gem item, a package: its contents, then the store
        GameBoot.Tap(GemCell + "btnPurchase");
        Assert.Equal("Gem ×300個\nGacha ticket ×3枚", TextScreen.Find(GemPages + "UIPageGem_PackageDialog/labelItemList").GetComponent<UILabel>().text);
        GameBoot.Tap(GemPages + "UIPageGem_PackageDialog/btBuy");
        // The store's refusal ends with shop/cancelPurchase, and the page is waited for so the gem
        // count below is read after it.
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("shop/cancelPurchase").Length == 1 && GameBoot.Idle(GemPages + "UIPageGem"), 1200), TextScreen.Snapshot());
        // The package's code is checked with the store before any purchase.
        Assert.Contains("shop_item_code=1101&", Assert.Single(GameBoot.Sent("shop/checkPurchase")));
        // A refused purchase never sends shop/execute.
        Assert.Empty(GameBoot.Sent("shop/execute"));
        // The gems are unchanged: the page still shows 50.
        Assert.Equal("50個", TextScreen.Find(GemPages + "UIPageGem/labelGemSum").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AUnitPickedForSaleSendsSellCharaWithItsIdAndCannotBeSoldTwice()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/ShopCell");
        GameBoot.Tap(Pages + "UIPageShop_Main/btSellCreature");
        GameBoot.Tap(Pages + "UIPageShop_SellCreature/List/ScrollView/UIObjectCommon_ServantIcon(Clone)/objThumbnail");
        GameBoot.Tap(Pages + "UIPageCommon_ServantDetail/Back/btExchangeCrystal");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");

        // chara_id is the ID of the unit picked first in the sale list, 102.
        Assert.Contains("chara_id=102&", Assert.Single(GameBoot.Sent("chara/sellChara")));
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Pages + "UIPageCommon_OkDialog/btOk") != null, 600), TextScreen.Snapshot());
        // The crystals after the sale, read from the sale page's table.
        Assert.Equal("220", TextScreen.Find(Pages + "UIPageShop_SellCreature/CrystalTable/labelCrystalNum").GetComponent<UILabel>().text);
        // the unit sold has nothing left to give: the code disables its sell button, also when it is reopened from the list
        Assert.False(TextScreen.Find(Pages + "UIPageCommon_ServantDetail/Back/btExchangeCrystal").GetComponent<UIButton>().isEnabled);
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        GameBoot.Tap(Pages + "UIPageCommon_ServantDetail/Back/btCancelBack");
        GameBoot.Tap(Pages + "UIPageShop_SellCreature/List/ScrollView/UIObjectCommon_ServantIcon(Clone)/objThumbnail");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Pages + "UIPageCommon_ServantDetail/Back/_labelCurrentCrystal") != null, 600), TextScreen.Snapshot());
        // Reopened from the list, the detail shows the same 220 crystals.
        Assert.Equal("220個", TextScreen.Find(Pages + "UIPageCommon_ServantDetail/Back/_labelCurrentCrystal").GetComponent<UILabel>().text);
        // The tap's result is not asserted: the button is disabled, and the 30 frames give a
        // dialog the time it would need to open.
        UICamera.Tap(TextScreen.Find(Pages + "UIPageCommon_ServantDetail/Back/btExchangeCrystal"));
        Engine.RunFrames(30);
        // No yes/no dialog: a second sale cannot be asked for.
        Assert.Null(TextScreen.Find(Pages + "UIPageCommon_YesNoDialog/btYes"));
    }
}
