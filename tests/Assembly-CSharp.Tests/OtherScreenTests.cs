// The other screen, from my page's GNavi: the options' name change.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class OtherScreenTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenOther/Pages";
    const string Menu = Pages + "/UIPageOther_Main";
    const string NameChange = Pages + "/UIPageOther_NameChange";

    // my page, the GNavi's menu, its options button, the options' name change
    static void ToNameChange()
    {
        GameBoot.ToMyPage();
        Assert.True(UICamera.Tap(TextScreen.Find("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header/btUpperMenu")));
        GameBoot.TapTo("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header/Menu/btMenuOption", Menu);
        GameBoot.TapTo(Menu + "/btNameChange", NameChange);
    }

    static void Type(string text)
    {
        var input = TextScreen.Find(NameChange + "/inputName").GetComponent<UIInput>();
        input.value = text;
        input.Submit();
        Engine.RunFrames(2);
    }

    [Fact]
    public void ANewNameIsSentToTheServer()
    {
        ToNameChange();
        Type("Hero Two");
        GameBoot.TapTo(NameChange + "/btConfirm", Pages + "/UIPageCommon_YesNoDialog");
        GameBoot.TapTo(Pages + "/UIPageCommon_YesNoDialog/btYes", Menu);
        Assert.Equal(new[] { "user_name=Hero Two" }, GameBoot.Sent("user/changeUserInfo").Select(form => form.Split('&').First(f => f.StartsWith("user_name="))));
        Assert.Equal("New Name", AccountManager.UserName); // the name the server answers
    }

    [Fact]
    public void AnEmptyNameCannotBeConfirmedAndOneOfSpacesIsRefused()
    {
        ToNameChange();
        Type("");
        Assert.False(TextScreen.Find(NameChange + "/btConfirm").GetComponent<UIButton>().isEnabled);
        Type("   ");
        GameBoot.TapTo(NameChange + "/btConfirm", Pages + "/UIPageCommon_OkDialog");
        Assert.Equal("名前はスペース以外の文字を入力して下さい", TextScreen.Find(Pages + "/UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
        Assert.Empty(GameBoot.Sent("user/changeUserInfo"));
    }
}
