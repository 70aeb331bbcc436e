// The game's own code, missing from the first commit, written from its callers: runs the battle. It plays the phases
// (MGPhase_*) of every turn in order, one at a time, and works off the requests that phases, skills and units put in
// its queue (skills to fire at a timing, skill effects to execute, awakenings, entries, items, guardian, hunt, cross
// fire), one after the other; the requests a request makes run right after it. ActionFlg holds while requests wait
// or run, and the phases wait for it (MGPhaseBase.CheckActionEnd). Where the enemy is not a person (quests and the
// like, NPC matches) the AI (MGAIManager) gives the enemy's input of each turn; a watched battle plays both sides
// from their battle logs (MGWatchingManager), fetched anew while the next turn's are missing. Each turn's input is
// kept for the quest save (MGSaveManager), and a saved battle is replayed from it before the player plays on.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

/// <summary>
/// Start walks each turn's steps in a fixed order and, after each step, waits until the request
/// queue is empty. RequestLoop runs the queued coroutines one at a time; a request queued while
/// another runs is inserted right after it, so an effect's consequences finish before anything
/// queued earlier.
/// </summary>
public class MGPhaseManager : SACustomBehaviour
{
	/// <summary>
	/// One queued unit of work; Action receives the request's own QueID, which most requests pass
	/// on as the uniqID of the skill effects they run.
	/// </summary>
	private class Request
	{
		public int QueID;
		public System.Func<int, IEnumerator> Action;
	}

	// 場に出た時のスキル: パッシブ、配置時、その次のパッシブ
	private static readonly MGDef.SKILL.TIMING_CODE[] ENTRY_TIMINGS =
	{
		MGDef.SKILL.TIMING_CODE.PASSIVE,
		MGDef.SKILL.TIMING_CODE.PASSIVE_OWNER_ALIVE,
		MGDef.SKILL.TIMING_CODE.PLACEMENT,
		MGDef.SKILL.TIMING_CODE.PASSIVE2,
	};

	/// <summary>
	/// Waiting requests, head first. _insertIndex is where the next child of the running request
	/// goes; it is reset to 0 whenever a request starts, so children keep the order they were
	/// queued in.
	/// </summary>
	private readonly List<Request> _queue = new List<Request>();
	private int _insertIndex;
	/// <summary>
	/// IDs start at 1 and only grow, so -1 (CurrentQueID when idle, and "no ID" for uniqID) never
	/// matches a request.
	/// </summary>
	private int _nextQueID = 1;
	/// <summary>
	/// True from the moment RequestLoop takes a request until that request and its dead-unit check
	/// are done.
	/// </summary>
	private bool _isRunning;

	/// <summary>Phase of the turn now running.</summary>
	public MGDef.PHASE NowPhase { get; private set; }

	/// <summary>Requests wait or run.</summary>
	public bool ActionFlg { get { return _isRunning || _queue.Count > 0; } }

	/// <summary>ID of the request now running (-1 when none).</summary>
	public int CurrentQueID { get; private set; }

	/// <summary>The battle is decided and its end phase has begun.</summary>
	public bool IsBattleFinished { get; private set; }

	/// <summary>
	/// Set before Start runs, so anything reading CurrentQueID or NowPhase gets a defined value
	/// from the first frame.
	/// </summary>
	private void Awake()
	{
		CurrentQueID = -1;
		NowPhase = MGDef.PHASE.BATTLE_START;
	}

