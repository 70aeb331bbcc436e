// The game's own code, missing from the first commit, written from its callers: the battle's talk with the game
// server (MGManager.NetworkManager). SendDataRequest posts one of the battle's APIs through AppWWWManager and keeps
// the answer where the battle waits for it: the battle info (resuming a saved battle), the PvP end check and the
// report (MGBattleInfo.SetPvPComplete / SetReportComplete), the end of the game for its kind of battle
// (v_div 1 win, 2 lose, 3 draw; UIPageTitle_Main ends a given-up quest with v_div 2) and the end of watching.
// SendCapture tells the server of a capture (quest/capture): the unit caught and the item it was caught with.
// In a match against a person it trades each turn's input with the opponent (turnWait, then the battle log).
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using WeldaNex;

/// <summary>
/// Each send posts one battle API and keeps its answer in a property. The battle polls those
/// properties, which stay null until an answer arrives.
/// </summary>
public class MGNetWork : SACustomBehaviour
{
	public enum API_SEND
	{
		GET_BATTLEINFO,
		CHECK_END_BATTLE,
		REPORT_BATTLE,
		END,
		END_WATCH,
	}

	/// <summary>
	/// False until Unity calls Start on this component.
	/// </summary>
	public bool IsInit { get; private set; }

	/// <summary>
	/// Each end result stays null until its own API answers.
	/// </summary>
	public API_pvp_endGame.result PVPEndGameResult { get; private set; }
	public API_quest_endGame.result QuestEndGameResult { get; private set; }
	public API_maker_endGame.result StageMakerEndResult { get; private set; }
	public API_pvp_endWatch.result EndWatchResult { get; private set; }

	private void Start()
	{
		IsInit = true;
	}

	public void SendDataRequest(API_SEND send)
	{
		Competition_Data data = MGManager.BattleData;
		// Every battle API carries battle_id; the cases below only add to it.
		Dictionary<string, string> param = new Dictionary<string, string>() { { "battle_id", data.BTID.ToString() } };

		switch (send)
		{
			case API_SEND.GET_BATTLEINFO:
				param.Add("battle_div", ((int)data.BTType).ToString());
				Call<API_battle_getBattleInfo.result>(AppWWWManager.API.BATTLE_GETBATTLEINFO, param, result => data.BattleInfo = result);
				break;
			case API_SEND.CHECK_END_BATTLE:
				Call<API_pvp_checkEndGame.result>(AppWWWManager.API.PVP_CHECK_END_GAME, param, result => MGManager.BattleInfo.SetPvPComplete());
				break;
			case API_SEND.REPORT_BATTLE:
				Call<API_pvp_reportBattle.result>(AppWWWManager.API.PVP_REPORT_BATTLE, param, result => MGManager.BattleInfo.SetReportComplete());
				break;
			case API_SEND.END:
				param.Add("v_div", VictoryDiv().ToString());
				// PvP and stage maker have their own end APIs. Every other battle type ends
				// through the quest API.
				switch (data.BTType)
				{
					case Competition_Data.BattleType.PvP:
						Call<API_pvp_endGame.result>(AppWWWManager.API.PVP_ENDGAME, param, result => PVPEndGameResult = result);
						break;
					case Competition_Data.BattleType.StageMaker:
						Call<API_maker_endGame.result>(AppWWWManager.API.MAKER_ENDGAME, param, result => StageMakerEndResult = result);
						break;
					default:
						Call<API_quest_endGame.result>(AppWWWManager.API.QUEST_END_GAME, param, result => QuestEndGameResult = result);
						break;
				}
				break;
			case API_SEND.END_WATCH:
				// 拍手リスト（ターンごとの拍手の数）
				param.Add("handclap_list", MiniJSON.Json.Serialize(MGManager.WatchManager.ApplauseCountDic));
				Call<API_pvp_endWatch.result>(AppWWWManager.API.PVP_END_WATCH, param, result => EndWatchResult = result);
				break;
		}
	}

	/// <summary>捕獲の成功: 捕まえた敵（デッキ順）と使ったアイテムを送る</summary>
	public void SendCapture(MGChrParam captured, API_battle_getBattleInfo.captureItemInfo item)
	{
		// The answer is not read; the call only informs the server of the capture.
		Call<API_quest_capture.result>(AppWWWManager.API.QUEST_CAPTURE, new Dictionary<string, string>()
		{
			{ "battle_id", MGManager.BattleData.BTID.ToString() },
			{ "item_code", item.ITEM_CODE.ToString() },
			{ "deck_order", captured.DeckID.ToString() },
		}, result => { });
	}

