// The start: boot through the real AppManager and the server stand-in reaches the title page; its start button goes on to registration.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BootTests
{
    [Fact]
    public void BootReachesTheTitleWhoseStartButtonGoesOnToRegistration()
    {
        GameBoot.ToTitle();
        Assert.True(Engine.RunUntil(() => TextScreen.Snapshot().Contains("ver "), 600), "the title never showed the version");
        var pages = GameObject.Find("UI Root/GUIRootMain/UIScreenTitle/Pages").GetComponent<AppUIContentManager>();
        Assert.True(Engine.RunUntil(() => pages.IsStateIdle, 600));
        var start = TextScreen.Find(GameBoot.TitlePage + "/Buttons/btNext");
        Assert.True(start.GetComponent<UIButton>().isEnabled);

        Assert.True(UICamera.Tap(start));
        Assert.True(Engine.RunUntil(() => GameObject.Find("UI Root/GUIRootMain/UIScreenRegist") != null, 1200), TextScreen.Snapshot());
    }
}
