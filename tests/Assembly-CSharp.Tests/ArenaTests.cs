// The PvP arena from my page: the arena list, an arena's detail (a locked one refused), the character select, the
// matching wait (joined to the other player's room), the versus, the placement, into the PvP battle, its turns traded through the server, to its end and its
// result's rating and rank.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ArenaTests
{
    const string Pages = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/";
    const string Cell = Pages + "UIPageArenaList/ArenaListView/Scroll/Cells/UIObject_ArenaCell(Clone)";

    static string Label(string path)
    {
        return TextScreen.Find(path).GetComponent<UILabel>().text;
    }

    const string Board = "3D_Root/MGObject_FloorRoot(Clone)/Player/Panel";

    // my page to the PvP battle's first input: the arena, the character select, the matching and versus, the placement
    static void ToBattle()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/PvPCell");
        GameBoot.Tap(Cell);
        Assert.Equal("Bronze Arena", Label(Pages + "UIPageArenaDetail/labelTitle"));
        GameBoot.Tap(Pages + "UIPageArenaDetail/ChallengeButton");
        GameBoot.Tap(Pages + "UIPageCharacterSelect/btOk");
        // matched: the rooms of pvp/getOpponentList, the first one joined; the versus shows both players
        const string versus = Pages + "UIPageCommon_Matching_Vs/lwf_Matching_Vs/";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(versus + "Enemy/labelName") != null && Label(versus + "Enemy/labelName") == "Rival", 3000), TextScreen.Snapshot());
        Assert.Equal("15005", Label(versus + "Player/labelRating"));
        Assert.Equal("My deck", Label(versus + "Player/labelDeck"));
        Assert.Contains("a_cd=1", GameBoot.Sent("pvp/getOpponentList")[0]);
        Assert.StartsWith("b_id=301&", GameBoot.Sent("pvp/joinGame")[0]);

        const string election = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenElection/Pages/UIPageElection";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(election), 3000), "no placement\n" + TextScreen.Snapshot());
        GameBoot.Tap(election + "/CompleatButton");
        Assert.True(Engine.RunUntil(() => MGManager.InitEnd && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the battle never asked for input");
        foreach (var value in new[] { "battle_div=2", "chara_id1=101", "position_code1=3" })
            Assert.Contains(value, GameBoot.Sent("battle/setFormation")[0]);
        // both sides as pvp/formationWait placed them
        Assert.Equal(3, MGManager.BattleInfo.FieldPlayers[0].FieldNumber);
        Assert.Equal(4, MGManager.BattleInfo.FieldEnemies[0].FieldNumber);
    }

    [Fact]
    public void AnArenaChosenFromMyPageIsMatchedAndItsBattleIsPlayedAgainstTheOtherPlayersTurnsToItsEndAndTheResultShowsTheRating()
    {
        ToBattle();

        // each turn the hero goes to the rival's line; the rival's moves come from the server (pvp/turnWait, pvp/getBattleLog)
        for (int turn = 0; turn < 8 && !MGManager.PhaseManager.IsBattleFinished; turn++)
        {
            int hero = MGManager.BattleInfo.FieldPlayers[0].FieldNumber, line = MGManager.BattleInfo.FieldEnemies[0].FieldNumber / 3;
            GameBoot.Drag(Board + hero, Board + (line * 3 + (hero / 3 != line ? hero % 3 : (hero + 1) % 3)));
            Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT || MGManager.PhaseManager.IsBattleFinished, 3000), "the turn never ended");
            if (turn == 0) Assert.NotEqual(4, MGManager.BattleInfo.FieldEnemies[0].FieldNumber);
        }
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());
        Assert.StartsWith("battle_id=1&turn=1&deck_order=1&", GameBoot.Sent("pvp/turnWait")[0]);
        // the end checked and sent (after the two force ends of the detail and the matching wait, which clear the user's room)
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("pvp/endGame").Length == 3, 3000), "the end was never sent");
        Assert.Single(GameBoot.Sent("pvp/checkEndGame"));
        Assert.StartsWith("battle_id=1&v_div=1&", GameBoot.Sent("pvp/endGame")[2]);
        // the result: the rating gained and the rating after, from pvp/endGame's answer, with the rank
        const string result = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenResult/Pages/UIPageResult_PvP/RankAndRating/";
        Assert.True(Engine.RunUntil(() => TextScreen.Find(result + "Rank/labelTotalRating") != null && Label(result + "Rank/labelTotalRating") == "1512.5", 3000), TextScreen.Snapshot());
        Assert.Equal("+12.0", Label(result + "Booty/labelRating"));
        Assert.Equal("Bまであと87.5", Label(result + "Rank/labelNextRank"));
    }

    [Fact]
    public void ATurnWhoseExchangeFailsWhileTheServerErrsGoesOnWhenItAnswersAgain()
    {
        ToBattle();
        GameBoot.ServerHeader("{\"authFlg\":1,\"errorCode\":3006}");
        GameBoot.Drag(Board + 3, Board + 4);
        // pvp/turnWait fails through its retries and is asked again
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("pvp/turnWait").Length > 3, 3000), "pvp/turnWait was not asked again");
        GameBoot.ServerHeader(null);
        Assert.True(Engine.RunUntil(() => GameBoot.Sent("pvp/getBattleLog").Length > 0 && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the turn never ended");
    }

    [Fact]
    public void TheArenaListsGradeViewShowsTheSuppliesOfPvpGetArenaList()
    {
        GameBoot.ToMyPage();
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/PvPCell");
        GameBoot.Tap(Pages + "UIPageArenaList/BottomView/btGradeView");
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(Pages + "UIPageMypageDialog_SuppliedProductInfo"), 3000), TextScreen.Snapshot());
        Assert.Equal("Arena Bronze", Label(Pages + "UIPageMypageDialog_SuppliedProductInfo/labelCurrentGrade"));
    }

    [Fact]
    public void ALockedArenaIsRefusedWithItsReason()
    {
        GameBoot.ToMyPage(GameBoot.ServerDataWith(("pvp/getArenaList", "{\"arenaList\": [{\"ARENA_CODE\": 2, \"ARENA_NAME\": \"Gold Arena\", \"ARENA_FILE_PATH\": \"9002\", \"LOCK_FLG\": 1, "
            + "\"LOCK_DIALOG_TEXT\": \"Rating 2000 or more is needed.\", \"ENABLE_HERO_LIST\": []}, {\"ARENA_CODE\": 1, \"ARENA_NAME\": \"Bronze Arena\", \"ARENA_FILE_PATH\": \"9001\", \"ENABLE_HERO_LIST\": []}]}")));
        GameBoot.Tap(GameBoot.MyPage + "/MenuView/Scroll/Cells/PvPCell");
        GameBoot.Tap(Cell);
        GameBoot.Tap(Pages + "UIPageArenaDetail/ChallengeButton");
        Assert.True(Engine.RunUntil(() => TextScreen.Find(Pages + "UIPageCommon_OkDialog/labelMessage") != null, 600), TextScreen.Snapshot());
        Assert.Equal("Rating 2000 or more is needed.", Label(Pages + "UIPageCommon_OkDialog/labelMessage"));
        Assert.Empty(GameBoot.Sent("pvp/endGame"));
    }

    [Fact]
    public void TheGNavisPvPOpensTheArenaListFromWhichTheUserCanGoBack()
    {
        GameBoot.ToMyPage();
        const string gnavi = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMypage/Pages/UIOverPageGNavi_Main/Header";
        GameBoot.Tap(gnavi + "/btUpperMenu");
        GameBoot.Tap(gnavi + "/Menu/btMenuPvP");
        const string arena = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenArena/Pages/";
        Assert.True(Engine.RunUntil(() => GameBoot.Idle(arena + "UIPageArenaList") && TextScreen.Find(arena + "UIPageArenaList/ArenaListView/Scroll/Cells/UIObject_ArenaCell(Clone)") != null, 3000), TextScreen.Snapshot());
        Assert.Single(GameBoot.Sent("pvp/getArenaList"));
        var names = GameObject.Find(arena + "UIPageArenaList/ArenaListView/Scroll/Cells").GetComponentsInChildren<UIObject_ArenaCell>();
        Assert.Equal(new[] { "Bronze Arena", "Gold Arena" }, System.Linq.Enumerable.Select(names, c => c.transform.Find("labelName").GetComponent<UILabel>().text));
        Assert.True(TextScreen.Find(arena + "UIOverPageGNavi_Main/Footer/Buttons/btBack").GetComponent<UIButton>().isEnabled);
    }
}