	private IEnumerator Start()
	{
		// Nothing of the battle is touched until MGManager reports its setup done.
		while (!MGManager.InitEnd)
		{
			yield return null;
		}
		// Started once and never stopped; it serves every request for the rest of the battle, so
		// it must be running before the first phase can queue anything.
		StartCoroutine(RequestLoop());

		NowPhase = MGDef.PHASE.BATTLE_START;
		yield return StartCoroutine(RunPhase<MGPhase_BattleStart>());
		// Timings form the outer loop: every living unit's PASSIVE requests are queued, in speed
		// order, before any unit's PASSIVE_OWNER_ALIVE ones, and so on through the list.
		foreach (MGDef.SKILL.TIMING_CODE timing in ENTRY_TIMINGS)
		{
			checkTiming(timing);
		}
		yield return StartCoroutine(WaitAction());

		while (!MGManager.BattleInfo.IsBattleEnd())
		{
			// ターン開始（カットイン: このターンの数、制限ターンの最後はその旨）
			MGManager.BattleInfo.AddTurnCount();
			int turn = MGManager.BattleInfo.TurnCount;
			// The second argument is true only on the limit's last turn: with areaInfo.TURN of 10,
			// turn 10 passes true and turns 1-9 pass false.
			yield return StartCoroutine(MGManager.LWFManager.PlayLWFTrun(turn, turn == MGManager.BattleData.BattleInfo.areaInfo.TURN));
			checkTiming(MGDef.SKILL.TIMING_CODE.STEP_TURN_START);
			yield return StartCoroutine(WaitAction());

			// 入力待ち（セーブからの再開中は保存した入力を順に使う）
			NowPhase = MGDef.PHASE.INPUT;
			MGManager.InputData input;
			// A replayed turn takes the next stored input and removes it, so each turn consumes
			// one entry; the timer, AI, network and the battle-end check below are all skipped.
			if (MGManager.SaveManager.IsSaveLoading)
			{
				MGManager.SaveManager.UpdateSaveLoadingGauge();
				input = MGManager.SaveManager.GetInputData();
				MGManager.SaveManager.RemoveInputData();
				MGManager.TurnInputData = input;
			}
			else
			{
				input = new MGManager.InputData();
				MGManager.TurnInputData = input;
				MGManager.BattleInfo.TimerReset();
				// Watched battles fill both sides from the logs before the wait; AI battles set
				// the enemy's move at once, leaving only the player to wait for.
				if (MGManager.WatchManager != null)
				{
					yield return StartCoroutine(WatchingInput(input));
				}
				else if (IsEnemyAI())
				{
					SetEnemyAIInput(input);
				}
				MGManager.BattleInfo.SwitchPlayerInputIcon(true);
				// Polls every frame; when the timer is finite and runs out, the player is given no
				// move and the wait ends.
				while (!input.IsPlayerInputEnd && !MGManager.BattleInfo.IsBattleEnd())
				{
					MGManager.BattleInfo.UpdateTimerCount();
					if (!MGManager.BattleInfo.timeIsInfinity && MGManager.BattleInfo.getTimerCount <= 0f)
					{
						// 時間切れは指さずに進む
						input.setNoMove();
						break;
					}
					yield return null;
				}
				MGManager.BattleInfo.SwitchPlayerInputIcon(false);
				// The player's input is swapped with a human opponent's only once it is complete;
				// in the tutorial the enemy's move comes from the tutorial manager instead.
				if (IsEnemyPerson() && !MGManager.BattleInfo.IsBattleEnd())
				{
					yield return StartCoroutine(MGManager.NetworkManager.ExchangeTurnInput(input));
				}
				else if (MGManager.BattleData.BTType == Competition_Data.BattleType.Tutorial)
				{
					// チュートリアルの敵は会話が指示した手を指す
					SAManagerBase<AppTutorialManager>.Instance.Input.setEnemyUnitMove();
				}
				// The enemy's input can come later (over the network), so it is waited for too; if
				// the battle ended meanwhile, the turn loop is left before anything of this turn
				// is recorded or played.
				while (!input.IsEnemyInputEnd && !MGManager.BattleInfo.IsBattleEnd())
				{
					yield return null;
				}
				if (MGManager.BattleInfo.IsBattleEnd())
				{
					break;
				}
			}
			// Recorded for fresh and replayed turns alike, once the input is final.
			MGManager.AddInputList(input);
			MGManager.AddReserveList(MGManager.BattleInfo.ReservePlayers);

			// 前のターンのログを消して、このターンのログを始める
			MGManager.LogManager.CleanUpBattleLog();

			// 移動
			NowPhase = MGDef.PHASE.MOVE;
			// The player's unit moves before the enemy's; MoveUnit ignores a no-move, deck ID 0
			// and a negative panel.
			MoveUnit(input._playerId, false, input._playerPanelID, input._noMove);
			MoveUnit(input._enemyId, true, input._enemyPanelID, input._noEnemyMove);
			if (MGManager.BattleInfo.IsNPCBattle)
			{
				// NPC戦: このターンの両者の手と盤面を残す
				MGManager.BattleInfo.AddCreateNpcData();
			}
			// 移動先のパネルのアイテムを拾う
			MGManager.StageInfo.ReflectionFieldItem();
			// Item effects are applied in speed order after the items on the panels have been
			// taken, and before the STEP_MOVE skills are queued.
			foreach (MGChrParam prm in MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly)
			{
				prm.ExecuteItemEffect();
			}
			checkTiming(MGDef.SKILL.TIMING_CODE.STEP_MOVE);
			yield return StartCoroutine(WaitAction());

			// Each phase runs to completion before the next one is added (RunPhase), always in
			// this order.
			NowPhase = MGDef.PHASE.CAPTURE;
			yield return StartCoroutine(RunPhase<MGPhase_Capture>());
			NowPhase = MGDef.PHASE.CROSS_FIRE;
			yield return StartCoroutine(RunPhase<MGPhase_CrossFire>());
			NowPhase = MGDef.PHASE.ATTACK;
			yield return StartCoroutine(RunPhase<MGPhase_Attack>());
			NowPhase = MGDef.PHASE.GUARDIAN;
			yield return StartCoroutine(RunPhase<MGPhase_Guardian>());
			NowPhase = MGDef.PHASE.AWAKE;
			yield return StartCoroutine(RunPhase<MGPhase_Awake>());

			// ターン終了
			NowPhase = MGDef.PHASE.TURN_END;
			checkTiming(MGDef.SKILL.TIMING_CODE.STEP_TURN_END);
			yield return StartCoroutine(WaitAction());
			// TurnEnd runs only after the STEP_TURN_END skills have all finished, and Save is
			// reached only once the requests TurnEnd queued are done as well.
			TurnEnd();
			yield return StartCoroutine(WaitAction());
			MGManager.SaveManager.Save();
		}

		// Set before the end phase starts, so it already reads true while MGPhase_BattleEnd runs.
		IsBattleFinished = true;
		NowPhase = MGDef.PHASE.BATTLE_END;
		yield return StartCoroutine(RunPhase<MGPhase_BattleEnd>());
	}

