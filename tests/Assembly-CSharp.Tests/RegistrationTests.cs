// A new user's registration from the title: the download, the opening, the name entry and the boot tips, to the tutorial's next step.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, never in parallel, so these tests do
/// not interleave with the other "Engine" tests.
/// </summary>
[Collection("Engine")]
public class RegistrationTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenRegist/Pages/";

    [Fact]
    public void ANewUserRegistersTheNameTypedAndGoesOnToTheTutorial()
    {
        GameBoot.ToTitle();
        GameBoot.Tap(GameBoot.TitlePage + "/Buttons/btNext");
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        GameBoot.Tap(Pages + "UIPageTitle_Regist/tgAgreement");

        // a name with an NG word of the server's list is refused with the code's own message; registration goes on
        GameBoot.Type(Pages + "UIPageTitle_Regist/inputName", "badword");
        GameBoot.Tap(Pages + "UIPageTitle_Regist/btConfirm");
        Assert.Contains("入力されたユーザー名は使用できません", TextScreen.Snapshot());
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");

        GameBoot.Type(Pages + "UIPageTitle_Regist/inputName", "Hero");
        GameBoot.Tap(Pages + "UIPageTitle_Regist/btConfirm");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btNo");
        GameBoot.Tap(Pages + "UIPageCommon_BootTips/NextButton");
        // Waiting for the tutorial's request lets the whole flow, registration included, finish
        // before the checks below.
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("tutorial/manageProgress").Length > 0, 1200), TextScreen.Snapshot());

        // Only one registerUser was sent: the refused NG word did not reach it, and it carries the
        // second name typed.
        Assert.Contains("user_name=Hero", Assert.Single(GameBoot.Sent("user/registerUser")));
        Assert.Equal("1", AccountManager.UserID);
        // Requests is counted under its lock, so a request added meanwhile cannot change the list
        // during the count.
        lock (Server.Requests) Assert.Equal(4, Server.Requests.Count(r => r.StartsWith("bundle/res/1/Android/res/")));
        Assert.Equal(1, PlayerPrefs.GetInt("DOWNLOAD_COMPLETED"));
    }
}
