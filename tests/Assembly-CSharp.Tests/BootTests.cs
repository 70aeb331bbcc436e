// The start: boot through the real AppManager and the server stand-in reaches the title page; its start button goes on to registration, whose download dialog closes on OK.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BootTests
{
    [Fact]
    public void BootReachesTheTitleWhoseStartButtonGoesOnToRegistration()
    {
        GameBoot.ToTitle();
        // The version text shows once the title page is set up.
        Assert.True(Engine.RunUntil(() => TextScreen.Snapshot().Contains("ver "), 600), "the title never showed the version");
        var pages = GameObject.Find("WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages").GetComponent<AppUIContentManager>();
        // The start button is only tapped once the title's page manager has settled.
        Assert.True(Engine.RunUntil(() => pages.IsStateIdle, 600));
        var start = TextScreen.Find(GameBoot.TitlePage + "/Buttons/btNext");
        Assert.True(start.GetComponent<UIButton>().isEnabled);

        Assert.True(UICamera.Tap(start));
        Assert.True(Engine.RunUntil(() => GameObject.Find("WeldaNexUIRoot_UI/GUIRootMain/UIScreenRegist") != null, 1200), TextScreen.Snapshot());

        // registration first asks to confirm the download: its OK button belongs to the dialog, which closes
        const string ok = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenRegist/Pages/UIPageCommon_OkDialog/btOk";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(ok) != null, 1200), TextScreen.Snapshot());
        var dialog = TextScreen.Find(ok).transform.parent.gameObject;
        // The dialog is given 30 frames after it appears before OK is tapped.
        Engine.RunFrames(30);
        Assert.True(UICamera.Tap(TextScreen.Find(ok)));
        // dialog is a Unity object, so == null turns true once it is destroyed.
        Assert.True(Engine.RunUntil(() => dialog == null, 600), "the download dialog stayed open");
    }
}
