// Rivals: from my page's strategist note, the rival page (follow/search); its search refuses an empty user ID with the
// code's own message, finds a user by ID and follows it (follow/UpdateStatus); a rival's btBBS opens that user's board.
using UnityEngine;
using Xunit;

/// <summary>
/// The "Engine" collection keeps these tests from running in parallel with the other test classes
/// of that collection, which drive the same game scene.
/// </summary>
[Collection("Engine")]
public class RivalTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenRival/Pages/";
    const string Top = Pages + "UIPageRival_Top";

    /// <summary>
    /// Reads the text of the UILabel on the object at a scene path; each test waits for that object
    /// with RunUntil before reading it.
    /// </summary>
    static string Label(string path) { return TextScreen.Find(path).GetComponent<UILabel>().text; }

    [Fact]
    public void AnEmptySearchIsRefusedAndAUserFoundByIDIsFollowed()
    {
        // My page, its mission view, then the strategist note's deck-note button, which opens the
        // rival page.
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/ButtonMissionView");
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIPageCommon_StrategistNote/btDeckNote");
        // the rival tab: follow/search's users, highest rating first
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Top) && TextScreen.Find(Top + "/ListView/List/ScrollView/UIObjectRivalCell(Clone)") != null, 3000), TextScreen.Snapshot());
        Assert.Equal("Rival", Label(Top + "/ListView/List/ScrollView/UIObjectRivalCell(Clone)/labelName"));
        // The rival tab's first list is loaded by exactly one follow/search, sent with status=3.
        Assert.StartsWith("status=3&", Assert.Single(GameBoot.Sent("follow/search")));

        GameBoot.Tap(Top + "/Tabs/Tab4");
        GameBoot.Tap(Top + "/SearchView/btSearch");
        Assert.Equal("ユーザIDが入力されていないか、\n自分自身のユーザIDが指定されています。", Label(Pages + "UIPageCommon_OkDialog/labelMessage"));
        // The empty search is refused before any request: follow/search still holds only the rival
        // tab's call.
        Assert.Single(GameBoot.Sent("follow/search"));
        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");

        GameBoot.Type(Top + "/SearchView/Input", "3");
        GameBoot.Tap(Top + "/SearchView/btSearch");
        // The typed ID goes out as search_uid in the second follow/search, at index 1 after the
        // tab's first call.
        Assert.StartsWith("search_uid=3&", GameBoot.Sent("follow/search")[1]);
        Assert.Equal("Mentor", Label(Top + "/ListView/List/ScrollView/UIObjectRivalCell(Clone)/labelName"));

        GameBoot.Tap(Top + "/ListView/List/ScrollView/UIObjectRivalCell(Clone)/btFollow");
        // Following the found user sends status=1 with that user's ID, 3, as target_user_id.
        Assert.StartsWith("status=1&target_user_id=3&", Assert.Single(GameBoot.Sent("follow/UpdateStatus")));
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Pages + "UIPageCommon_OkDialog/btOk") != null, 600), TextScreen.Snapshot());
        Assert.Equal("フォローしました", Label(Pages + "UIPageCommon_OkDialog/labelMessage"));
    }
    [Fact]
    public void ARivalsBoardOpensWithItsMessages()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/ButtonMissionView");
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIPageCommon_StrategistNote/btDeckNote");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Top) && TextScreen.Find(Top + "/ListView/List/ScrollView/UIObjectRivalCell(Clone)") != null, 3000), TextScreen.Snapshot());
        GameBoot.Tap(Top + "/ListView/List/ScrollView/UIObjectRivalCell(Clone)/btBBS");

        // the user's board (Rival, user 2): its name, the request for its messages and the messages shown
        const string Board = Pages + "UIPageMessageDialog_MessageView_BBS";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Board + "/ScrollRoot/ScrollView/UIObject_MessageCell(Clone)") != null, 600), TextScreen.Snapshot());
        Assert.Equal("Rivalの通信板", Label(Board + "/labelTargetName"));
        // The board is asked for with bbs_type=0 and the rival's user ID as target_cd.
        Assert.Contains("bbs_type=0&target_cd=2&", Assert.Single(GameBoot.Sent("bbs/getMessageList")));
        // All three messages of the answer become cells on the board.
        Assert.Equal(3, GameObject.Find(Board).GetComponentsInChildren<UIObject_MessageCell>().Length);
    }

    [Fact]
    public void ATabWhoseUserListIsNullShowsNoUsers()
    {
        // The server's follow/search answer is swapped for one whose userList is null.
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("follow/search", "{\"userList\": null}")));
        GameBoot.Tap(GameBoot.MyPage + "/ButtonMissionView");
        GameBoot.Tap("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIPageCommon_StrategistNote/btDeckNote");
        // The wait also needs the count label to hold text, since finding the label alone does not
        // mean the count has been written.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Top) && TextScreen.Find(Top + "/labelRivalCount") != null && !string.IsNullOrEmpty(Label(Top + "/labelRivalCount")), 3000), TextScreen.Snapshot());
        // A null list is shown as zero rivals.
        Assert.Equal("ライバル数 0/30", Label(Top + "/labelRivalCount"));
    }
}
