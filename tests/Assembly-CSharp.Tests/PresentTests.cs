// Presents: my page's mini character opens the presents of user/mainPage; receiving them tells the server.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the engine collection, so these tests run one at a time like the other engine tests.
/// </summary>
[Collection("Engine")]
public class PresentTests
{
    /// <summary>
    /// The trailing slash lets page names be appended without one.
    /// </summary>
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";
    const string Present = Pages + "UIPageMypage_Present";

    // the names on the item cells that the present page shows
    static string[] Shown(string page)
    {
        return GameObject.Find(page).GetComponentsInChildren<UIObject_MypagePresentCell>()
            .Select(cell => cell.transform.Find("labelName").GetComponent<UILabel>().text).ToArray();
    }

    static void OpenPresents()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/btDeshi");
        // The mini character's tap must bring up the present page with its first three presents.
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Present), 600), TextScreen.Snapshot());
        Assert.Equal(new[] { "Gem", "Potion", "Rival" }, Shown(Present));
    }

    [Fact]
    public void ReceivingThePresentShownSendsItsIdsAndTheListShowsTheNextOne()
    {
        OpenPresents();
        GameBoot.Tap(Present + "/Dialog/btnSuppliedReceive");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Present), 600));

        // The three shown presents go out as one request, with their ids numbered from one and
        // request_count matching their number.
        Assert.StartsWith("reg_id1=101&reg_id2=102&reg_id3=103&request_count=3&", Assert.Single(GameBoot.Sent("present/receivePresent")));
        Assert.Equal(new[] { "Gem", "Surprise" }, Shown(Present));
    }

    [Fact]
    public void ReceivingTheLastPresentClosesThePageAndMyPageOffersTomorrowsPresents()
    {
        OpenPresents();
        GameBoot.Tap(Present + "/Dialog/btnSuppliedReceive");
        // The second receive takes the last presents, which closes the page.
        GameBoot.Tap(Present + "/Dialog/btnReceive");
        Assert.True(Engine.RunUntil(() => GameObject.Find(Present) == null, 600), "the present page stayed open");
        // One request is sent for each receive tap.
        Assert.Equal(2, GameBoot.Sent("present/receivePresent").Length);

        GameBoot.Tap(GameBoot.MyPage + "/btNextPresent");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageMyPage_TomorrowPresent"), 600), TextScreen.Snapshot());
        // the next presents, then the supplies of the user's current grade
        Assert.Equal(new[] { "Gem", "Potion", "Hero", "Gem", "Gold", "Gem" }, Shown(Pages + "UIPageMyPage_TomorrowPresent"));
    }
}