	/// <summary>
	/// A phase lives as a component on this object: adding it starts it, IsComplete is polled each
	/// frame, and the component is then destroyed; since Start awaits each call, only one phase
	/// component exists at a time.
	/// </summary>
	private IEnumerator RunPhase<T>() where T : MGPhaseBase
	{
		T phase = gameObject.AddComponent<T>();
		while (!phase.IsComplete)
		{
			yield return null;
		}
		Destroy(phase);
	}

	/// <summary>
	/// Returns on the first frame with no request running and none waiting.
	/// </summary>
	private IEnumerator WaitAction()
	{
		while (ActionFlg)
		{
			yield return null;
		}
	}

	// 相手の入力をAIが出すバトル（対人戦・観戦・チュートリアル以外、またはNPCとの対人戦）
	private static bool IsEnemyAI()
	{
		// PvP uses the AI only against NPC opponents, watching and the tutorial never do, and
		// every other battle type always does.
		switch (MGManager.BattleData.BTType)
		{
			case Competition_Data.BattleType.PvP:
				return MGManager.BattleInfo.IsNPCBattle;
			case Competition_Data.BattleType.Watching:
			case Competition_Data.BattleType.Tutorial:
				return false;
		}
		return true;
	}

	// 相手が人の対人戦（入力は通信で受け取る）
	private static bool IsEnemyPerson()
	{
		// Never true together with IsEnemyAI: a PvP battle is either an NPC battle (AI) or against
		// a person (network).
		return MGManager.BattleData.BTType == Competition_Data.BattleType.PvP && !MGManager.BattleInfo.IsNPCBattle;
	}

	private static void SetEnemyAIInput(MGManager.InputData input)
	{
		// A null move is treated like staying put.
		MGAIManager.ChrMovePoint move = MGManager.AIManager.MoveCalculation(true);
		// その場待機はデッキIDなしの手（動けるキャラがいないときも）、クロスファイアでなければ
		if (move == null || (move.DeckID == 0 && !move.IsCrossFire))
		{
			// Reached when no move came back, or the move names no deck unit and is not a cross
			// fire.
			input.setEnemyNoMove();
		}
		else if (move.IsCrossFire)
		{
			input.SetEnemyCrossFirePanel(move.CrossFireIndex);
		}
		else
		{
			input.SetEnemyData(move.DeckID, move.PanelIndex);
		}
	}

	// 観戦: 両者のこのターンの記録を、考えた時間だけ待ってから入力にする（記録がまだなければ取り寄せる）
	private IEnumerator WatchingInput(MGManager.InputData input)
	{
		MGWatchingManager watch = MGManager.WatchManager;
		// While the watched turn's logs are not in, logs are fetched again every three seconds
		// until they arrive or the battle ends.
		while (!watch.IsCount && !MGManager.BattleInfo.IsBattleEnd())
		{
			yield return StartCoroutine(FetchWatchingLog(watch));
		}
		// The battle ended with no data for this turn: the input is left as it is.
		if (!watch.IsCount)
		{
			yield break;
		}

		int turn = MGManager.BattleInfo.TurnCount;
		MGWatchingManager.WatchingInputData player = watch.getData(turn, false);
		MGWatchingManager.WatchingInputData enemy = watch.getData(turn, true);
		// Both moves are applied together after the longer thinking time, e.g. 2.5 s and 4 s wait
		// 4 s; IsTimeSkip cuts the wait short on any frame.
		float thinkTime = Mathf.Max(player._thinkTime, enemy._thinkTime);
		for (float time = 0f; time < thinkTime && !watch.IsTimeSkip; time += Time.deltaTime)
		{
			yield return null;
		}
		player.applytData(input, false);
		enemy.applytData(input, true);
	}

	/// <summary>
	/// -1 until the first fetch; afterwards how many log entries of each side have been handed to
	/// the watch manager here.
	/// </summary>
	private int _watchedPlayerLogCount = -1;
	private int _watchedEnemyLogCount = -1;

