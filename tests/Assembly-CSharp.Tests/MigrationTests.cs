// Account migration from the title: a user ID and code typed in take over that account; Twitter has no account here;
// a new code from my page's options.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MigrationTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenTitle/Pages";
    const string Send = Pages + "/UIPageCommon_SendMigrationCode";
    const string Dialog = Pages + "/UIPageCommon_OkDialog";

    /// <summary>
    /// Waits up to 1200 frames for the OK dialog's label, runs ten more frames, then returns the
    /// label's text.
    /// </summary>
    static string DialogMessage()
    {
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Dialog + "/labelMessage") != null, 1200), TextScreen.Snapshot());
        Engine.RunFrames(10);
        return TextScreen.Find(Dialog + "/labelMessage").GetComponent<UILabel>().text;
    }

    [Fact]
    public void TakingOverFromTheTitleSendsTheUserIdAndCodeAndSavesTheAccount()
    {
        GameBoot.ToTitle();
        // btMigration opens the page that takes a user ID and a migration code.
        GameBoot.Tap(GameBoot.TitlePage + "/Buttons/btMigration");

        // nothing typed: the page's own check refuses it, nothing is sent
        GameBoot.Tap(Send + "/bt_next");
        Assert.Equal("UserIDが入力されていません", DialogMessage());
        GameBoot.Tap(Dialog + "/btOk");
        // No request was sent, so the empty user ID was refused before anything reached the
        // server.
        Assert.Empty(GameBoot.Sent("takeover/registerCode"));

        GameBoot.Type(Send + "/inputUserID", "1");
        GameBoot.Type(Send + "/inputCode", "ABCD1234");
        // The same button, now with both inputs filled, sends the takeover.
        GameBoot.Tap(Send + "/bt_next");
        Assert.Equal("引き継ぎが完了しました。", DialogMessage());
        // Single() also fails if the earlier refused tap had sent a request, so
        // takeover/registerCode was called exactly once.
        var sent = GameBoot.Sent("takeover/registerCode").Single();
        Assert.Contains("takeOverCode=ABCD1234", sent);
        Assert.Contains("user_id=1", sent);
        // After the takeover the account holds user ID "1" and password "local", the same values
        // that GameBoot.ToTitleAsUser saves for a registered user.
        Assert.Equal("1", AccountManager.UserID);
        Assert.Equal("local", AccountManager.Password);
        Assert.True(WeldaNex.SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd); // the account's progress (its CTX)

        // back on the title as that user
        GameBoot.Tap(Dialog + "/btOk");
        // The snapshot quotes each label's text, so the quoted "User ID 1" shows the title redrawn
        // for the account just taken over.
        Assert.True(Engine.RunUntil(() => TextScreen.Snapshot().Contains("\"User ID 1\""), 600), TextScreen.Snapshot());
    }

    [Fact]
    public void TwitterSignInFromTheTitleMenuIsRefusedWithTheGamesMessage()
    {
        GameBoot.ToTitle();
        GameBoot.Tap(GameBoot.TitlePage + "/Buttons/btMenu");
        GameBoot.Tap(GameBoot.TitlePage + "/Menu/btTwitterLogin");
        // Signing in with Twitter fails here, and the game shows its own failure message.
        Assert.Equal("Twitterの認証に失敗しました。", DialogMessage());
        GameBoot.Tap(Dialog + "/btOk");
        // After OK, the sign-in dialog must be gone, and no takeover/TwitterLogin request may have
        // been sent.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Pages + "/UIPageCommon_TwitterLoginOAuthDialog") == null, 600), TextScreen.Snapshot());
        Assert.Empty(GameBoot.Sent("takeover/TwitterLogin"));
    }

    [Fact]
    public void TheOptionsGiveANewMigrationCodeFromTheServer()
    {
        const string GNavi = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header";
        const string Other = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenOther/Pages";
        GameBoot.ToMyPage();
        // The header's upper menu opens a menu whose option button leads to the Other screen's
        // main page.
        GameBoot.Tap(GNavi + "/btUpperMenu");
        GameBoot.Tap(GNavi + "/Menu/btMenuOption");
        GameBoot.Tap(Other + "/UIPageOther_Main/btMigration");
        // OK on the request dialog asks the server for a new code; the confirm page opens once the
        // answer arrives.
        GameBoot.Tap(Other + "/UIPageCommon_RequestNewMigrationCode/btOk");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Other + "/UIPageCommon_ConfirmMigrationCode"), 3000), TextScreen.Snapshot());
        Assert.Single(GameBoot.Sent("takeover/getCode"));
        // The confirm page shows the code from the takeover/getCode answer, and the user ID that
        // GameBoot saved, "1".
        Assert.Equal("K7Q2M9XA", TextScreen.Find(Other + "/UIPageCommon_ConfirmMigrationCode/labelTakeOver").GetComponent<UILabel>().text);
        Assert.Equal(GameBoot.UserID, TextScreen.Find(Other + "/UIPageCommon_ConfirmMigrationCode/labelUserID").GetComponent<UILabel>().text);
    }
}
