// Watching battles: from my page, the list of pvp/getBattleList, and one of its battles played back from the battle
// info's logs (MGWatchingManager) to its end, which tells the server (pvp/endWatch) and goes back to the list.
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WatchingTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenWatching/Pages/";
    const string Cells = Pages + "UIPageWatching_Main/ListView/List/ScrollView";

    [Fact]
    public void AWatchedBattleOfTheListPlaysItsLogsTurnsToTheEndAndSendsEndWatch()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/WatchingGameCell");
        // Waits until at least one cell's button exists, since the list comes from
        // pvp/getBattleList.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Cells + "/UIObject_WatchingCell(Clone)/btCell") != null, 600), TextScreen.Snapshot());

        // one cell a battle; the one past its viewing period cannot be watched
        var cells = GameObject.Find(Cells).GetComponentsInChildren<UIObject_WatchingCell>().ToArray();
        // The cells follow the list's order, battle 1 then 2.
        Assert.Equal(new[] { 1, 2 }, cells.Select(c => c.WatchingInfo.BattleID));
        Assert.Equal("Mentor", cells[0].transform.Find("Challenger/User/labelName").GetComponent<UILabel>().text);
        // The second battle is past its viewing period, so its button is off.
        Assert.Equal(new[] { true, false }, cells.Select(c => c.transform.Find("btCell").GetComponent<UIButton>().isEnabled));

        // The path finds the first cell, so battle 1 is the one watched.
        GameBoot.Tap(Cells + "/UIObject_WatchingCell(Clone)/btCell");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");
        // Single: opening a watch asks for its battle info exactly once.
        Assert.Contains("battle_div=3&battle_id=1&", Assert.Single(GameBoot.Sent("battle/getBattleInfo")));

        // the logs' start positions (4 each), then two turns: the hero to panel 5, then 3; the rival to its 3, then 5, where the hero's second hit ends it
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager != null && MGManager.PhaseManager.IsBattleFinished, 6000), TextScreen.Snapshot());
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single(), rival = MGManager.BattleInfo.Enemies.Single();
        // These are the positions after both turns: the hero on 3, the rival on 5.
        Assert.Equal(new[] { 3, 5 }, new[] { hero.FieldNumber, rival.FieldNumber });
        Assert.Equal(2, MGManager.BattleInfo.TurnCount);
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());

        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageWatching_Main"), 3000), "the battle never went back to the list");
        Assert.Contains("battle_id=1&", Assert.Single(GameBoot.Sent("pvp/endWatch")));
    }
    [Fact]
    public void AWatchedBattleTakesApplauseEachTurnSentWithEndWatchAndSkipsTheThinkingTime()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/WatchingGameCell");
        GameBoot.Tap(Cells + "/UIObject_WatchingCell(Clone)/btCell");
        GameBoot.Tap(Pages + "UIPageCommon_YesNoDialog/btYes");

        // the first turn waits the logs' THINK_SECONDS (30): two claps in it, then the skip
        const string buttons = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/UIPageMainGame/WatchingButtons/";
        Assert.True(Engine.RunUntil(() => MGManager.InitEnd && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), TextScreen.Snapshot());
        GameBoot.Tap(buttons + "btApplause");
        GameBoot.Tap(buttons + "btApplause");
        // Claps do not move the turn on; the battle is still in its first turn.
        Assert.Equal(1, MGManager.BattleInfo.TurnCount);
        GameBoot.Tap(buttons + "btSkip");
        // both turns played without waiting their thinking time (900 frames each)
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.IsBattleFinished, 250), "the thinking time was not skipped");

        // the claps of each turn (MGWatchingManager.SetListApplause), the first turn's two
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("pvp/endWatch").Length > 0, 3000), TextScreen.Snapshot());
        // Keys are turn numbers: turn 1 had two claps, and turn 2 is still listed with 0.
        Assert.Contains("handclap_list={\"1\":2,\"2\":0}", Assert.Single(GameBoot.Sent("pvp/endWatch")));
    }
}
