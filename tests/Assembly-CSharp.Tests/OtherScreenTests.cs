// The other screen, from my page's GNavi: the options' name change; the library's units in detail and full image.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run in parallel, so this class shares the single engine with
/// every other "Engine" test one after another.
/// </summary>
[Collection("Engine")]
public class OtherScreenTests
{
    /// <summary>
    /// The GNavi header sits on my page's own page, while the other three paths below sit under the
    /// other screen's Pages, so the menu's pages open on a different screen.
    /// </summary>
    const string GNavi = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header";
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenOther/Pages";
    const string Menu = Pages + "/UIPageOther_Main";
    const string NameChange = Pages + "/UIPageOther_NameChange";

    // my page, the GNavi's menu, its options button (the other screen's menu), the name change
    static void ToNameChange()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GNavi + "/btUpperMenu");
        GameBoot.Tap(GNavi + "/Menu/btMenuOption");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Menu), 3000), TextScreen.Snapshot());
        GameBoot.Tap(Menu + "/btNameChange");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(NameChange), 3000), TextScreen.Snapshot());
    }

    [Fact]
    public void ANewNameIsSentToTheServer()
    {
        ToNameChange();
        GameBoot.Type(NameChange + "/inputName", "Hero Two");
        GameBoot.Tap(NameChange + "/btConfirm");
        GameBoot.Tap(Pages + "/UIPageCommon_YesNoDialog/btYes");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Menu), 3000), TextScreen.Snapshot());
        // Each recorded form of user/changeUserInfo is split on '&' and reduced to its user_name
        // field, so comparing with a one-element array also proves that exactly one request went
        // out.
        Assert.Equal(new[] { "user_name=Hero Two" }, GameBoot.Sent("user/changeUserInfo").Select(form => form.Split('&').First(f => f.StartsWith("user_name="))));
        Assert.Equal("New Name", AccountManager.UserName); // the name the server answers
    }

    [Fact]
    public void AnEmptyNameCannotBeConfirmedAndOneOfSpacesIsRefused()
    {
        ToNameChange();
        GameBoot.Type(NameChange + "/inputName", "");
        // An empty name disables the confirm button, so the test reads its state instead of
        // tapping it.
        Assert.False(TextScreen.Find(NameChange + "/btConfirm").GetComponent<UIButton>().isEnabled);
        // A name of spaces enables the button and is refused only after the tap, with an OK dialog
        // instead of the yes/no one.
        GameBoot.Type(NameChange + "/inputName", "   ");
        GameBoot.Tap(NameChange + "/btConfirm");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "/UIPageCommon_OkDialog"), 3000), TextScreen.Snapshot());
        Assert.Equal("名前はスペース以外の文字を入力して下さい", TextScreen.Find(Pages + "/UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
        // Neither the empty nor the spaced name reaches the server.
        Assert.Empty(GameBoot.Sent("user/changeUserInfo"));
    }

    [Fact]
    public void ALibraryUnitTappedShowsItsDetailAndFullImage()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GNavi + "/btUpperMenu");
        GameBoot.Tap(GNavi + "/Menu/btMenuBook");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "/UIPageOther_Library"), 3000), TextScreen.Snapshot());
        GameBoot.Tap(Pages + "/UIPageOther_Library/ListNormal/ScrollView/UIObjectLibraryCell(Clone)/Thumbnail/UICommonObject_CharacterThumbnail(Clone)");
        const string Detail = Pages + "/UIPageCommon_ServantDetail";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Detail), 3000), TextScreen.Snapshot());
        Assert.Equal("Slime", TextScreen.Find(Detail + "/Front/_labelName").GetComponent<UILabel>().text);

        GameBoot.Tap(Detail + "/btFullImage");
        const string FullImage = Pages + "/UIPageOther_LibraryFullImage";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(FullImage), 3000), TextScreen.Snapshot());
        // Opening the full image sends one unit/getShareInfo, whose form starts with the tapped
        // unit's item code.
        Assert.StartsWith("item_code=2001&", Assert.Single(GameBoot.Sent("unit/getShareInfo")));
        Assert.NotNull(TextScreen.Find(FullImage + "/texMain").GetComponent<UITexture>().mainTexture);
        // closed back to the unit's detail
        GameBoot.Tap(FullImage + "/btClose");
        // Both conditions are needed, because the detail can be idle while the full image page
        // still exists above it.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Detail) && TextScreen.Find(FullImage) == null, 3000), TextScreen.Snapshot());
    }
}
