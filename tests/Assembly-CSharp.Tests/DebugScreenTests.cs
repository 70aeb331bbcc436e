// The debug screen, opened as UIObjectTalk's end command RES_ID_UISCREENDEBUG changes to it (no talk scenario leads there
// yet): its title page opens the guardian test page and back, and its maintenance test shows the maintenance screen.
using UnityEngine;
using WeldaNex;
using Xunit;

[Collection("Engine")]
public class DebugScreenTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenDebug/Pages/";

    static void Tap(string path)
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(path) != null, 1200), TextScreen.Snapshot());
        Engine.RunFrames(30);
        Assert.True(UICamera.Tap(TextScreen.Find(path)), path);
    }

    [Fact]
    public void TheDebugTitleOpensTheGuardianTestAndBackAndItsMaintenanceTestShowsTheMaintenanceScreen()
    {
        GameBoot.ToTitle();
        Assert.True(Engine.RunUntil(() => TextScreen.Snapshot().Contains("ver "), 600));
        SAUISystemManager.setScreenChange("RES_ID_UISCREENDEBUG");

        Tap(Pages + "UIPageDebug_Title/btGuardianTest");
        Tap(Pages + "UIPageDebug_GuardianTest/btBack");
        Tap(Pages + "UIPageDebug_Title/btMaintenanceTest");

        Assert.True(Engine.RunUntil(() => TextScreen.Find("UIScreenMaintenance/Title") != null, 600), TextScreen.Snapshot());
        Engine.RunFrames(2);
        Assert.Equal("<テスト>タイトル", TextScreen.Find("UIScreenMaintenance/Title").GetComponent<UILabel>().text);
        Assert.Equal("ブラウザへ移動", TextScreen.Find("UIScreenMaintenance/btOk/Label").GetComponent<UILabel>().text);
    }
}