	private IEnumerator FetchWatchingLog(MGWatchingManager watch)
	{
		Competition_Data data = MGManager.BattleData;
		// On the first fetch the entries already in the battle data count as handled and are not
		// parsed here.
		if (_watchedPlayerLogCount < 0)
		{
			_watchedPlayerLogCount = data.BattleInfo.myBattleLog.Count;
			_watchedEnemyLogCount = data.BattleInfo.enemyBattleLog.Count;
		}
		yield return MGManager.WaitTime(3f);

		// The response is recognised by BattleInfo being replaced: the loop compares object
		// references and waits until a new object is in place.
		API_battle_getBattleInfo.result before = data.BattleInfo;
		MGManager.NetworkManager.SendDataRequest(MGNetWork.API_SEND.GET_BATTLEINFO);
		while (data.BattleInfo == before)
		{
			yield return null;
		}

		List<API_common.battleLog> playerLog = data.BattleInfo.myBattleLog;
		List<API_common.battleLog> enemyLog = data.BattleInfo.enemyBattleLog;
		// Only entries past the counts are parsed: with 5 handled and 8 present, entries 5 to 7 go
		// to ParseBattleLogData.
		watch.ParseBattleLogData(playerLog.GetRange(_watchedPlayerLogCount, Mathf.Max(0, playerLog.Count - _watchedPlayerLogCount)), false);
		watch.ParseBattleLogData(enemyLog.GetRange(_watchedEnemyLogCount, Mathf.Max(0, enemyLog.Count - _watchedEnemyLogCount)), true);
		// Max keeps each count from going down.
		_watchedPlayerLogCount = Mathf.Max(_watchedPlayerLogCount, playerLog.Count);
		_watchedEnemyLogCount = Mathf.Max(_watchedEnemyLogCount, enemyLog.Count);
	}

	private void MoveUnit(int deckId, bool isEnemy, int panelId, bool isNoMove)
	{
		// Any one of the three leaves that side where it stands.
		if (isNoMove || deckId == 0 || panelId < 0)
		{
			return;
		}
		MGManager.BattleInfo.moveCharacter(deckId, isEnemy, panelId);
		MGManager.BattleInfo.ChrMove(isEnemy);
	}

