// The debug screen: my page's debug banner (common/getGlobalInfo's CHANGE_SCREEN RES_ID_UISCREENDEBUG) opens its title,
// whose guardian test plays the chosen guardian's cut-in and whose tournament result test shows the tournament's rating;
// another banner (CHANGE_PAGE RES_ID_UIPAGEDEBUG_WATCHINGINPUTID) opens the watching of a battle by its ID.
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time, so these never run alongside the other
/// tests of the "Engine" collection.
/// </summary>
[Collection("Engine")]
public class DebugScreenTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenDebug/Pages/";

    [Fact]
    public void MyPagesDebugBannerOpensTheDebugTitleWhoseGuardianTestPlaysTheChosenGuardiansCutin()
    {
        GameBoot.ToMyPage();
        // The banner cell whose name ends with 3 opens the debug screen; the one ending with 5
        // opens the watching page.
        GameBoot.Tap(GameBoot.MyPage + "/Banners/Grid/UIObject_MypageBannerCell(Clone)3");
        GameBoot.Tap(Pages + "UIPageDebug_Title/btGuardianTest");

        // Typing the archer's name into the popup chooses the guardian whose cut-in is checked
        // below.
        GameBoot.Type(Pages + "UIPageDebug_GuardianTest/popGuardian", "アーチャー");
        Assert.True(UICamera.Tap(TextScreen.Find(Pages + "UIPageDebug_GuardianTest/btPlay")));

        // the cut-in page plays the archer's LWF and closes at its end
        LWFObject cutin = null;
        // cutin is set inside the wait so the found object can be checked afterwards; the wait
        // also needs its lwf loaded, because rootMovie is read from it.
        Assert.True(Engine.RunUntil(() => (cutin = Object.FindObjectOfType<LwfObject_GuardianCutin>()) != null && cutin.lwf != null, 600), TextScreen.Snapshot());
        // lwfName is a private instance field, so reflection is used to read which LWF the cut-in
        // loaded.
        Assert.Equal("LWF_GUARDIANCUTIN_I50201003", typeof(LWFObject).GetField("lwfName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(cutin));
        Assert.True(cutin.lwf.rootMovie.playing);
        // Unity makes a destroyed object compare equal to null, so this waits for the cut-in to be
        // destroyed and the test page to be idle again.
        Assert.True(Engine.RunUntil(() => cutin == null && GameBoot.Idle(Pages + "UIPageDebug_GuardianTest"), 600), TextScreen.Snapshot());
    }

    [Fact]
    public void TheDebugTitlesTournamentResultShowsTheMedalRankAndTheRatingAfter()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/Banners/Grid/UIObject_MypageBannerCell(Clone)3");
        GameBoot.Tap(Pages + "UIPageDebug_Title/btResultTest_Tournament");

        const string rating = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageResult_PvP/Rating/";
        // The Find check comes first because Label dereferences what Find returns; the && keeps
        // the wait from throwing before the result page exists.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(rating + "Rate/labelTotalRating") != null && Label(rating + "Rate/labelTotalRating") == "200.0", 3000), TextScreen.Snapshot());
        Assert.Equal("Diamond(仮)", Label(rating + "Rate/labelMedalRank"));
        Assert.Equal("+190.0", Label(rating + "Booty/labelRating"));
        Assert.Equal("仮テキスト", Label(rating + "Text/labelOther"));
    }

    [Fact]
    public void TheWatchingBannersPageRefusesAnEmptyIdAndWatchesTheBattleOfTheIdTyped()
    {
        // The watching page opens under the my page screen, not the debug screen, because its
        // banner changes the page and not the screen.
        const string myPages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/", page = myPages + "UIPageDebug_WatchingInputId/";
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/Banners/Grid/UIObject_MypageBannerCell(Clone)5");

        GameBoot.Tap(page + "DecisionButton");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(myPages + "UIPageCommon_OkDialog/labelMessage") != null, 600), TextScreen.Snapshot());
        Assert.Equal("IDを入力して下さい。", Label(myPages + "UIPageCommon_OkDialog/labelMessage"));
        // No request goes out while the ID is empty.
        Assert.Empty(GameBoot.Sent("battle/getBattleInfo"));
        GameBoot.Tap(myPages + "UIPageCommon_OkDialog/btOk");

        GameBoot.Type(page + "inputBattleID", "5");
        GameBoot.Tap(page + "DecisionButton");
        // Exactly one request goes out, and it carries the typed ID.
        Assert.Contains("battle_div=3&battle_id=5&", Assert.Single(GameBoot.Sent("battle/getBattleInfo")));
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager != null && GameBoot.Idle("WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/UIPageMainGame"), 3000), TextScreen.Snapshot());
        Assert.Equal(Competition_Data.BattleType.Watching, MGManager.BattleData.BTType);
        Assert.Equal(5, MGManager.BattleData.BTID);
    }

    static string Label(string path) { return TextScreen.Find(path).GetComponent<UILabel>().text; }
}
