// The other screen, from my page's GNavi: the options' name change.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class OtherScreenTests
{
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
        Assert.Equal(new[] { "user_name=Hero Two" }, GameBoot.Sent("user/changeUserInfo").Select(form => form.Split('&').First(f => f.StartsWith("user_name="))));
        Assert.Equal("New Name", AccountManager.UserName); // the name the server answers
    }

    [Fact]
    public void AnEmptyNameCannotBeConfirmedAndOneOfSpacesIsRefused()
    {
        ToNameChange();
        GameBoot.Type(NameChange + "/inputName", "");
        Assert.False(TextScreen.Find(NameChange + "/btConfirm").GetComponent<UIButton>().isEnabled);
        GameBoot.Type(NameChange + "/inputName", "   ");
        GameBoot.Tap(NameChange + "/btConfirm");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "/UIPageCommon_OkDialog"), 3000), TextScreen.Snapshot());
        Assert.Equal("名前はスペース以外の文字を入力して下さい", TextScreen.Find(Pages + "/UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
        Assert.Empty(GameBoot.Sent("user/changeUserInfo"));
    }
}
