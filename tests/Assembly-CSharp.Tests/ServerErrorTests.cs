// Server errors from the boot: a header in maintenance sends the game to the maintenance screen, whose button quits; an error code opens the
// retry dialog (AppWWWManager's dialogs, the boot scene's GUIRootDialog), whose OK calls the API again.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServerErrorTests
{
    [Fact]
    public void InMaintenanceTheBootEndsOnTheMaintenanceScreenWithTheReason()
    {
        // isMaintenance is sent as the string "1"; the title and message below are taken from the
        // same header.
        GameBoot.ToTitle(null, "{\"authFlg\":0,\"isMaintenance\":\"1\",\"errorTitle\":\"メンテナンス中\",\"errorMessage\":\"15時までメンテナンスです\"}");
        Assert.True(Engine.RunUntil(() => TextScreen.Find("UIScreenMaintenance/Message") != null, 600), TextScreen.Snapshot());
        Engine.RunFrames(2);
        Assert.Equal("メンテナンス中", TextScreen.Find("UIScreenMaintenance/Title").GetComponent<UILabel>().text);
        Assert.Equal("15時までメンテナンスです", TextScreen.Find("UIScreenMaintenance/Message").GetComponent<UILabel>().text);
        // The boot stops on the maintenance screen: the game's UI root is never made.
        Assert.Null(GameObject.Find("WeldaNexUIRoot_UI"));
        GameBoot.Tap("UIScreenMaintenance/btOk");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void AnErrorCodeOpensTheRetryDialogWhoseOkCallsTheApiAgain()
    {
        const string dialog = "WeldaNexUIRoot_UI/GUIRootDialog/UIMaskDialog_YesNoDialog";
        GameBoot.ToTitle(null, "{\"authFlg\":1,\"errorCode\":3006}");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(dialog + "/btOk") != null, 600), TextScreen.Snapshot());
        Engine.RunFrames(30);
        Assert.Equal("通信エラーが発生しました。リトライしますか？", TextScreen.Find(dialog + "/labelMessage").GetComponent<UILabel>().text);
        // One initialize so far: the dialog waits for the user before calling again.
        Assert.Single(GameBoot.Sent("system/initialize"));

        // The header without an error code lets the call made again succeed.
        GameBoot.ServerHeader(null);
        // Tapped through UICamera so that the test fails if the tap hit nothing.
        Assert.True(UICamera.Tap(TextScreen.Find(dialog + "/btOk")));
        // The title's "ver " text shows that the boot went on after the retry.
        Assert.True(Engine.RunUntil(() => TextScreen.Snapshot().Contains("ver "), 600), TextScreen.Snapshot());
        Assert.Equal(2, GameBoot.Sent("system/initialize").Length);
        Assert.Null(TextScreen.Find(dialog));
    }
}
