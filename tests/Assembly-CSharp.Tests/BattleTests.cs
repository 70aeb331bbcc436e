// The battle: the server's battle info (units with their skill master data) goes into the battle screen as the
// pre-battle page hands it on, and the battle's own phases fire the skills.
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WeldaNex;
using Xunit;

[Collection("Engine")]
public class BattleTests
{
    /// <summary>
    /// Starts a quest battle the way the pre-battle page does: fetch the battle info, let the
    /// caller change it, save it under "BATTLEINFO", then switch to the battle screen.
    /// </summary>
    internal static void StartBattle(System.Action<API_battle_getBattleInfo.result> edit = null)
    {
        GameBoot.ToTitle();
        var data = new Competition_Data();
        data.SetBattleType(Competition_Data.BattleType.Quest);
        bool done = false;
        // The edit runs inside the callback before BattleInfo is stored. Any change to units,
        // skills or the field is therefore what the battle is built from.
        AppWWWManager.Instance.callWebAPIAsObservable<API_battle_getBattleInfo.result>(AppWWWManager.API.BATTLE_GETBATTLEINFO,
            new Dictionary<string, string> { { "battle_div", "1" }, { "stage_id", "1" } })
            .Subscribe(result => { if (edit != null) edit(result); data.BattleInfo = result; data.SetBattleID(result.battleId); done = true; });
        // The web call answers asynchronously and done only turns true in its callback, so frames
        // are pumped before BattleInfo is read.
        Assert.True(Engine.RunUntil(() => done, 600), "no battle info");
        // Each deck order maps to its POSITION_CODE. ToDictionary throws if two deck entries share
        // a DECK_ORDER.
        data.SetCharacter(data.BattleInfo.deckInfo.ToDictionary(d => d.DECK_ORDER, d => d.POSITION_CODE));
        // The battle screen reads the data saved under this key, so the save must come before the
        // screen change.
        data.Save("BATTLEINFO");
        SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");
        // Waiting for the INPUT phase, not just InitEnd, means the skills on placement have
        // already run when the tests read stats.
        Assert.True(Engine.RunUntil(() => MGManager.InitEnd && MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT, 3000), "the battle never asked for input");
    }

    [Fact]
    public void AnEntrySkillFromTheMasterDataRaisesItsOwnersAttack()
    {
        StartBattle();
        // Single throws unless exactly one player unit stands on the field.
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single();
        // charaInfo TOTAL_ATTACK 6; its ability (on placement, SKILL_EFFECT_DIV 20, self) gives ATK+5 (PARAM_2)
        Assert.Equal(11, hero.ATK);
        Assert.Equal(4, MGManager.BattleInfo.FieldEnemies.Single().ATK);
    }

    // Plays a turn in which the hero (deck 1) goes to the panel, as a drag on the board does.
    static void PlayTurn(int panel)
    {
        PlayTurn(input => input.SetData(1, panel));
    }