	/// <summary>
	/// Runs once per turn after the STEP_TURN_END skills: clears each field unit's per-turn state,
	/// then refills the field and updates gauges, items and speed order for the next turn.
	/// </summary>
	private void TurnEnd()
	{
		List<MGChrParam> all = MGManager.BattleInfo.AllFieldParam;
		foreach (MGChrParam prm in all)
		{
			prm.RemoveSkillEntity();
			prm.CleanUpAwakeStatus();
			prm.CleanUpEntryStatus();
		}
		MGManager.BattleInfo.EntryNewCharacter();
		if (MGManager.WatchManager != null)
		{
			// 観戦: このターンの拍手の数を残す
			MGManager.WatchManager.SetListApplause();
		}
		MGManager.Page.P_TensionGauge.CalcuTurnPoint();
		MGManager.Page.E_TensionGauge.CalcuTurnPoint();
		// 次のターンのアイテムを抽選して置く
		MGManager.StageInfo.LotteryFieldItem();
		MGManager.BattleInfo.UpdateSpeedOrderList();
		// 制限ターンを過ぎても決着していなければ負け
		int turnLimit = MGManager.BattleData.BattleInfo.areaInfo.TURN;
		// A TURN of 0 or less means no limit; with TURN 15 the check first applies at the end of
		// turn 15, and only if no result is set yet.
		if (turnLimit > 0 && MGManager.BattleInfo.TurnCount >= turnLimit && !MGManager.BattleInfo.IsBattleEnd())
		{
			MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.TURN_EXCESS);
		}
	}

	/// <summary>
	/// A fresh list, players first then enemies, so callers may change it.
	/// </summary>
	private static List<MGChrParam> AllUnits()
	{
		List<MGChrParam> all = new List<MGChrParam>(MGManager.BattleInfo.Players);
		all.AddRange(MGManager.BattleInfo.Enemies);
		return all;
	}

	// 全キャラ 速度順 指定タイミングのスキル
	private void checkTiming(MGDef.SKILL.TIMING_CODE timing)
	{
		// Queues one request per living unit; the head is taken and the rest re-sorted after each
		// pick, so the order follows ReSortList_SpeedOrder. Called while a request runs, all of
		// them become its children in that order.
		List<MGChrParam> chrList = MGManager.BattleInfo.GetBattleSpeedListCloneAliveOnly;
		while (chrList.Count > 0)
		{
			MGChrParam chrParam = chrList[0];
			chrList.Remove(chrParam);
			SetSkillRequest(timing, chrParam);
			chrList = MGManager.BattleInfo.ReSortList_SpeedOrder(chrList);
		}
	}

	//---------------------------------------------------------------------------------
	// リクエストの処理

	private int Enqueue(System.Func<int, IEnumerator> action, bool isChild = true)
	{
		// With B and C waiting and A running, A queueing X then Y gives X, Y, B, C. Requests
		// queued while idle, or with isChild false, go to the end.
		Request req = new Request { QueID = _nextQueID++, Action = action };
		if (_isRunning && isChild)
		{
			_queue.Insert(Mathf.Min(_insertIndex, _queue.Count), req);
			_insertIndex++;
		}
		else
		{
			_queue.Add(req);
		}
		return req.QueID;
	}

	private IEnumerator RequestLoop()
	{
		while (true)
		{
			if (_queue.Count == 0)
			{
				yield return null;
				continue;
			}

			Request req = _queue[0];
			_queue.RemoveAt(0);
			_insertIndex = 0;
			_isRunning = true;
			CurrentQueID = req.QueID;
			// The action gets its own ID, so the effects it registers can carry it.
			yield return StartCoroutine(req.Action(req.QueID));
			// Runs while _isRunning is still true, so death requests become children of the
			// request whose effects caused the deaths.
			CheckDeadReserve();
			CurrentQueID = -1;
			_isRunning = false;
		}
	}

	// HPが尽きたキャラの死亡時スキルを登録し、処理後に死亡を確定させる
	private void CheckDeadReserve()
	{
		// For each unit marked DEAD_RESERVE, its NOW_DEAD skills are queued first and a second
		// request after them releases the reference taken here and clears the death state, so the
		// cleanup waits for the death skills.
		foreach (MGChrParam prm in AllUnits())
		{
			if (prm.DeadState != MGDef.UNIT_DEAD_STATE.DEAD_RESERVE)
			{
				continue;
			}
			MGChrParam dead = prm;
			dead.DeadReservedEntryedCheck();
			dead.DeadSkillRefCountUp();
			SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_DEAD, dead);
			Enqueue(id =>
			{
				dead.DeadSkillRefCountDown();
				dead.CleanUpDeadStatus();
				return Empty();
			});
		}
	}

	/// <summary>
	/// Ends at once; lets a request do plain synchronous work.
	/// </summary>
	private static IEnumerator Empty()
	{
		yield break;
	}

	//---------------------------------------------------------------------------------
	// スキル発動

	public void SetSkillRequest(MGDef.SKILL.TIMING_CODE timing, MGChrParam chr)
	{
		SetSkillRequest(timing, chr, new List<MGChrParam>());
	}

	public void SetSkillRequest(MGDef.SKILL.TIMING_CODE timing, MGChrParam chr, int uniqID)
	{
		SetSkillRequest(timing, chr, new List<MGChrParam>(), uniqID);
	}

	public void SetSkillRequest(MGDef.SKILL.TIMING_CODE timing, MGChrParam chr, MGChrParam target)
	{
		SetSkillRequest(timing, chr, new List<MGChrParam> { target });
	}

	/// <summary>
	/// A null unit is ignored, and targets are copied so later changes to the caller's list don't
	/// reach the request. A negative uniqID means the request's own QueID is used: queued as
	/// request 7, the skills run with uniqID 7.
	/// </summary>
	public void SetSkillRequest(MGDef.SKILL.TIMING_CODE timing, MGChrParam chr, List<MGChrParam> targets, int uniqID = -1)
	{
		if (chr == null)
		{
			return;
		}
		List<MGChrParam> targetList = targets != null ? new List<MGChrParam>(targets) : new List<MGChrParam>();
		Enqueue(id => ExecuteTiming(timing, chr, targetList, uniqID < 0 ? id : uniqID));
	}

	/// <summary>区分とタイミングが一致するスキルを発動する（通常攻撃は区分NONE・タイミングNONE）</summary>
	public void SetSkillRequest(MGDef.SKILL.SKILL_DIV div, MGDef.SKILL.TIMING_CODE timing, MGChrParam chr)
	{
		// Runs only the skills of this kind whose start timing matches, without the dead check at
		// entry or the check of effects the unit already holds that the timing overloads do.
		if (chr == null)
		{
			return;
		}
		Enqueue(id => ExecuteSkills(chr, div, timing, new List<MGChrParam>(), id));
	}

	// タイミングに合ったスキルの発動と、付与済み効果の発動・寿命
	private IEnumerator ExecuteTiming(MGDef.SKILL.TIMING_CODE timing, MGChrParam chr, List<MGChrParam> targets, int uniqID)
	{
		// A dead unit fires nothing except its NOW_DEAD skills.
		if (chr.IsDead && timing != MGDef.SKILL.TIMING_CODE.NOW_DEAD)
		{
			yield break;
		}

		// NONE, the normal attack timing, is never run here; it goes through the overload that
		// takes a skill kind.
		if (timing == MGDef.SKILL.TIMING_CODE.NONE)
		{
			yield break;
		}
		// Iterates a copy, so the loop does not rely on the unit's effect list staying unchanged
		// while its effects are checked.
		foreach (Skill.EntityBase entity in new List<Skill.EntityBase>(chr.SkillEntities))
		{
			entity.CheckEntityExecuteTiming(timing, targets, uniqID);
		}
		chr.RemoveSkillEntity();

		// Normal skills before abilities; charge and guardian skills are run only by ExecuteAwake
		// and ExecuteGuardian.
		foreach (MGDef.SKILL.SKILL_DIV div in new[] { MGDef.SKILL.SKILL_DIV.NONE, MGDef.SKILL.SKILL_DIV.ABILITY })
		{
			yield return StartCoroutine(ExecuteSkills(chr, div, timing, targets, uniqID));
		}
	}

	private IEnumerator ExecuteSkills(MGChrParam chr, MGDef.SKILL.SKILL_DIV div, MGDef.SKILL.TIMING_CODE timing, List<MGChrParam> targets, int uniqID)
	{
		foreach (Skill.ParsedSkillMasterBase skill in chr.GetSelectSkill(div))
		{
			if (skill.StartTiming != timing || skill.isCountOver)
			{
				continue;
			}
			// A unit killed by an earlier skill of this same loop fires none of the rest.
			if (chr.IsDead && timing != MGDef.SKILL.TIMING_CODE.NOW_DEAD)
			{
				yield break;
			}
			// 発動条件のターゲットがいなければ発動しない
			if (skill.StartFilter != null && skill.StartFilter.TargetDIV != MGDef.SKILL.TARGET_DIV.NONE
				&& MGManager.BattleInfo.GetTargetList(skill.StartFilter, chr, targets).Count == 0)
			{
				continue;
			}
			// The count is spent only when the skill actually fires, after the timing, count and
			// start filter checks.
			skill.DecrementStartCount();
			yield return StartCoroutine(ExecuteEntities(skill.GetEntityList(), targets, uniqID, false));
		}
	}

	// 効果を実行する: 対象へ付与し（AffectAction）、終了タイミングのない実行型はその場で実行を登録する
	private IEnumerator ExecuteEntities(List<Skill.EntityBase> entities, List<MGChrParam> targets, int uniqID, bool isGuardian)
	{
		// Entities run strictly one after another: each one's AffectAction finishes before it is
		// checked with timing NONE and before the next one starts.
		foreach (Skill.EntityBase entity in entities)
		{
			if (isGuardian)
			{
				entity.setGuardianFlg();
			}
			yield return StartCoroutine(entity.AffectAction(targets, uniqID));
			entity.CheckEntityExecuteTiming(MGDef.SKILL.TIMING_CODE.NONE, targets, uniqID);
		}
	}

	/// <summary>付与済み効果の実行（EntityBase.CheckEntityExecuteTiming）</summary>
	public void SetEntityRequest(Skill.EntityBase entity, List<MGChrParam> targetList, int uniqID)
	{
		// uniqID is the caller's, not the new request's, so the execution stays tied to the
		// request the effect came from.
		List<MGChrParam> targets = targetList != null ? new List<MGChrParam>(targetList) : new List<MGChrParam>();
		Enqueue(id => entity.ExecuteAction(targets, uniqID));
	}

	/// <summary>作ったスキルを指定のキューの中で対象へ発動する（MGChrParam.CreateSkillDamage）</summary>
	public void SetCreateRequest(int queID, MGChrParam chr, Skill.ParsedSkillMasterBase skill, List<MGChrParam> prmList, bool isDead)
	{
		List<MGChrParam> targets = prmList != null ? new List<MGChrParam>(prmList) : new List<MGChrParam>();
		// Queued as a child only when queID is the request now running, so it runs right after
		// that request; otherwise it goes to the end of the queue.
		Enqueue(id => ExecuteEntities(skill.GetEntityList(), targets, queID < 0 ? id : queID, false), queID == CurrentQueID);
	}

	//---------------------------------------------------------------------------------
	// 覚醒・登場・アイテム

	/// <summary>チャージが溜まったキャラの覚醒: チャージスキルを発動する</summary>
	public void SetAwakeRequest(MGChrParam prm)
	{
		Enqueue(id => ExecuteAwake(prm, id));
	}

	private IEnumerator ExecuteAwake(MGChrParam prm, int uniqID)
	{
		// A unit that died before its turn to awaken does nothing.
		if (prm.IsDead)
		{
			yield break;
		}
		prm.ChangeAwakeUnit();
		prm.setMotionStatus(MGDef.CHARA3D_MOTION.AWAKE);
		prm.PlayVoice(MGDef.CHARA_VOICE.AWAKE);
		// Both are children of this request and so run only after the charge skill's effects
		// below: NOW_AWAKE for this unit first, then STEP_CHARGE_SKILL for every living unit in
		// speed order.
		SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_AWAKE, prm);
		checkTiming(MGDef.SKILL.TIMING_CODE.STEP_CHARGE_SKILL);
		foreach (Skill.ParsedSkillMasterBase skill in prm.GetSelectSkill(MGDef.SKILL.SKILL_DIV.CHARGE))
		{
			yield return StartCoroutine(ExecuteEntities(skill.GetEntityList(), new List<MGChrParam>(), uniqID, false));
		}
	}

	/// <summary>このターンに倒れたキャラの代わりに控えのキャラを場に出す（MGBattleInfo.EntryNewCharacter）</summary>
	public void SetCharacterEntryRequest(MGChrParam deadPrm)
	{
		Enqueue(id => ExecuteEntry(deadPrm));
	}

	private IEnumerator ExecuteEntry(MGChrParam deadPrm)
	{
		MGDef.TEAM team = deadPrm.IsEnemy ? MGDef.TEAM.ENEMY : MGDef.TEAM.PLAYER;
		List<MGChrParam> reserve = deadPrm.IsEnemy ? MGManager.BattleInfo.ReserveEnemies : MGManager.BattleInfo.ReservePlayers;
		// The first living reserve of the fallen unit's side; with none left, the slot stays
		// empty.
		MGChrParam prm = reserve.Find(a => !a.IsDead);
		if (prm == null)
		{
			yield break;
		}
		MGManager.BattleInfo.DeleteReserveParam(prm, team);
		yield return StartCoroutine(MGManager.Page.SetReserveIconList(reserve, prm.IsEnemy));
		MGManager.BattleInfo.AddFieldParam(prm, team, MGDef.UNIT_ENTRY_STATE.ENTRIED);
		// The newcomer takes the fallen unit's panel.
		prm.SetFieldNumber(deadPrm.FieldNumber);
		// Made at the origin, then placed with the other units by updateRenderObjectPosition.
		MGChrParam.CreateCharacterWork(prm, Vector3.zero, MGManager.CharacterRoot);
		prm.setActive(true);
		prm.PlayVoice(MGDef.CHARA_VOICE.ENTRY);
		MGManager.StageInfo.UpdateFieldDic();
		MGManager.BattleInfo.updateRenderObjectPosition(prm.IsEnemy);
		MGManager.BattleInfo.UpdateSpeedOrderList();
		// Queued as children, so these entry skills run after this request ends, that is after
		// SetEntryComplete.
		foreach (MGDef.SKILL.TIMING_CODE timing in ENTRY_TIMINGS)
		{
			SetSkillRequest(timing, prm);
		}
		yield return MGManager.WaitTime(0.4f);
		prm.SetEntryComplete();
	}

	/// <summary>拾ったアイテムの効果: 回復とチャージ（攻撃・速度はMGSkillAffectedParamが持続で掛ける）</summary>
	public void SetItemRequest(MGChrParam prm, MGChrItemEffect item)
	{
		Enqueue(id => ExecuteItem(prm, item));
	}

	private IEnumerator ExecuteItem(MGChrParam prm, MGChrItemEffect item)
	{
		// Only HEAL and SKILL_CHAGE act here; every other type just waits the 0.2 s.
		switch ((MGDef.ITEM_TYPE)item.ItemData.EFFECT_TYPE)
		{
			case MGDef.ITEM_TYPE.HEAL:
				prm.RecoveryHp(item.ItemData.EFFECT_VALUE);
				break;
			case MGDef.ITEM_TYPE.SKILL_CHAGE:
				prm.AddChagePoint(item.ItemData.EFFECT_VALUE);
				break;
		}
		yield return MGManager.WaitTime(0.2f);
	}

	//---------------------------------------------------------------------------------
	// ガーディアン・捕獲・クロスファイア

	/// <summary>援護キャラのガーディアンスキルを発動する</summary>
	public void SetGuardianRequest(MGChrParam prm, Skill.ParsedSkillMasterBase skill)
	{
		Enqueue(id => ExecuteGuardian(prm, skill, id));
	}

	private IEnumerator ExecuteGuardian(MGChrParam prm, Skill.ParsedSkillMasterBase skill, int uniqID)
	{
		// Its effects are marked as guardian ones and get no targets; the side's ride flags are
		// cleared only once all of them are done.
		MGManager.StageInfo.setGuardianStartEffect(prm.IsEnemy);
		yield return StartCoroutine(MGManager.LWFManager.PlayLWFGuardian(prm.GUARDIAN_INFO.FILE_PATH, skill.Name, prm.IsEnemy));
		yield return StartCoroutine(ExecuteEntities(skill.GetEntityList(), new List<MGChrParam>(), uniqID, true));
		MGManager.StageInfo.ClearPanelRideFlg(prm.IsEnemy ? MGDef.TEAM.ENEMY : MGDef.TEAM.PLAYER);
	}

	/// <summary>入力された捕獲: 指定パネルの敵を、選んだアイテムの捕獲率で捕まえる</summary>
	public void SetHuntRequest()
	{
		MGManager.InputData input = MGManager.TurnInputData;
		// The input object is taken now, but its hunt fields are read only when the request runs.
		Enqueue(id => ExecuteHunt(input._huntPanel, input._huntCharacterID, input._huntItemID));
	}

	private IEnumerator ExecuteHunt(int panel, int hunterId, int itemId)
	{
		MGChrParam target = MGManager.BattleInfo.FieldEnemies.Find(a => a.FieldNumber == panel && !a.IsDead);
		API_battle_getBattleInfo.captureItemInfo item = MGManager.BattleInfo.GetHuntItemInfo(itemId);
		// Without a living target on the panel or a known item, nothing is used up.
		if (target == null || item == null)
		{
			yield break;
		}
		MGChrParam hunter = MGManager.BattleInfo.getFieldChrParam(hunterId, false);
		// The item is spent before the draw, so a failed hunt still uses it.
		item.COUNT--;

		// The ratio is a percentage: getHuntRatio returning 35 gives a 0.35 chance; a target whose
		// CanHuntFlg is false fails without a draw.
		bool isSuccess = target.CanHuntFlg && MGManager.NetworkRandom.Lottery(target.getHuntRatio(item.ITEM_EASE_CAUGHT) * 0.01f);
		target.SetCaptureCrystal(isSuccess, item);
		if (hunter != null)
		{
			hunter.setMotionStatus(isSuccess ? MGDef.CHARA3D_MOTION.HUNT_SUCCESS : MGDef.CHARA3D_MOTION.HUNT_FAIL);
		}
		if (isSuccess)
		{
			target.SetIsCapture();
			MGManager.NetworkManager.SendCapture(target, item);
			target.SetDirectDead();
			MGManager.BattleInfo.AddCurrentTurnList(target);
			yield return StartCoroutine(MGManager.LWFManager.PlayLWFCaptureSuccess(target.FILE_PATH));
		}
		// The 1 s wait comes after success and failure alike.
		yield return MGManager.WaitTime(1.0f);
	}

	/// <summary>クロスファイア: 場の味方全員で指定パネルの相手を攻撃する</summary>
	public void SetCrossfireRequest(bool isEnemy)
	{
		MGManager.InputData input = MGManager.TurnInputData;
		// The panel is read now, at queue time, unlike the hunt request.
		int panel = isEnemy ? input._cfEnemyToPlayerPanelID : input._cfPlayerToEnemyPanelID;
		Enqueue(id => ExecuteCrossfire(isEnemy, panel));
	}

	private IEnumerator ExecuteCrossfire(bool isEnemy, int panel)
	{
		List<MGChrParam> attackers = (isEnemy ? MGManager.BattleInfo.FieldEnemies : MGManager.BattleInfo.FieldPlayers)
			.FindAll(a => !a.IsDead && a.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.CROSSFIRE));
		MGChrParam target = (isEnemy ? MGManager.BattleInfo.FieldPlayers : MGManager.BattleInfo.FieldEnemies)
			.Find(a => a.FieldNumber == panel && !a.IsDead);
		MGObject_tensionGauge gauge = isEnemy ? MGManager.Page.E_TensionGauge : MGManager.Page.P_TensionGauge;
		// No unit able to join: the gauge is reset with true and no cut-in plays.
		if (attackers.Count == 0)
		{
			gauge.ResetPoint(true);
			yield break;
		}

		// The cut-in plays even when the panel holds no target; then no attacker hits.
		yield return StartCoroutine(MGManager.LWFManager.PlayLWFCrossFire(attackers, isEnemy));
		// 狙ったパネルに敵がいなければ外れ（失敗）
		foreach (MGChrParam attacker in target != null ? attackers : new List<MGChrParam>())
		{
			attacker.PlayVoice(MGDef.CHARA_VOICE.CROSSFIRE);
			// A target failing the SUFFER_CROSSFIRE check takes 0 from each attacker, yet
			// ReceiveDamage, the deal/suffer skill requests and the log entry still happen for
			// every hit.
			int damage = target.checkStatusErrorEffect(MGDef.SKILL.STATUSERROR_EFFECT.SUFFER_CROSSFIRE)
				? MGChrParam.CalcuDamage(attacker, target) : 0;
			MGChrParam.ReceiveDamage(target, damage, MGChrParam.CheckCompatibility(attacker, target), true, true);
			SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_DEAL_CROSSFIRE_DAMAGE, attacker, target);
			SetSkillRequest(MGDef.SKILL.TIMING_CODE.NOW_SUFFER_CROSSFIRE_DAMAGE, target, attacker);
			MGManager.LogManager.AddBattleLog(attacker, target, target.ITEM_NAME + "にクロスファイア\n(" + damage + ")ダメージ", MGBattleLogManager.LOG_TYPE.CROSSFIRE);
		}

		// Success means the hits left the target reserved to die; the gauge is reset with the
		// opposite of that result.
		bool isSuccess = target != null && target.IsDeadReservation;
		gauge.ResetPoint(!isSuccess);
		yield return StartCoroutine(MGManager.LWFManager.PlayLWF(isSuccess ? MGLWFManager.LWF_DIV.CROSSFIRE_SUC : MGLWFManager.LWF_DIV.CROSSFIRE_FAIL));
		foreach (MGChrParam attacker in attackers)
		{
			// The NOW_AFTER_PLAYER_ timings are used for attackers of either side.
			SetSkillRequest(isSuccess ? MGDef.SKILL.TIMING_CODE.NOW_AFTER_PLAYER_CROSS_FIRE_SUCCESS : MGDef.SKILL.TIMING_CODE.NOW_AFTER_PLAYER_CROSS_FIRE_FAILURE, attacker);
		}
	}
}