	/// <summary>
	/// 対人戦のターン: 自分の入力を送って相手を待ち（turnWait、polling秒ごと）、相手のこのターンの記録
	/// （getBattleLog の enemyBattleLog）を相手の入力にする。相手が降参したら強制勝利
	/// </summary>
	public IEnumerator ExchangeTurnInput(MGManager.InputData input)
	{
		// The turn is read once, so turnWait and the enemy log lookup use the same turn.
		int turn = MGManager.BattleInfo.TurnCount;
		Dictionary<string, string> param = new Dictionary<string, string>()
		{
			{ "battle_id", MGManager.BattleData.BTID.ToString() },
			{ "turn", turn.ToString() },
			{ "deck_order", input._playerId.ToString() },
			{ "position_code", input._playerPanelID.ToString() },
			{ "forecast_flg", input._cfPlayerToEnemyPanelID != -1 ? "1" : "0" },
			{ "f_position_code", input._cfPlayerToEnemyPanelID.ToString() },
			{ "skip_flg", input._noMove ? "1" : "0" },
			{ "think_seconds", input.PlayerThinkTime.ToString() },
		};

		while (true)
		{
			API_pvp_turnWait.result wait = null;
			bool failed = false;
			// A call that fails after its retries is sent again at once. The loop ends only on
			// give_up or when polling is 0 or less.
			Call<API_pvp_turnWait.result>(AppWWWManager.API.PVP_TURN_WAIT, param, result => wait = result, () => failed = true);
			while (wait == null && !failed)
			{
				yield return null;
			}
			if (failed)
			{
				continue;
			}
			// The opponent gave up, so force result 1 and do not read the log.
			if (wait.give_up > 0)
			{
				input.SetForceResult(1);
				yield break;
			}
			// A polling of 0 or less means the opponent's input is ready. Otherwise wait that many
			// seconds and ask again.
			if (wait.polling <= 0)
			{
				break;
			}
			yield return new WaitForSeconds(wait.polling);
		}

		API_pvp_getBattleLog.result log = null;
		// Asks again until a log arrives, with no limit on attempts.
		while (log == null)
		{
			bool failed = false;
			Call<API_pvp_getBattleLog.result>(AppWWWManager.API.PVP_GET_BATTLE_LOG,
				new Dictionary<string, string>() { { "battle_id", MGManager.BattleData.BTID.ToString() } }, result => log = result, () => failed = true);
			while (log == null && !failed)
			{
				yield return null;
			}
		}
		// If the opponent has no entry for this turn, it counts as no move.
		API_common.battleLog enemyLog = log.enemyBattleLog.Find(l => l.TURN == turn);
		if (enemyLog == null)
		{
			input.setEnemyNoMove();
			yield break;
		}
		// A crossfire forecast takes the place of a move; the forecast panel is the whole input.
		if (enemyLog.FORECAST_FLG != 0)
		{
			input.SetEnemyCrossFirePanel(enemyLog.F_POSITION_CODE);
			yield break;
		}
		// Nine panel slots, where the slot holding DECK_ORDER is the unit's panel. For example,
		// DECK_ORDER 3 found in POSITION_CODE_4 gives panel 4.
		int[] positions =
		{
			enemyLog.POSITION_CODE_0, enemyLog.POSITION_CODE_1, enemyLog.POSITION_CODE_2,
			enemyLog.POSITION_CODE_3, enemyLog.POSITION_CODE_4, enemyLog.POSITION_CODE_5,
			enemyLog.POSITION_CODE_6, enemyLog.POSITION_CODE_7, enemyLog.POSITION_CODE_8,
		};
		int panel = System.Array.IndexOf(positions, enemyLog.DECK_ORDER);
		// DECK_ORDER 0, a skip, or a unit on no panel all count as no move.
		if (enemyLog.DECK_ORDER == 0 || enemyLog.SKIP_FLG > 0 || panel < 0)
		{
			input.setEnemyNoMove();
		}
		else
		{
			input.SetEnemyData(enemyLog.DECK_ORDER, panel);
		}
	}

	/// <summary>
	/// Win sends 1 and lose sends 2. Any other result, a draw included, sends 3.
	/// </summary>
	private static int VictoryDiv()
	{
		switch (MGManager.BattleInfo.GetResult())
		{
			case MGDef.RESULT.WIN: return 1;
			case MGDef.RESULT.LOSE: return 2;
		}
		return 3;
	}

	private void Call<T>(AppWWWManager.API api, Dictionary<string, string> param, System.Action<T> onResult)
	{
		// Up to three retries, one second apart; the empty handler ignores each error.
		AppWWWManager.Instance.callWebAPIAsObservable<T>(api, param)
			.OnErrorRetry((System.Exception ex) => { }, 3, System.TimeSpan.FromSeconds(1))
			.Subscribe(onResult);
	}

	private void Call<T>(AppWWWManager.API api, Dictionary<string, string> param, System.Action<T> onResult, System.Action onError)
	{
		// Same as the overload above, except onError runs once the retries are used up.
		AppWWWManager.Instance.callWebAPIAsObservable<T>(api, param)
			.OnErrorRetry((System.Exception ex) => { }, 3, System.TimeSpan.FromSeconds(1))
			.Subscribe(onResult, ex => onError());
	}
}
