// Formation: from my page's global navigation, the hero's decks and the units that the user owns; a deck is changed and renamed; the hero levels up; a unit wears another skin.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// As with the other "Engine" tests, xUnit runs these one at a time.
/// </summary>
[Collection("Engine")]
public class FormationTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenFormation/Pages/";
    /// <summary>
    /// The hero's set cell in the main page's grid; its Info children hold the hero's name, main
    /// deck, mastery and the deck's unit thumbnails.
    /// </summary>
    const string Cell = Pages + "UIPageFormation_Main/Scroll/Grid/UIObjectFormation_HeroSetCell(Clone)";
    const string Party = Pages + "UIPageFormation_PartyConstraction";
    const string SetUnit = Pages + "UIPageFormation_SetUnit";

    /// <summary>
    /// Label dereferences Find's result directly, so callers first wait for the page to be idle.
    /// </summary>
    static string Label(string path) { return TextScreen.Find(path).GetComponent<UILabel>().text; }

    // my page, the formation screen and the hero's party page
    static void ToParty()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Footer/Center/btFormation");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageFormation_Main"), 1200), TextScreen.Snapshot());
        // Both labels are checked before the party opens, so the deck tests start from the hero
        // named Hero on the first deck.
        Assert.Equal("Hero", Label(Cell + "/Info/labelHeroName"));
        Assert.Equal("First deck", Label(Cell + "/Info/Deck/labelDeckName"));
        GameBoot.Tap(Cell + "/Info/Deck/btFormation");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Party), 1200), TextScreen.Snapshot());
    }

    const string Detail = Pages + "UIPageCommon_ServantDetail";

    // my page, the formation screen and the detail of the deck's first unit, the Slime
    static void ToSlimesDetail(string serverData = null)
    {
        // A non-null serverData is passed on to ToMyPage, which lets a test change one answer of
        // the server, as the refused level-up does.
        GameBoot.ToMyPage(serverData);
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Footer/Center/btFormation");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageFormation_Main"), 1200), TextScreen.Snapshot());
        // Slot1's thumbnail is the deck's first unit, and tapping it opens that unit's detail
        // page.
        GameBoot.Tap(Cell + "/Info/Deck/Units/Slot1/UICommonObject_CharacterThumbnail(Clone)");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Detail), 1200), TextScreen.Snapshot());
    }

    [Fact]
    public void AnotherUnitPutIntoTheMainDeckIsSentWithTheDeckThatTheUserMade()
    {
        ToParty();
        // the third deck (empty) becomes the hero's main deck, and the first of the units offered (the newest) goes into it
        GameBoot.Tap(Party + "/Decks/btDeck3");
        Assert.Equal("Third deck", Label(Party + "/Decks/labelDeckName"));
        // btHenkou opens the unit picker for the deck shown, here the third.
        GameBoot.Tap(Party + "/btHenkou");
        GameBoot.Tap(SetUnit + "/List/ScrollView/UIObjectCommon_ServantIcon(Clone)/objThumbnail");
        GameBoot.Tap(SetUnit + "/btConfirm");
        // The wait is on the deck position request only; the test expects the main-deck request to
        // have gone out by then as well, and each is asserted exactly once below.
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("chara/setDeckPosition").Length > 0, 600), TextScreen.Snapshot());

        Assert.StartsWith("item_group_code=1001&deck_code=3&change_type=0&", Assert.Single(GameBoot.Sent("chara/setMainDeck")));
        Assert.StartsWith("item_code=1001&deck_code=3&position_code_1=101&position_code_2=105&position_code_3=0&", Assert.Single(GameBoot.Sent("chara/setDeckPosition")));
    }

    [Fact]
    public void AUserWithNoUnitsStillGetsTheFormationPage()
    {
        // ServerDataWith swaps unit/getListSetting's answer for a total of 0 units.
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("unit/getListSetting", "{\"total\": 0}")));
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Footer/Center/btFormation");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageFormation_Main"), 1200), TextScreen.Snapshot());
        Assert.Equal("Hero", Label(Cell + "/Info/labelHeroName"));
        // With no units the unit list is not fetched, yet the page still shows the hero.
        Assert.Empty(GameBoot.Sent("unit/getList"));
    }

    [Fact]
    public void AnEmptyDeckNameIsRefusedAndATypedOneIsSent()
    {
        ToParty();
        GameBoot.Tap(Party + "/Decks/btChangeDeckName");
        const string Dialog = Pages + "UIPageFormation_DeckNameChange";
        // An empty name is typed on purpose: confirming must bring up the dialog below and send
        // nothing.
        GameBoot.Type(Dialog + "/inputName", "");
        GameBoot.Tap(Dialog + "/btConfirm");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_OkDialog"), 600), TextScreen.Snapshot());
        Assert.Equal("名前を入力して下さい", Label(Pages + "UIPageCommon_OkDialog/labelMessage"));
        Assert.Empty(GameBoot.Sent("chara/setDeckInfo"));

        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        GameBoot.Type(Dialog + "/inputName", "Attack");
        GameBoot.Tap(Dialog + "/btConfirm");
        // Waiting for the name dialog to be gone as well as the party page idle makes sure the
        // rename has finished before the request is checked.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Party) && TextScreen.Find(Dialog) == null, 600), TextScreen.Snapshot());
        Assert.StartsWith("item_group_code=1001&deck_code=1&deck_name=Attack&", Assert.Single(GameBoot.Sent("chara/setDeckInfo")));
        Assert.Equal("Attack deck", Label(Party + "/Decks/labelDeckName")); // the name that the server answers
    }

    [Fact]
    public void TheHerosLevelUpConfirmedSendsHeroLevelUpAndShowsTheNewMasteryLevel()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Footer/Center/btFormation");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageFormation_Main"), 1200), TextScreen.Snapshot());
        GameBoot.Tap(Cell + "/Info/Mastery/btLevelUp");
        const string Dialog = Pages + "UIPageFormation_HeroLevelUpConfirmDialog";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Dialog), 600), TextScreen.Snapshot());
        GameBoot.Tap(Dialog + "/Enable/btOk");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_MasteryLevelUp"), 600), TextScreen.Snapshot());

        Assert.StartsWith("hero_item_code=1001&", Assert.Single(GameBoot.Sent("unit/heroLevelUp")));
        // The mastery page's sprite name shows the level reached after the level-up.
        Assert.Equal("COMMONUI_ICO_MASTERY_02", TextScreen.Find(Pages + "UIPageCommon_MasteryLevelUp/sprMasteryLevel").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void ASkinChosenInAUnitsDetailIsSent()
    {
        // the deck's Slime, its skin list, and the skin that it does not wear
        ToSlimesDetail();
        GameBoot.Tap(Detail + "/Front/btShowSkinList");
        GameBoot.Tap(Detail + "/Front/SkinView/Scroll/Grid/UIObjectCommon_SkinCell(Clone)/btEquip");
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("chara/setSkin").Length > 0 && GameBoot.Idle(Detail), 600), TextScreen.Snapshot());

        // The sent chara_id and skin code name the Slime and the chosen skin, and the detail's
        // name then carries the skin's prefix.
        Assert.StartsWith("chara_id=102&skin_item_code=2101&", Assert.Single(GameBoot.Sent("chara/setSkin")));
        Assert.Equal("【Summer】Slime", Label(Detail + "/Front/_labelName"));
    }

    [Fact]
    public void AUnitsLevelUpThatTheServerRefusesLeavesItsDetailToBeClosed()
    {
        // The verbatim string's doubled quotes give the JSON {"successFlg": 0}, the server's
        // refusal of the level-up.
        ToSlimesDetail(GameBoot.ServerDataWith(("unit/levelUp", @"{""successFlg"": 0}")));
        GameBoot.Tap(Detail + "/Front/btFrontToBack");
        GameBoot.Tap(Detail + "/Back/btUseCrystal");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");
        // The wait needs both the request and the detail idle again, so the back button below is
        // tapped on a settled page.
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("unit/levelUp").Length > 0 && GameBoot.Idle(Detail), 600), TextScreen.Snapshot());
        GameBoot.Tap(Detail + "/Back/btCancelBack");
        // Closing must still work after the refusal: the detail page is gone and the formation
        // main page is idle.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Detail) == null && GameBoot.Idle(Pages + "UIPageFormation_Main"), 1200), TextScreen.Snapshot());
    }

    [Fact]
    public void ThePartysShareDialogSavesItsScreenshotAndGoesBackToTheParty()
    {
        ToParty();
        GameBoot.Tap(Party + "/btnShare");
        const string Share = Pages + "UIPageCommon_ShareDialog";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Share), 1200), TextScreen.Snapshot());
        // A preview texture is in place as soon as the dialog is idle.
        Assert.NotNull(TextScreen.Find(Share + "/texPreview").GetComponent<UITexture>().mainTexture);
        // saved as a PNG in the device's pictures folder, and said so
        GameBoot.Tap(Share + "/btSave");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_OkDialog"), 1200), TextScreen.Snapshot());
        Assert.Equal("画像を保存しました", Label(Pages + "UIPageCommon_OkDialog/labelMessage"));
        // The search covers every folder under Application.temporaryCachePath; exactly one
        // vs_screenshot_ PNG must be there, in a folder whose path ends with
        // /Pictures/Screenshots.
        Assert.EndsWith("/Pictures/Screenshots", System.IO.Path.GetDirectoryName(Assert.Single(System.IO.Directory.GetFiles(Application.temporaryCachePath, "vs_screenshot_*.png", System.IO.SearchOption.AllDirectories))));
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        // back to the party, its share button shown again
        GameBoot.Tap(Share + "/btBack");
        // Waits for the share dialog to be gone and the party page idle before the share button is
        // looked up again.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Party) && TextScreen.Find(Share) == null, 1200), TextScreen.Snapshot());
        Assert.NotNull(TextScreen.Find(Party + "/btnShare"));
    }
}
