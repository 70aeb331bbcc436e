// Free battle: from my page's IntrasquadGameCell, the top's near-user battle through the character select to the users
// near the place that the location service gives (pvp/setLocation, getLocationPoolUserList); challenging one
// (setLocationPoolStatus) that the server answers as matched goes into the battle's election. The password setting
// refuses characters outside the server's PASSWORD_REGEX with the code's own message.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class FreeBattleTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenFreeBattle/Pages/";
    const string Top = Pages + "UIPageFreeBattle_Top";

    [Fact]
    public void TheNearUsersAreListedAndOneChallengedAndMatchedGoesIntoTheElection()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/IntrasquadGameCell");
        GameBoot.Tap(Top + "/Buttons/NearOrRivalMatchingButton");
        GameBoot.Tap(Pages + "UIPageCharacterSelect/btOk");
        const string list = Pages + "UIPageFreeBattle_NearUserList/List/ScrollView";
        // This allows up to 3000 frames for the location step and the list to fill.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(list + "/UIObject_FreeBattlePlayerCell(Clone)/ChallengeButton") != null, 3000), TextScreen.Snapshot());
        Assert.StartsWith("lat=35.681&lon=139.767&deck_div=1&", Assert.Single(GameBoot.Sent("pvp/setLocation"))); // the stand-in's place

        var cells = GameObject.Find(list).GetComponentsInChildren<UIObject_FreeBattlePlayerCell>();
        // GetComponentsInChildren returns cells in hierarchy order, so this also pins the list's
        // order.
        Assert.Equal(new[] { "Rival", "Mentor" }, cells.Select(c => c.transform.Find("labelName").GetComponent<UILabel>().text));
        // The rating is shown with one decimal place.
        Assert.Equal("1498.0", cells[1].transform.Find("labelRating").GetComponent<UILabel>().text);

        // UICamera.Tap has no wait of its own, so the settling frames that GameBoot.Tap would run
        // are run here by hand.
        Engine.RunFrames(30);
        Assert.True(UICamera.Tap(cells[1].transform.Find("ChallengeButton").gameObject));
        Assert.True(Engine.RunUntil(() => GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageElection"), 3000), TextScreen.Snapshot());
        // The first request is indexed rather than Single, so later status requests may follow.
        Assert.StartsWith("status=2&target_user_id=3&arena_code=1&map_code=1&", GameBoot.Sent("pvp/setLocationPoolStatus")[0]);
        var battle = Competition_Data.GetData("BATTLEINFO"); // the matched battle, the challenger its owner
        // The tuple checks the battle ID and ownership together.
        Assert.Equal((1, true), (battle.BTID, battle.IsOwner));
    }

    [Fact]
    public void APasswordWithCharactersOutsideTheRuleIsRefused()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/IntrasquadGameCell");
        GameBoot.Tap(Top + "/Buttons/PasswordMatchingButton");
        // "#" is outside the allowed characters.
        GameBoot.Type(Pages + "UIPageFreeBattle_PasswordSetting/PasswordInput", "abc#1");
        GameBoot.Tap(Pages + "UIPageFreeBattle_PasswordSetting/DecisionButton");
        Assert.StartsWith("パスワードに使用できるのは以下の文字のみです", TextScreen.Find(Pages + "UIPageCommon_OkDialog/labelMessage").GetComponent<UILabel>().text);
        // A refused password ends nothing on the server.
        Assert.Empty(GameBoot.Sent("pvp/endGame"));

        GameBoot.Tap(Pages + "UIPageCommon_OkDialog/btOk");
        GameBoot.Type(Pages + "UIPageFreeBattle_PasswordSetting/PasswordInput", "abc1");
        GameBoot.Tap(Pages + "UIPageFreeBattle_PasswordSetting/DecisionButton");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageCharacterSelect"), 3000), TextScreen.Snapshot());
        // Once accepted, exactly one endGame goes out before the character select.
        Assert.Single(GameBoot.Sent("pvp/endGame"));
    }
}