    /// <summary>
    /// give fills this turn's input. The first wait sees the turn leave INPUT and the second sees
    /// it come back, or the battle finish. Without the first wait, the second would pass at once,
    /// before the turn ran.
    /// </summary>
    internal static void PlayTurn(System.Action<MGManager.InputData> give)
    {
        give(MGManager.TurnInputData);
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase != MGDef.PHASE.INPUT, 300), "the turn never began");
        Assert.True(Engine.RunUntil(() => MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT || MGManager.PhaseManager.IsBattleFinished, 3000), "the turn never ended");
    }

    [Fact]
    public void InATurnEachUnitHitsTheOneInItsColumnForItsAttackPlusOrMinusOneByAttribute()
    {
        StartBattle();
        // the hero goes from panel 4 to 5, the column the enemy's AI moves to (its panel 3)
        PlayTurn(5);
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single(), rival = MGManager.BattleInfo.FieldEnemies.Single();
        Assert.Equal(new[] { 5, 3 }, new[] { hero.FieldNumber, rival.FieldNumber });
        // red (1) is strong against green (2): 11 + 1; green against red is weak: 4 - 1
        Assert.Equal(20 - 12, rival.HpNow);
        Assert.Equal(20 - 3, hero.HpNow);
    }

    [Fact]
    public void APoisonGivenOnEntryTakesItsMasterDamageAtEachTurnEnd()
    {
        // the rival's ability on placement: poison (status error 1) on the player's units; the giving effect runs at once
        // and counts that run, so its END_COUNT 3 leaves the poison 2 turn ends
        StartBattle(info => info.enemyDeckInfo[0].charaInfo.SKILL_INFO.Add(new API_common.skillInfo
        {
            SKILL_DIV = 3, START_TIMING_DIV = 10, START_COUNT = 1,
            SKILL_EFFECT_INFO = { new API_common.skillEffectInfo { SKILL_EFFECT_DIV = 60, END_COUNT = 3, PARAM_1 = 1,
                SKILL_TARGET_INFO = new API_common.skillTargetInfo { TARGET_DIV = 20 } } }
        }));
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single();
        Assert.Single(hero.getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE.POISON));
        // Three turn ends leave HP 18, 16, then 16 again, since the poison's last turn end is the
        // second.
        for (int turn = 1; turn <= 3; turn++)
        {
            PlayTurn(input => input.setNoMove());
            // applidata TEST_SKILL_EFFECT_MST 20001: 2 damage a turn end
            Assert.Equal(20 - 2 * System.Math.Min(turn, 2), hero.HpNow);
        }
        Assert.Empty(hero.getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE.POISON));
    }

    [Fact]
    public void AQuestBattleWonTellsTheServerAndGoesOnToTheStageProgress()
    {
        StartBattle();
        PlayTurn(5);
        PlayTurn(3); // the rival (8 left) moves to its panel 5, facing panel 3
        // The rival has 8 HP left after the first turn, so the hero's 12 ends the battle in this
        // one.
        Assert.True(MGManager.PhaseManager.IsBattleFinished);
        Assert.Equal(MGDef.RESULT.WIN, MGManager.BattleInfo.GetResult());
        // quest/endGame answers quest_status 21 (the area cleared)
        Assert.True(Engine.RunUntil(() => SAUISystemManager.Instance.CurrentSceneName == "RES_ID_UISCREENSTAGEPROGRESS", 3000), "the battle never left");
    }

    [Fact]
    public void TheHerosChargeFillsAtTurnEndsAndItsChargeSkillThenHoldsTheRivalInPlace()
    {
        // the hero's ability on placement: charge +1 (effect 34) at each of the next 3 turn ends; its charge skill (3 charges):
        // numbness (status error 5: no move of its own) on the enemies
        StartBattle();
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single(), rival = MGManager.BattleInfo.FieldEnemies.Single();
        // The charge skill needs 3 charges, the count the loop below reaches.
        Assert.Equal(3, hero.GetMaxChargeCount());
        for (int turn = 1; turn <= 3; turn++)
        {
            PlayTurn(input => input.setNoMove());
            // One charge is added at each turn end by the ability.
            Assert.Equal(turn, hero.ChangePoint);
            Assert.False(hero.IsAwake);
        }
        // charged: the next turn's awakening fires the charge skill; the rival then waits where it is
        PlayTurn(input => input.setNoMove());
        Assert.True(hero.IsAwake);
        Assert.Single(rival.getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE.NUMBNESS));
        Assert.False(rival.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.MOVE));
        // The panel is read after the numbness is given, so the next turn shows the rival kept in
        // place.
        int panel = rival.FieldNumber;
        PlayTurn(input => input.setNoMove());
        Assert.Equal(panel, rival.FieldNumber);
    }

    [Fact]
    public void ASleepingEnemyDoesNotAttackUntilDamageWakesIt()
    {
        // the hero's ability on placement puts the enemies to sleep (status error 6); the rival is made the faster, so it
        // acts before the hero's hit can wake it
        StartBattle(info =>
        {
            info.enemyDeckInfo[0].charaInfo.TOTAL_SPEED = 40;
            info.deckInfo[0].charaInfo.SKILL_INFO.Add(new API_common.skillInfo
            {
                SKILL_DIV = 3, START_TIMING_DIV = 10, START_COUNT = 1,
                SKILL_EFFECT_INFO = { new API_common.skillEffectInfo { SKILL_EFFECT_DIV = 60, END_COUNT = 3, PARAM_1 = 6,
                    SKILL_TARGET_INFO = new API_common.skillTargetInfo { TARGET_DIV = 20 } } }
            });
        });
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single(), rival = MGManager.BattleInfo.FieldEnemies.Single();
        Assert.Single(rival.getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE.SLEEP));
        // the rival, asleep, stays on its panel 4; the hero goes to 1, facing it: the rival does not attack, the hero's 12 wake it
        PlayTurn(1);
        // The rival, asleep, dealt nothing, so the hero is still at its full 20.
        Assert.Equal(20, hero.HpNow);
        Assert.Equal(20 - 12, rival.HpNow);
        Assert.Empty(rival.getHaveStatusError(MGDef.SKILL.STATUSERROR_CODE.SLEEP));
        // awake, it moves (to its panel 3) and, facing the hero on 2, hits first the next turn
        PlayTurn(2);
        Assert.Equal(new[] { 2, 3 }, new[] { hero.FieldNumber, rival.FieldNumber });
        // 20 - 3 is the rival's 4 - 1 by attribute. The hero took nothing in the first turn.
        Assert.Equal(20 - 3, hero.HpNow);
    }

    [Fact]
    public void AChargeItemLotteriedAtATurnEndIsPickedUpByTheUnitMovingOntoIt()
    {
        // the field's one drop: a charge item (EFFECT_TYPE 6), always drawn
        StartBattle(info => info.fieldInfo.FIELD_DROP_INFO.Add(new API_battle_getBattleInfo.FIELD_DROP_INFO
        {
            BATTLE_FIELD_CODE = 1, DROP_ID = 1, ITEM_CODE = 9001, ITEM_NAME = "Charge", EFFECT_TYPE = 6, EFFECT_VALUE = 1, DROP_RATE = 10000, FILE_PATH = "9001"
        }));
        MGChrParam hero = MGManager.BattleInfo.FieldPlayers.Single();
        PlayTurn(input => input.setNoMove());
        // the turn's end: the ability's charge, and an item on one free panel of each side
        Assert.Equal(1, hero.ChangePoint);
        // Panels 0 to 8 read with the false flag must hold exactly one item. The other side's item
        // is not among them.
        int[] items = Enumerable.Range(0, 9).Where(panel => MGManager.StageInfo.Field3DWork.getItem(panel, false) != null).ToArray();
        int item = Assert.Single(items);
        Assert.Equal(9001, MGManager.StageInfo.Field3DWork.getItem(item, false).ITEM_CODE);
        // The item must not lie under the hero, or the move below would go nowhere.
        Assert.NotEqual(hero.FieldNumber, item);
        QuestTests.PlayTurn(hero.FieldNumber, item);
        // picked up on the move (+1), then the ability's (+1) at the turn's end
        Assert.Null(MGManager.StageInfo.Field3DWork.getItem(item, false));
        // 1 from the first turn end, 1 from the pick-up, and 1 from this turn end: 3.
        Assert.Equal(3, hero.ChangePoint);
    }

    // A player unit of getBattleInfo's deckInfo, not placed (the placement puts the first three on its start panels)
    static string Unit(int order, string name, int hp)
    {
        // The name goes into the JSON unescaped, so it must hold no quotes. TOTAL_SPEED 40 - order
        // makes lower deck orders faster (39, 38, 37, 36). CHARA_ID and ITEM_CODE differ per
        // order.
        return @"{ ""DECK_ORDER"": " + order + @", ""POSITION_CODE"": -1, ""NOW_HP"": " + hp + @", ""BOSS_FLG"": 0, ""CAPTURE_DIFFICULTY"": 0, ""CAPTURE_FLG"": 0,
            ""OWNER_GET_FLG"": 1, ""charaInfo"": { ""CHARA_ID"": " + (100 + order) + @", ""ITEM_CODE"": " + (1000 + order) + @", ""ITEM_NAME"": """ + name + @""", ""ITEM_DIV_CODE"": 501,
            ""FILE_PATH"": ""0001"", ""RARE_RANK"": 1, ""LEVEL"": 1, ""TOTAL_ATTACK"": 12, ""TOTAL_SPEED"": " + (40 - order) + @", ""TOTAL_HP"": " + hp + @", ""ATTRIBUTE_CODE"": 1,
            ""COST"": 1, ""SKILL_INFO"": [], ""SKIN_LIST"": [] } }";
    }

    [Fact]
    public void AFourthUnitBenchedAtThePlacementEntersWhenAPlacedOneFallsAndItsBattleIsWon()
    {
        // four units: the placement benches the fourth (position_code -1); the second and third have 1 HP
        QuestTests.ToBattle(GameBoot.ServerDataWith(("battle/getBattleInfo", @"{""deckInfo"": [" + Unit(1, "Hero", 20) + "," + Unit(2, "Imp", 1) + ","
            + Unit(3, "Pixie", 1) + "," + Unit(4, "Knight", 20) + "]}")), "3/3");
        // The formation sent marks the fourth unit benched with -1.
        Assert.Contains("position_code4=-1", GameBoot.Sent("battle/setFormation")[0]);
        const string bench = "WeldaNexUIRoot_UI/GUIRootMain/UIScreenMainGame/Pages/UIPageMainGame/_playerReserveGrid/_playerReserveIconPrefab(Clone)";
        Assert.NotNull(TextScreen.Find(bench));
        // Players is indexed from 0: index 2 is deck order 3 (the Pixie) and index 3 is the
        // Knight.
        MGChrParam pixie = MGManager.BattleInfo.Players[2], knight = MGManager.BattleInfo.Players[3];
        // the hero to panel 0: the rival fells the Pixie (panel 7), whose panel the Knight takes at the turn's end
        QuestTests.PlayTurn(3, 0);
        Assert.True(pixie.IsDead);
        Assert.Contains(knight, MGManager.BattleInfo.FieldPlayers);
        Assert.Equal(7, knight.FieldNumber);
        Assert.Empty(MGManager.BattleInfo.ReservePlayers);
        // The bench icon may go a few frames after the unit enters, so it is waited on.
        Assert.True(Engine.RunUntil(() => TextScreen.Find(bench) == null, 60), "the entered unit's bench icon stayed");
        // then the hero goes to the rival's line each turn until it falls
        QuestTests.WinByTheRivalsLine();
    }
}
