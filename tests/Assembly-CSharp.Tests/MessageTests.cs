// Messages (BBS), from my page's ButtonBBS: the world board's messages, and one written to a target chosen from the
// address list.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the "Engine" collection run one at a time, since GameBoot's collection definition turns
/// off parallel runs and every boot resets the same static engine, server and data folder.
/// </summary>
[Collection("Engine")]
public class MessageTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";
    const string View = Pages + "UIPageMessageDialog_MessageView_MyPage";
    const string Write = Pages + "UIPageMessageDialog_Write";

    // my page's ButtonBBS (the world board), then its write button
    static void ToWrite(string serverData = null)
    {
        // A null serverData boots against the server's default data; a folder made by
        // GameBoot.ServerDataWith changes its answers first.
        GameBoot.ToMyPage(serverData);
        GameBoot.Tap(GameBoot.MyPage + "/ButtonBBS");
        // The cells are clones of a template, so the wait looks for a "(Clone)" child; 600 is the
        // number of frames Engine.RunUntil gets before the assertion fails and prints a snapshot
        // of the screen.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(View + "/ScrollRoot/ScrollView/UIObject_MessageCell(Clone)") != null, 600), TextScreen.Snapshot());
        // GetComponentsInChildren returns the cells in hierarchy order, so this checks both which
        // owners the world board lists and their order.
        Assert.Equal(new[] { "Rival", "Player", "Mentor" }, GameObject.Find(View).GetComponentsInChildren<UIObject_MessageCell>().Select(c => c.MessageInfo.OwnerName));
        GameBoot.Tap(View + "/WriteButton");
        // Waiting until the page is idle, and not only present, keeps the next taps from landing
        // while it is still opening.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Write), 600), TextScreen.Snapshot());
    }

    [Fact]
    public void AMessageIsSentToTheTargetChosenFromTheAddressList()
    {
        ToWrite();
        GameBoot.Tap(Write + "/OpenSelectDialogButton");
        GameBoot.Tap(Pages + "UIPageMessageDialog_SelectTarget/SelectFollowButton");
        // The first target cell of the follow list is chosen; its choice shows up as the write
        // page's target label.
        GameBoot.Tap(Pages + "UIPageMessageDialog_SelectTarget/ScrollRoot/ScrollView/UIObject_MessageTargetCell(Clone)/CellButton");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Write), 600), TextScreen.Snapshot());
        Assert.Equal("Rivalの通信板", TextScreen.Find(Write + "/labelTarget").GetComponent<UILabel>().text);

        // an empty text cannot be posted
        GameBoot.Type(Write + "/inputMessage", "");
        // The button's state is read directly, because GameBoot.Tap would wait for an enabled
        // button and then fail.
        Assert.False(TextScreen.Find(Write + "/PostButton").GetComponent<UIButton>().isEnabled);

        GameBoot.Type(Write + "/inputMessage", "Good game!");
        GameBoot.Tap(Write + "/PostButton");
        // Assert.Single shows exactly one post; the form carries board type 0, target code 2001
        // from the chosen cell and the typed body.
        Assert.Contains("bbs_type=0&target_cd=2001&body=Good game!", Assert.Single(GameBoot.Sent("bbs/sendMessage")));
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_OkDialog"), 600), TextScreen.Snapshot());
        Assert.Equal("コメント投稿完了しました", TextScreen.Find(Pages + "UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
    }

    [Fact]
    public void APostThatTheServerRefusesKeepsTheWritePage()
    {
        // Only the SuccessFlg field of the bbs/sendMessage answer is replaced, with 0; its other
        // fields keep the default data.
        ToWrite(GameBoot.ServerDataWith(("bbs/sendMessage", "{\"SuccessFlg\": 0}")));
        GameBoot.Type(Write + "/inputMessage", "Good game!");
        GameBoot.Tap(Write + "/PostButton");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_OkDialog"), 600), TextScreen.Snapshot());
        Assert.Equal("投稿失敗", TextScreen.Find(Pages + "UIPageCommon_OkDialog/labelTitle").GetComponent<UILabel>().text);
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        // The 300 frames let any page change that the OK could start play out, so the idle check
        // below tells a write page that stayed apart from one not yet closed.
        Engine.RunFrames(300);
        Assert.True(GameBoot.Idle(Write), TextScreen.Snapshot());
    }

    [Fact]
    public void AMessageWithAnNGWordIsRefused()
    {
        ToWrite();
        GameBoot.Type(Write + "/inputMessage", "you badword");
        GameBoot.Tap(Write + "/PostButton");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCommon_OkDialog"), 600), TextScreen.Snapshot());
        Assert.Equal("不適切な言葉が使用されています", TextScreen.Find(Pages + "UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
        // No request reached the server, so the word check ran in the game before posting.
        Assert.Empty(GameBoot.Sent("bbs/sendMessage"));
    }
}
