/*
 * Picks a move for one side of a turn-based grid battle by trying each candidate on the shared
 * MGManager.BattleInfo board, scoring the result and choosing among the best. MoveCalculation
 * records starting panels and, depending on the side's ThinkRank, first plays one or two predicted
 * moves. It then calls GetBestMovePointList, which scores each allowed move and a stay option
 * through EvaluationMovePoint. That method moves the unit, scores panel filling, item pickup,
 * movement direction, attack compatibility and simulated kills, then restores the board. Each
 * partial score is scaled by GetLogicVlue, using rates picked from the PhaseLogic tables by
 * living-unit counts and adjusted by the AI user's logic data. GetBestMovePoint turns the
 * shortlist into an assault order or a random pick, and the board must be restored to backup 0 and
 * the backups destroyed at the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the state of one AI calculation at a time; its methods share _isEnemy, the start panels,
/// the current rate tables and the working-copy dictionary, so two calculations must not run
/// interleaved on one instance.
/// </summary>
public class MGAIManager
{
	/// <summary>
	/// Points per target hit, by attribute compatibility, when the side being scored attacks; the
	/// largest also counts per kill and per hero kill, so one kill is worth 3 before the rate is
	/// applied.
	/// </summary>
	const float SUPERIORITY_EVALUATION_POINT_3 = 3;
	const float SUPERIORITY_EVALUATION_POINT_2 = 2;
	const float SUPERIORITY_EVALUATION_POINT_1 = 0.5f;
	/// <summary>
	/// Negative mirrors of the points above, used when the opposing side attacks or when own units
	/// or the own hero fall.
	/// </summary>
	const float INFERIOR_EVALUATION_POINT_3 = -3;
	const float INFERIOR_EVALUATION_POINT_2 = -2;
	const float INFERIOR_EVALUATION_POINT_1 = -0.5f;
	/// <summary>
	/// Remaining HP percentage bands for heal items: at or below 30 scores 3, at or below 50 scores
	/// 2, at or below 70 scores 0.5, and above that 0.
	/// </summary>
	const float REMAIN_HP_DANGER_LEVEL_3 = 30;
	const float REMAIN_HP_DANGER_LEVEL_2 = 50;
	const float REMAIN_HP_DANGER_LEVEL_1 = 70;

	//フェイズで設定されるニューロンデータ//

	private Dictionary<MGChrParam, ChrPraData> _chrPrmDic = new Dictionary<MGChrParam, ChrPraData>();		//キャラクターのパラメーター
	/// <summary>
	/// Set at the start of MoveCalculation; it picks which user's MindNum, random rates and logic
	/// data drive the whole calculation, and which side counts as attacker when unit counts are
	/// mapped to a phase.
	/// </summary>
	private bool _isEnemy;					//敵がAIになるかどうか
	private MGUserParam _enemyUserParam;	//敵ユーザーのパラメーター
	private MGUserParam _playerUserParam;	//プレイヤーユーザーのパラメーター
	/// <summary>
	/// Deck ID to panel index of each living unit when MoveCalculation started; EvaluationMovePoint
	/// compares current panels against these to count horizontal and vertical moves.
	/// </summary>
	private Dictionary<int, int> _enemyStartIndex;	//開始時の敵のパネルインデックス
	private Dictionary<int, int> _playerStartIndex;	//開始時の味方のパネルインデックス
	/// <summary>
	/// Stay-in-place candidate from the AI side's own list, recorded by the last
	/// GetBestMovePointList call that ranked that side; GetBestMovePoint drops the assault when its
	/// Point is negative, that is when even standing still scores badly.
	/// </summary>
	private ChrMovePoint _stableMovePoint;
	/// <summary>
	/// Scratch holder for each partial score in EvaluationMovePoint; it is reset or overwritten
	/// before each use, so nothing carries over between candidates.
	/// </summary>
	private float _tmpPoint;

	//33

	public Dictionary<LogicType, int> PhaseLogic33 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF, 0 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 0 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL,-50 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF, 0 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 0 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 100 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 100 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 100 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//22
	public Dictionary<LogicType, int> PhaseLogic22 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF, 0 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 0 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL, 0 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF, 0 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 0 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 100 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 100 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 100 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//32
	public Dictionary<LogicType, int> PhaseLogic32 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF, 0 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 0 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL,-30 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF, 0 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 0 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 100 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 100 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 100 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//23
	public Dictionary<LogicType, int> PhaseLogic23 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF, 0 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 0 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL, 0 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF, 0 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 0 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 100 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 100 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 100 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//31
	public Dictionary<LogicType, int> PhaseLogic31 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF,-50 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF,0},	//アイテムデバフ
		{ LogicType.ITEM_HEAL, -20 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF,-50 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 0 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 80 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 400 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 100 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//13
	public Dictionary<LogicType, int> PhaseLogic13 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF, 0 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 50 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL, 0 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF, 0 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 50 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 80 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 400 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 100 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//21
	public Dictionary<LogicType, int> PhaseLogic21 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF,-50 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 0 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL, 0 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF,-50 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 0 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 0 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 100 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 100 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 400 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//12
	public Dictionary<LogicType, int> PhaseLogic12 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF, 0 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 50 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL, 0 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF, 0 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 50 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 50 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 100 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 100 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 400 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};
	//11
	public Dictionary<LogicType, int> PhaseLogic11 = new Dictionary<LogicType, int> {
		{ LogicType.SET_DAMAGE,50 },		//与ダメ
		{ LogicType.GET_DAMAGE,50 },	//被ダメ
		{ LogicType.ITEM_BUFF,-50 },	//アイテムバフ
		{ LogicType.ITEM_DEBUFF, 50 },	//アイテムデバフ
		{ LogicType.ITEM_HEAL, 0 },	//回復アイテム
		{ LogicType.ITEM_SKILL, 0 },	//アイテムスキルゲージ回復
		{ LogicType.SKILL_GET_BUFF,-50 },	//自分のアクティブスキルバフ
		{ LogicType.SKILL_GET_DEBUFF, 50 },	//自分のアクティブスキルデバフ
		{ LogicType.SKILL_GET_HEAL, 0 },	//自分アクティブスキルヒール
		{ LogicType.SKILL_SET_DEBUFF, 0 },	//自分アクティブスキルデバフ
		{ LogicType.FILL_PANEL, 80 },	//陣地爆撃
		{ LogicType.DONT_MOVE, 0 },	//動かない
		{ LogicType.MOVE_HORIZONTAL, 0 },	//横に動く
		{ LogicType.MOVE_VERTICAL, 0 },	//縦に動く
		{ LogicType.DOWN_ENEMY, 400 },	//敵撃破時
		{ LogicType.DOWN_ALLY, 400 },	//味方撃破時
		{ LogicType.DOWN_ENEMY_HERO, 400 },	//敵ヒーロー撃破時
		{ LogicType.DOWN_MY_HERO, 400 },	//自分てヒーロー撃破時
	};

	/// <summary>
	/// Rate tables in force for the current calculation, one for the AI side as attacker and one
	/// for its opponent as defender; they are emptied in MoveCalculation and refilled together by
	/// GetLogicVlue, so unit counts are read once, when the first candidate is scored.
	/// </summary>
	private Dictionary<LogicType, int> _currentAttackerLogic = new Dictionary<LogicType, int>();
	private Dictionary<LogicType, int> _currentDefenderLogic = new Dictionary<LogicType, int>();

	/// <summary>
	/// Reads MGManager.BattleData.BattleInfo directly, so the battle data must exist when the
	/// manager is constructed.
	/// </summary>
	public MGAIManager()
	{
		_enemyUserParam = new MGUserParam(MGManager.BattleData.BattleInfo.enemyPlayerInfo);
		_playerUserParam = new MGUserParam(MGManager.BattleData.BattleInfo.myInfo);
	}

	public MGUserParam EnemyUserParam
	{
		get { return _enemyUserParam; }
	}

	public MGUserParam PlayerUserParam
	{
		get { return _playerUserParam; }
	}

	///<summary>
	///最善手を紐解く
	///</summary>
	public ChrMovePoint MoveCalculation(bool isEnemy)
	{
		// Emptying the attacker table makes GetLogicVlue rebuild both tables from this turn's unit
		// counts.
		_currentAttackerLogic.Clear ();
		_currentDefenderLogic.Clear ();

		List<ChrMovePoint> tmpMovePointList = new List<ChrMovePoint>();
		int backupIndex = 0;
		// Assault availability defaults to the player's tension gauge and is replaced by the enemy
		// gauge below when the enemy side is computed.
		bool enableAssault = MGManager.Page.P_TensionGauge.IsAvailable;
		int enemySelectCount = 0;

		//開始時のパネルを保持する

		_playerStartIndex = new Dictionary<int, int>();
		_enemyStartIndex = new Dictionary<int, int>();
		// Only living units are recorded; a dead unit has no entry, so no start panel is found for
		// it and no movement is counted.
		foreach(MGChrParam playerParam in MGManager.BattleInfo.FieldPlayers)
		{
			if (playerParam.IsDead) continue;
			_playerStartIndex.Add(playerParam.DeckID, playerParam.FieldNumber);
		}
		foreach(MGChrParam playerParam in MGManager.BattleInfo.FieldEnemies)
		{
			if (playerParam.IsDead) continue;
			_enemyStartIndex.Add(playerParam.DeckID, playerParam.FieldNumber);
		}

		//考えるレベルよって計算方式を変える
		_isEnemy = isEnemy;
		// The side being computed sets the lookahead depth: rank 1 scores only its own moves, rank
		// 2 first predicts one opponent move, and rank 3 predicts its own move and then the
		// opponent's answer to it.
		int difficulty = PlayerUserParam.ThinkRank;
		if (isEnemy)
		{
			difficulty = EnemyUserParam.ThinkRank;
			enableAssault = MGManager.Page.E_TensionGauge.IsAvailable;
		}

		switch(difficulty)
		{
		//考えないときはなにもしない
		case 1:
			// No lookahead: backupIndex and enemySelectCount stay 0, so the final step scores from
			// backup 0 and any MindNum above 0 lets an available assault through.
			break;

		case 2:
			//一手目

			backupIndex = 1;
			// Backup 0 holds the real board; the opponent's move is scored against it and then
			// played, and the final step saves that altered board as backup 1.
			MGManager.BattleInfo.saveCharaFieldBackup(0);
			// The opponent is scored with isAttacker false, so its rates and random rate come from
			// the AI user's read-side data, and assault is never allowed for the predicted
			// opponent.
			tmpMovePointList = GetBestMovePointList(0, !isEnemy, false);
			ChrMovePoint firstMoveChr = GetBestMovePoint(0,!isEnemy,tmpMovePointList,false,0);
			// Size of the opponent's shortlist; a count at or below MindNum lets GetBestMovePoint
			// choose an assault.
			enemySelectCount = tmpMovePointList.Count;
			MGManager.BattleInfo.moveCharacter(firstMoveChr.DeckID, !isEnemy, firstMoveChr.PanelIndex,true);
			break;

		case 3:
			ChrMovePoint bestMove = null;
			//某ユーザーの一手目

			backupIndex = 2;
			// Own move is predicted first and played on the real board after it is saved as backup
			// 0.
			MGManager.BattleInfo.saveCharaFieldBackup(0);
			tmpMovePointList = GetBestMovePointList(0, isEnemy, true);
			bestMove = GetBestMovePoint(0,isEnemy,tmpMovePointList,enableAssault,0);
			MGManager.BattleInfo.moveCharacter(bestMove.DeckID, isEnemy, bestMove.PanelIndex,true);

			//某ユーザーの二手目

			MGManager.BattleInfo.saveCharaFieldBackup(1);
			// The opponent's answer is scored against the board holding the predicted own move,
			// saved as backup 1.
			tmpMovePointList = GetBestMovePointList(1, !isEnemy, false);
			bestMove = GetBestMovePoint(1,!isEnemy,tmpMovePointList,false,0);
			enemySelectCount = tmpMovePointList.Count;
			// The predicted own move is undone, so the final step scores the AI's real options on
			// a board with only the opponent's predicted answer applied.
			MGManager.BattleInfo.restoreCharaFieldBackup(0);
			MGManager.BattleInfo.moveCharacter(bestMove.DeckID, !isEnemy, bestMove.PanelIndex,true);
			break;
		}



		//最後の一手を、計算して移動する

		MGManager.BattleInfo.saveCharaFieldBackup(backupIndex);
		// The backup at backupIndex now holds the board after any predicted moves; each candidate
		// evaluation restores to it, so all candidates start from the same position.
		tmpMovePointList = GetBestMovePointList(backupIndex, isEnemy, true);
		ChrMovePoint result = GetBestMovePoint(backupIndex, isEnemy, tmpMovePointList, enableAssault, enemySelectCount);
		// Restoring backup 0 undoes every predicted move and returns the real position before the
		// backups are discarded.
		MGManager.BattleInfo.restoreCharaFieldBackup(0);
		MGManager.BattleInfo.destroyCharaFieldBackup();

		return result;
		
	}

	/// <summary>
	/// Writes one debug line describing a chosen move.
	/// </summary>
	private void InputDataLog(ChrMovePoint data)
	{
		string log = string.Format("NPC:{0} DECK_ID:{1} PANEL_INDEX:{2}", data.IsEnemy, data.DeckID, data.PanelIndex);
		AppDebug.Log(log);
	}



	//パネルロジックの計算
	private void phaseLogicCalculation()
	{
		// Counts living units per side from the real field lists, not from the simulated working
		// copies.
		int myUnitCount = 0;
		int enemyUnitCount = 0;

		foreach(MGChrParam playerParam in MGManager.BattleInfo.FieldPlayers)
		{
			if (playerParam.IsDead) continue;
			myUnitCount ++;
		}
		foreach(MGChrParam playerParam in MGManager.BattleInfo.FieldEnemies)
		{
			if (playerParam.IsDead) continue;
			enemyUnitCount ++;
		}

		// The AI side is always the attacker: with 3 enemies, 2 players and the enemy computing,
		// the attacker table comes from phase 32 and the defender table from phase 23.
		int attackerCount = myUnitCount;
		int defenderCount = enemyUnitCount;
		if (_isEnemy)
		{
			attackerCount = enemyUnitCount;
			defenderCount = myUnitCount;
		}

		_currentAttackerLogic = getPhaseLogic(attackerCount,defenderCount,true);
		_currentDefenderLogic = getPhaseLogic(defenderCount,attackerCount,false);
	}
	/// <summary>
	/// Scales a raw score by the factor (100 + rate) / 100 for its LogicType, so rate 50 turns 2
	/// into 3, rate -50 turns 2 into 1 and rate 400 multiplies by 5; a missing key is logged and
	/// leaves the score unchanged.
	/// </summary>
	private float GetLogicVlue(float evaluationPoint,LogicType targetLogicType,bool isAttacker)
	{
		int rate = 0;
		// Lazy fill: the first score that needs a rate builds both tables for the rest of the
		// calculation.
		if (_currentAttackerLogic.Count == 0) phaseLogicCalculation ();

		if (isAttacker) {
			if (_currentAttackerLogic.ContainsKey (targetLogicType)) {
				rate = _currentAttackerLogic [targetLogicType];
			} else {
				AppDebug.Log ("atk not exits key:" + targetLogicType.ToString ());
			}
		} else {
			if (_currentDefenderLogic.ContainsKey (targetLogicType)) {
				rate = _currentDefenderLogic [targetLogicType];
			} else {
				AppDebug.Log ("def not exits key:" + targetLogicType.ToString ());
			}
		}
		evaluationPoint *= (100 + rate)/100f;
		return evaluationPoint;
	}

	//攻撃者の人数によってロジックを選んで返す
	private Dictionary<LogicType,int> getPhaseLogic(int attackerUnitCount,int defenderUnitCount,bool isAttacker)
	{
		// Empty by default, so the copied base table is returned unchanged when the user has no
		// logic data.
		List<API_battle_getBattleInfo.logicInfo> logicList = new List<API_battle_getBattleInfo.logicInfo> ();
		Dictionary<LogicType, int> resultLogic;
		int phaseType = 0;
		//ロジックを設定

		if (attackerUnitCount == 1) {
			// Phase numbers read as attacker count then defender count; any count other than 1 or
			// 2 falls into the 3 row or column, so 0 units or more than 3 map like 3.
			switch (defenderUnitCount) {
			case 1:
				// A copy is returned, so the current tables never share an instance with the
				// public PhaseLogic tables.
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic11);
				phaseType = 11;
				break;
			case 2:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic12);
				phaseType = 12;
				break;
			default:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic13);
				phaseType = 13;
				break;
			}

		} else if (attackerUnitCount == 2) {
			switch (defenderUnitCount) {
			case 1:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic21);
				phaseType = 21;
				break;
			case 2:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic22);
				phaseType = 22;
				break;
			default:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic23);
				phaseType = 23;
				break;
			}
		} else {
			switch (defenderUnitCount) {
			case 1:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic31);
				phaseType = 31;
				break;
			case 2:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic32);
				phaseType = 32;
				break;
			default:
				resultLogic = new Dictionary<LogicType, int> (this.PhaseLogic33);
				phaseType = 33;
				break;
			}
		}

		//タイプ別データを取得

		if (_isEnemy && _enemyUserParam.LogicData != null) 
		{
			// Attacker rates come from the user's own logic list; defender rates, used when
			// predicting the opponent, come from the read-side list.
			if (isAttacker) {
				logicList = _enemyUserParam.LogicData;
			} else {
				logicList = _enemyUserParam.LogicDataRead;
			}

		}
		else if (!_isEnemy && _playerUserParam.LogicData != null)
		{
			if (isAttacker) {
				logicList = _playerUserParam.LogicData;
			} else {
				logicList = _playerUserParam.LogicDataRead;
			}
		}

		//現在の状態を加算

		if (logicList.Count > 0) 
		{
			// The first entry whose PHASE_DIV equals the phase number wins, and its values are
			// added to the base rates key by key, so a base of 100 and an adjustment of -30 give a
			// rate of 70.
			foreach (API_battle_getBattleInfo.logicInfo data in logicList) {
				if (data.PHASE_DIV == phaseType) {
					return new Dictionary<LogicType, int> {
						{ LogicType.DONT_MOVE,resultLogic[LogicType.DONT_MOVE] + data.DONT_MOVE},	//動かない
						{ LogicType.MOVE_HORIZONTAL, resultLogic[LogicType.MOVE_HORIZONTAL] + data.MOVE_HORIZONTAL },	//横に動く
						{ LogicType.MOVE_VERTICAL, resultLogic[LogicType.MOVE_VERTICAL] + data.MOVE_VERTICAL },	//縦に動く
						{ LogicType.DOWN_ALLY, resultLogic[LogicType.DOWN_ALLY] + data.DOWN_ALLY },	//味方撃破時
						{ LogicType.DOWN_ENEMY, resultLogic[LogicType.DOWN_ENEMY] + data.DOWN_ENEMY },	//敵撃破時
						{ LogicType.DOWN_ENEMY_HERO, resultLogic[LogicType.DOWN_ENEMY_HERO] + data.DOWN_ENEMY_HERO },	//敵ヒーロー撃破時
						{ LogicType.DOWN_MY_HERO, resultLogic[LogicType.DOWN_MY_HERO] + data.DOWN_MY_HERO },	//自分てヒーロー撃破時
						{ LogicType.FILL_PANEL, resultLogic[LogicType.FILL_PANEL] + data.FILL_PANEL },	//陣地爆撃
						{ LogicType.GET_DAMAGE, resultLogic[LogicType.GET_DAMAGE] + data.GET_DAMAGE },	//被ダメ
						{ LogicType.ITEM_BUFF, resultLogic[LogicType.ITEM_BUFF] + data.ITEM_BUFF },	//アイテムバフ
						{ LogicType.ITEM_DEBUFF, resultLogic[LogicType.ITEM_DEBUFF] + data.ITEM_DEBUFF },	//アイテムデバフ
						{ LogicType.ITEM_HEAL, resultLogic[LogicType.ITEM_HEAL] + data.ITEM_HEAL },	//回復アイテム
						{ LogicType.ITEM_SKILL, resultLogic[LogicType.ITEM_SKILL] + data.ITEM_SKILL },	//アイテムスキルゲージ回復
						{ LogicType.SET_DAMAGE, resultLogic[LogicType.SET_DAMAGE] + data.SET_DAMAGE },	//与ダメ
						{ LogicType.SKILL_GET_BUFF, resultLogic[LogicType.SKILL_GET_BUFF] + data.SKILL_GET_BUFF },	//自分のアクティブスキルバフ
						{ LogicType.SKILL_GET_DEBUFF, resultLogic[LogicType.SKILL_GET_DEBUFF] + data.SKILL_GET_DEBUFF },	//自分のアクティブスキルデバフ
						{ LogicType.SKILL_GET_HEAL, resultLogic[LogicType.SKILL_GET_HEAL] + data.SKILL_GET_HEAL },	//自分アクティブスキルヒール
						{ LogicType.SKILL_SET_DEBUFF, resultLogic[LogicType.SKILL_SET_DEBUFF] + data.SKILL_SET_DEBUFF },	//自分アクティブスキルデバフ
					};

				}
			}
		}
		// No matching entry: the base table for the phase is used as it is.
		return resultLogic;
	}

	///<summary>
	///移動先を返す (開始時の状態を配置する)
	///</summary>
	private ChrMovePoint GetBestMovePoint(int backupIndex,bool isEnemy,List<ChrMovePoint> movePointList,bool enableAssault,int enemySelectCount = 0)
	{
		// MindNum is taken from the AI user even when the move being chosen is the opponent's
		// prediction.
		int mindNum = 1;
		List<MGChrParam> checkEnemies;
		MGChrParam crossFireTargetPlayer = null;	//神経質フェイズ判定
		int thinkRank = 0;							//NPC識別値

		//敵味方の区別

		if (isEnemy)
		{
			// The side opposing the mover supplies the assault targets.
			checkEnemies = MGManager.BattleInfo.FieldPlayers;
		}
		else
		{
			checkEnemies = MGManager.BattleInfo.FieldEnemies;
		}

		//NPC時フェイズ管理

		if (_isEnemy)
		{
			mindNum = _enemyUserParam.MindNum;
			thinkRank = _enemyUserParam.ThinkRank;

		}
		else
		{
			mindNum = _playerUserParam.MindNum;
			thinkRank = _playerUserParam.ThinkRank;
		}

		//強襲不可

		if (_stableMovePoint != null && _isEnemy == isEnemy && enableAssault && _stableMovePoint.Point < 0) enableAssault = false;

		//相手が神経質フェイズの時は攻撃しない

		if (enableAssault && mindNum > 0 && enemySelectCount <= mindNum) {

			//どのキャラを狙うかを決める(ヒーロー優先、HP高めを優先、同じなら攻撃力に依る。)

			foreach (MGChrParam player in checkEnemies) {
				if (player.IsDead)
					continue;
				// A living hero is taken at once and ends the search; otherwise the living unit
				// with the most current HP wins, ties go to higher ATK, and on a full tie the
				// earlier unit stays, so HP 80 ATK 10 followed by HP 80 ATK 12 picks the second.
				if (player.IsHero) {
					crossFireTargetPlayer = player;
					break;
				} else if (crossFireTargetPlayer == null) {
					crossFireTargetPlayer = player;
				} else if (player.HpNow > crossFireTargetPlayer.HpNow) {
					crossFireTargetPlayer = player;
				} else if (player.HpNow == crossFireTargetPlayer.HpNow && player.ATK > crossFireTargetPlayer.ATK) {
					crossFireTargetPlayer = player;
				}
			}

			//神経質時選択ロジック

			if (crossFireTargetPlayer != null) {
				// The top-scored entry carries the assault; its own deck and panel stay as they
				// are and the target's panel becomes its cross-fire index.
				movePointList [0].SetCrossFire (crossFireTargetPlayer.FieldNumber);
				return movePointList [0];
			}

		} 

		// Without an assault, an entry of the shortlist is drawn at random; the list is never
		// empty, because GetBestMovePointList always keeps at least one candidate.
		int selectIndex = 0;
		if (movePointList.Count > 1)
			selectIndex = UnityEngine.Random.Range (0, movePointList.Count-1);
		return movePointList [selectIndex];

	}

	///<summary>
	///最善手のリストを返す
	///</summary>
	private List<ChrMovePoint> GetBestMovePointList(int backupIndex,bool isEnemy, bool isAttacker)
	{
		// Builds the ranked shortlist for one side, scoring every candidate against the board
		// saved at backupIndex.
		List<ChrMovePoint> resultList = new List<ChrMovePoint> ();
		List<ChrMovePoint> selectList = new List<ChrMovePoint> ();
		int randomRate = 0;

		//初期化

		_stableMovePoint = null;

		//ランダム選択率

		if (_isEnemy) {
			if (isEnemy) {
				// The AI user's RandomRate applies to its own side and RandomRateRead to the
				// predicted side; a rate of 0 or less leaves only the top move.
				randomRate = _enemyUserParam.RandomRate;
			} else {
				randomRate = _enemyUserParam.RandomRateRead;
			}
		} else {
			if (!isEnemy) {
				randomRate = _playerUserParam.RandomRate;
			} else {
				randomRate = _playerUserParam.RandomRateRead;
			}
		}
			
		//対象陣営を取得

		List<MGChrParam> checkEnemies;
		int paneBeforeWaitCount = 0;
		// The side being moved, and how many turns in a row that side has waited.
		if (isEnemy)
		{
			checkEnemies = MGManager.BattleInfo.FieldEnemies;
			paneBeforeWaitCount = MGManager.BattleInfo.EnemyWaitCount;
		}
		else
		{
			checkEnemies = MGManager.BattleInfo.FieldPlayers;
			paneBeforeWaitCount = MGManager.BattleInfo.PlayerWaitCount;
		}

		//連続待機数に応じてここの解析を飛ばすか判定する
		if (isAttacker || paneBeforeWaitCount < 2) {
			// Skipped when predicting a defender that has waited two or more times in a row, which
			// leaves only the stay candidate; units that fail the move status check are also left
			// out.
			foreach (MGChrParam enemy in checkEnemies) {
				if (enemy.IsDead)
					continue;

				//移動に制限がかかっている人はスルー

				if (!enemy.checkStatusErrorEffect (MGDef.SKILL.STATUSERROR_EFFECT.MOVE))
					continue;

				// Each movable panel other than the unit's current one becomes a candidate, scored
				// by simulating that move.
				List<int> panels = MGManager.StageInfo.getMovableFieldIndexList (enemy.FieldNumber, isEnemy);

				foreach (int panel in panels) {
					if (enemy.FieldNumber != panel) {
						resultList.Add (new ChrMovePoint (enemy.DeckID, panel, EvaluationMovePoint (enemy.DeckID, enemy.IsEnemy, panel, backupIndex, isAttacker), isEnemy, false));
					}
				}
			}
		} else {
			// Skip branch: the defender is read as standing still.
			string debugStr = string.Format("連続待機数が{0}のため、相手の手を待機として読む",paneBeforeWaitCount);
			AppDebug.Log (debugStr);
		}

		//その場待機を候補に入れる

		resultList.Add(new ChrMovePoint(0,-1,EvaluationMovePoint(0,isEnemy,-1,backupIndex,isAttacker),isEnemy,false));

		//リストの最善手をしぼる

		if (resultList.Count > 1) {
			// Highest Point first.
			resultList.Sort (
				delegate(ChrMovePoint a, ChrMovePoint b) {
					return b.Point.CompareTo(a.Point);
				}
			);
		}

		//全てのMovePointのRatioを生成

		if (resultList.Count > 1) {
			// PointRatio places each candidate between best (0) and worst (1): points 6, 3 and 0
			// give ratios 0, 0.5 and 1, and a random rate of 50 keeps the first two.
			float maxPoint = resultList [0].Point;
			float maxRange = maxPoint - resultList [resultList.Count - 1].Point;
			foreach (ChrMovePoint data in resultList) {
				data.PointRatio = (maxPoint - data.Point) / maxRange;
				//ランダム選択率から一定のもののみ、候補に残して他のを返す

				if (randomRate > 0 && data.PointRatio <= randomRate / 100f) {
					// If all points are equal, maxRange is 0 and every ratio is NaN, which fails
					// this test, so the fallback below keeps only the first entry.
					selectList.Add (data);
				}

				// Only a list for the AI's own side records its stay candidate.
				if (data.IsStable && _isEnemy == isEnemy) _stableMovePoint = data;
			}

			// Guarantees one entry; since the list is sorted and ratios rise down the list, the
			// shortlist always starts with the best-scored move.
			if (selectList.Count == 0) {
				selectList.Add (resultList [0]);
			}
			
		} else {
			//候補がひとつの場合はそれを候補リストに突っ込んで終了

			selectList = resultList;
		}

		return selectList;

	}

	///<summary>
	///指定のパネルの優劣を点数で返す
	///</summary>
	private float EvaluationMovePoint(int deckID,bool isEnemy,int panelIndex,int backupIndex,bool isAttacker)
	{
		// Scores one candidate: moves the unit on the shared board, reads the resulting position,
		// adds every partial score and restores backupIndex before returning.
		float result = 0;
		MGDef.ITEM_TYPE itemType = MGDef.ITEM_TYPE.NONE;

		//便利にするためのDictionary

		int nextRank = 1;		//アイテム効果 1:弱 2:中 3:強
		// nextRank stays 1, so a buff item scores 0.5 and a debuff item -0.5 before rates.
		int currentRank = 0;	//今持ってるアイテム効果(ゲージ増加の場合はゲージ残り)
		int maxRank = 0;		//アイテムの最大塊
		float remainHpRatio = 0;		//あと何％HPが残ってるか

		// Counts own units standing on panels for which isRidePanel returns false.
		int fieldMyCount = 0;			//行動終了時に味方の残りユニット数
		int attakcMoveVerticalCount = 0;	//上下移動回数
		int attackMoveHolizonalCount = 0;	//左右移動回数

		//開始時のパネルを取得する

		Dictionary<int,int> startIndex;
		// Start panels of the side being scored.
		if (isEnemy) startIndex = _enemyStartIndex;
		else startIndex = _playerStartIndex;

		//行動する

		_chrPrmDic.Clear ();
		// Deck ID 0 or panel -1 marks the stay candidate, which evaluates the board unchanged.
		if (deckID > 0 && panelIndex != -1) MGManager.BattleInfo.moveCharacter (deckID, isEnemy, panelIndex,true);
		//ダメージの行動前を取得

		//前計算で詰まる関係上、生存キャラをコピーしてエネミーリストを生成
		foreach (MGChrParam enemyParam in MGManager.BattleInfo.GetBattleSpeedListClone) {
			// Each living unit gets a working HP copy; the simulated fight below damages only
			// these copies.
			if (enemyParam.IsDead)
				continue;

			//前データの作成

			_chrPrmDic.Add (enemyParam, new ChrPraData (enemyParam));

			//敵、味方別にパネル効果を探す

			if (isEnemy == enemyParam.IsEnemy) {
				if (!MGManager.StageInfo.isRidePanel (enemyParam.FieldNumber, isEnemy))
					fieldMyCount += 1;

				//このキャラで、取れるマスだった時は、アイテムフェイズへ

				if (MGManager.StageInfo.getItemEffectType (enemyParam.FieldNumber, isEnemy) != MGDef.ITEM_TYPE.NONE) {
					// If several own units stand on item panels, the last one in speed order
					// decides the item type and ranks.
					itemType = MGManager.StageInfo.getItemEffectType (enemyParam.FieldNumber, isEnemy);
					currentRank = enemyParam.ChangePoint;
					maxRank = enemyParam.GetMaxChargeCount ();
					remainHpRatio = (float)enemyParam.HpNow / (float)enemyParam.HpMax;
				}

				//比較して上下左右の移動を確認する

				if (startIndex.ContainsKey (enemyParam.DeckID) && startIndex [enemyParam.DeckID] != enemyParam.FieldNumber) {
					// A move counts as horizontal when it stays in the same row and as vertical
					// when it stays in the same column; a diagonal move counts as neither.
					if (isMoveHorizontal (startIndex [enemyParam.DeckID], enemyParam.FieldNumber))
						attackMoveHolizonalCount += 1;
					if (isMoveVertical (startIndex [enemyParam.DeckID], enemyParam.FieldNumber))
						attakcMoveVerticalCount += 1;
				}
			}
		}

		//フェイズ計算

		_tmpPoint = 0f;

		//陣地爆破フェイズ
		if (fieldMyCount > 0) {
			// Only 1 or 2 such units add a score.
			_tmpPoint = EvaluationFillPanel (fieldMyCount, isAttacker);
			result += _tmpPoint;
		}

		//アイテムフェイズ計算

		_tmpPoint = 0f;
		// Item types not listed here score 0.
		switch (itemType) {
		//バフ系
		case MGDef.ITEM_TYPE.ATK_UP:
		case MGDef.ITEM_TYPE.SPD_UP:
			_tmpPoint = EvaluataionItemBuff(nextRank,isAttacker);
			break;

		//デバフ系
		case MGDef.ITEM_TYPE.ATK_DOWN:
		case MGDef.ITEM_TYPE.SPD_DOWN:
			_tmpPoint = EvaluationItemDebuff (nextRank, isAttacker);
			break;

		//ゲージ系
		case MGDef.ITEM_TYPE.SKILL_CHAGE:
			// The count is GetMaxChargeCount minus ChangePoint; 5 and 3 give 2, which scores 2.
			_tmpPoint = EvaluationItemSkill (maxRank - currentRank, isAttacker);
			break;

		//回復系
		case MGDef.ITEM_TYPE.HEAL:
			_tmpPoint = EvaluationItemHeal (remainHpRatio, isAttacker);
			break;

		}
		result += _tmpPoint;

		//移動回数の評価フェイズへ

		_tmpPoint = EvaluationMoveVertical(attakcMoveVerticalCount, isAttacker);
		result += _tmpPoint;

		_tmpPoint = EvaluationMoveHorizontal(attackMoveHolizonalCount, isAttacker);
		result += _tmpPoint;

		//攻撃フェイズ計算

		float enemyDmg = 0;			//自分が与えるダメージ
		float myDmg = 0;			//自分が受けるダメージ

		//敵系ダメージ判定
		foreach(MGChrParam checkPrm in this._chrPrmDic.Keys)
		{
			// Own units score as dealers with positive points under SET_DAMAGE, opposing units
			// with negative points under GET_DAMAGE; damage builds up on the working copies, so a
			// unit killed by an earlier attacker neither attacks nor is targeted later.
			if (checkPrm.IsEnemy == isEnemy)
			{
				//自分
				myDmg += EvaluationDamage(checkPrm,true,isAttacker);
			}
			else
			{
				//敵
				enemyDmg += EvaluationDamage(checkPrm,false,isAttacker);
			}
		}

		result += enemyDmg;
		result += myDmg;

		//撃破云々
		int deadEnemy = 0;
		int deadPlayer = 0;

		// Dead entries are only those killed in this simulation, since only living units were
		// added.
		foreach (ChrPraData prm in this._chrPrmDic.Values) {
			if (prm.IsDead) {
				//AttackTeam
				if (prm.IsEnemy == isEnemy) {
					deadPlayer++;

					// Losing the own hero adds -3 and killing an opposing hero adds 3, each scaled
					// by its hero rate.
					if (prm.IsHero) {
						_tmpPoint = 0f;
						_tmpPoint = EvaluationHeroKilled (isAttacker);
						result +=  _tmpPoint;
					}
				} else {
					deadEnemy++;

					if (prm.IsHero) {
						_tmpPoint = 0f;
						_tmpPoint = EvaluationHeroKill (isAttacker);
						result += _tmpPoint;
					}
				}
			}
		}

		//撃破評価を計算

		_tmpPoint = 0f;
		// Each kill adds 3 and each own loss -3 before rates, so one kill at a DOWN_ENEMY rate of
		// 400 gives 15.
		_tmpPoint = EvaluationKillCount (deadEnemy, isAttacker);
		result += _tmpPoint;

		_tmpPoint = 0f;
		_tmpPoint = EvaluationKilledCount (deadPlayer, isAttacker);
		result += _tmpPoint;

		// Restoring here lets the next candidate start from the same board.
		MGManager.BattleInfo.restoreCharaFieldBackup (backupIndex);

		return result;
	}

	/// <summary>
	/// Panels form rows of three: indices 3 and 5 both lie in row 1, so a move from 3 to 5 is
	/// horizontal; integer division already floors non-negative indices.
	/// </summary>
	private static bool isMoveHorizontal(int prevPanelIndex,int afterPanelIndex)
	{
		return (Mathf.Floor(prevPanelIndex / 3) == Mathf.Floor(afterPanelIndex / 3));
	}
	/// <summary>
	/// Same-column test: indices 1 and 7 both leave remainder 1.
	/// </summary>
	private static bool isMoveVertical(int prevPanelIndex,int afterPanelIndex)
	{
		return (prevPanelIndex%3 ==  afterPanelIndex%3);
	}

	//攻撃者のパラメーターから、パネル状況を踏まえた対象へのダメージを測る	
	private float EvaluationDamage(MGChrParam atkPrm,bool atkFlg, bool isAttacker)
	{
		// Only the first skill's first entity decides the targets; a unit with no selected skill
		// or an empty entity list scores 0.
		float result = 0f;
		LogicType logicType = (atkFlg) ? LogicType.SET_DAMAGE : LogicType.GET_DAMAGE;

		// A unit killed earlier in this simulation no longer attacks.
		if (_chrPrmDic [atkPrm].IsDead) {
			return result;
		}

		//攻撃対象を求める

		List<MGChrParam> targetList = new List<MGChrParam>();
		List<Skill.ParsedSkillMasterBase> skillList = atkPrm.GetSelectSkill(MGDef.SKILL.SKILL_DIV.NONE);
		if(skillList.Count > 0)
		{
			//スキルは一枚目で計算が走る

			List<Skill.EntityBase> entityList = skillList[0].GetEntityList();
			if(entityList.Count <= 0) return result;
			Skill.TargetFilter atkTargetFilter = atkPrm.skillTargetCorrection(new Skill.TargetFilter(entityList[0].AttachTargetFilter));
			targetList = MGManager.BattleInfo.GetTargetList(atkTargetFilter, atkPrm, new List<MGChrParam>(), true, true);
		}

		//ダメージと相性を評価する
		foreach(MGChrParam receivePrm in targetList)
		{
			// Targets without a working copy, such as units already dead before the simulation,
			// are skipped.
			if (!_chrPrmDic.ContainsKey (receivePrm))
				continue;

			//生存確認

			if (_chrPrmDic[receivePrm].IsDead)
				continue;

			//相性を評価
			switch (MGChrParam.CheckCompatibility(atkPrm,receivePrm))
			{
			// The score counts compatibility only, per target: an own unit with one strong and one
			// weak hit gives 3.5, and a rate of 50 makes that 5.25.
			case MGDef.ATTRIBUTE_IMPACT.STRONG:
				result += (atkFlg) ? SUPERIORITY_EVALUATION_POINT_3 : INFERIOR_EVALUATION_POINT_3;
				break;
			case MGDef.ATTRIBUTE_IMPACT.NORMAL:
				result += (atkFlg) ? SUPERIORITY_EVALUATION_POINT_2 : INFERIOR_EVALUATION_POINT_2;
				break;
			case MGDef.ATTRIBUTE_IMPACT.WEAK:
				result += (atkFlg) ? SUPERIORITY_EVALUATION_POINT_1 : INFERIOR_EVALUATION_POINT_1;
				break;
			}

			//ダメージを与えて、HPが0になったキャラクターは死んだものとして見なす
			int dmg = MGChrParam.CalcuDamage(atkPrm,receivePrm,0,true);
			_chrPrmDic[receivePrm].AddDamage(dmg);

		}
		return GetLogicVlue (result, logicType, isAttacker);
	}

	//アイテムバフ

	private float EvaluataionItemBuff(int itemRank, bool isAttacker)
	{
		// Rank 0 scores 0, rank 1 scores 0.5, rank 2 scores 2 and any higher rank 3, scaled by the
		// ITEM_BUFF rate.
		float result = 0f;

		switch (itemRank)
		{
		case 0:
			result = 0f;
			break;
		case 1:
			result = 0.5f;
			break;
		case 2:
			result = 2;
			break;
		default :
			result = 3;
			break;
		} 

		return GetLogicVlue(result,LogicType.ITEM_BUFF,isAttacker);
	}

	//アイテムデバフ

	private float EvaluationItemDebuff(int itemRank, bool isAttacker)
	{
		// Mirror of the buff scale with negative values, scaled by the ITEM_DEBUFF rate.
		float result = 0f;

		switch (itemRank)
		{
		case 0:
			result = 0f;
			break;
		case 1:
			result = -0.5f;
			break;
		case 2:
			result = -2;
			break;
		default :
			result = -3;
			break;
		} 

		return GetLogicVlue(result,LogicType.ITEM_DEBUFF,isAttacker);
	}

	//アイテム回復

	private float EvaluationItemHeal(float remainHpRatio, bool isAttacker)
	{
		// Example: 40% HP falls in the 50 band and scores 2; an ITEM_HEAL rate of -50 turns that
		// into 1.
		float result = 0f;
		float tmpHpPercent = remainHpRatio * 100;

		if (tmpHpPercent <= REMAIN_HP_DANGER_LEVEL_3) {
			result = 3;
		} else if (tmpHpPercent <= REMAIN_HP_DANGER_LEVEL_2) {
			result = 2;
		} else if (tmpHpPercent <= REMAIN_HP_DANGER_LEVEL_1) {
			result = 0.5f;
		}

		return GetLogicVlue(result,LogicType.ITEM_HEAL,isAttacker);
	}

	//アイテムスキル

	private float EvaluationItemSkill(int count, bool isAttacker)
	{
		// Fewer missing slots score higher; counts outside 1 to 3, including 0, score 0.
		float result = 0f;

		switch (count)
		{
		case 3:
			result = 0.5f;
			break;
		case 2:
			result = 2;
			break;
		case 1:
			result = 3;
			break;
		} 

		return GetLogicVlue(result,LogicType.ITEM_SKILL,isAttacker);
	}

	//バフ

	private float EvaluationSkillGetBuff(int skillRank, bool isAttacker)
	{
		// Same rank scale as the item buff, scaled by the SKILL_GET_BUFF rate.
		float result = 0f;

		switch (skillRank)
		{
		case 0:
			result = 0f;
			break;
		case 1:
			result = 0.5f;
			break;
		case 2:
			result = 2;
			break;
		default :
			result = 3;
			break;
		} 

		return GetLogicVlue(result,LogicType.SKILL_GET_BUFF,isAttacker);
	}

	//デバフ

	private float EvaluationSkillGetDebuff(int skillRank, bool isAttacker)
	{
		// Negative rank scale, scaled by the SKILL_GET_DEBUFF rate.
		float result = 0f;

		switch (skillRank)
		{
		case 0:
			result = 0f;
			break;
		case 1:
			result = -0.5f;
			break;
		case 2:
			result = -2;
			break;
		default :
			result = -3;
			break;
		} 

		return GetLogicVlue(result,LogicType.SKILL_GET_DEBUFF,isAttacker);
	}

	//アクティブスキル回復


	private float EvaluationSkillGetHeal(int skillRank, bool isAttacker)
	{
		// Same rank scale as the item buff, scaled by the SKILL_GET_HEAL rate.
		float result = 0f;

		switch (skillRank)
		{
		case 0:
			result = 0f;
			break;
		case 1:
			result = 0.5f;
			break;
		case 2:
			result = 2;
			break;
		default :
			result = 3;
			break;
		} 

		return GetLogicVlue(result,LogicType.SKILL_GET_HEAL,isAttacker);
	}

	//デバフ

		private float EvaluationSkillSetDebuff(int skillRank, bool isAttacker)
	{
		// Positive rank scale, scaled by the SKILL_SET_DEBUFF rate.
		float result = 0f;

		switch (skillRank)
		{
		case 0:
			result = 0f;
			break;
		case 1:
			result = 0.5f;
			break;
		case 2:
			result = 2;
			break;
		default :
			result = 3;
			break;
		} 

		return GetLogicVlue(result,LogicType.SKILL_SET_DEBUFF,isAttacker);
	}

	//陣地爆撃

	private float EvaluationFillPanel(int addPanelCount, bool isAttacker)
	{
		// One unit scores 2 and two score 3; three or more score 0.
		float result = 0f;

		switch (addPanelCount)
		{
			case 1:
			result = 2;
			break;
		case 2:
			result = 3;
			break;
		default:
			result = 0;
			break;
		}

		return GetLogicVlue(result,LogicType.FILL_PANEL,isAttacker);
	}

	//移動しない

	private float EvaluationDontMove(int count, bool isAttacker)
	{
		// Any nonzero count scores 0.5 before the DONT_MOVE rate.
		float result = 0f;

		switch (count)
		{
		case 0:
			result = 0f;
			break;
		default :
			result = 0.5f;
			break;
		} 

		return GetLogicVlue(result,LogicType.DONT_MOVE,isAttacker);
	}

	//横に動く

	private float EvaluationMoveHorizontal(int count, bool isAttacker)
	{
		float result = 0f;

		switch (count)
		{
		case 0:
			result = 0f;
			break;
		default :
			result = 0.5f;
			break;
		} 

		return GetLogicVlue(result,LogicType.MOVE_HORIZONTAL,isAttacker);
	}
	//縦に動く

	private float EvaluationMoveVertical(int count, bool isAttacker)
	{
		float result = 0f;

		switch (count)
		{
		case 0:
			result = 0f;
			break;
		default :
			result = 0.5f;
			break;
		} 

		return GetLogicVlue(result,LogicType.MOVE_VERTICAL,isAttacker);
	}

	//与ダメージによる撃破に対する評価

	private float EvaluationKillCount(int count, bool isAttacker)
	{
		float result = 0;

		result = (float)count * SUPERIORITY_EVALUATION_POINT_3;

		return GetLogicVlue(result,LogicType.DOWN_ENEMY,isAttacker);
	}

	//与ダメージによる味方を撃破に対する評価

	private float EvaluationKilledCount(int count, bool isAttacker)
	{
		float result = 0;

		result = (float)count * INFERIOR_EVALUATION_POINT_3;

		return GetLogicVlue(result,LogicType.DOWN_ALLY,isAttacker);
	}

	//与ダメージによる敵ヒーローの撃破に対する評価

	private float EvaluationHeroKill(bool isAttacker)
	{
		float result = SUPERIORITY_EVALUATION_POINT_3;

		return GetLogicVlue(result,LogicType.DOWN_ENEMY_HERO,isAttacker);
	}

	//被ダメージによる自分のヒーローの撃破に対する評価

	private float EvaluationHeroKilled(bool isAttacker)
	{
		float result = INFERIOR_EVALUATION_POINT_3;

		return GetLogicVlue(result,LogicType.DOWN_MY_HERO,isAttacker);
	}
		
	///<summary>
	///キャラクターのデータ
	///</summary>
	public class ChrPraData
	{
		/// <summary>
		/// Snapshot of a unit at simulation start; _hpNow keeps the starting HP for RestoreData
		/// while _tmpHp takes the simulated damage.
		/// </summary>
		private int _deckID;
		private int _fieldNumber = -1;
		private int _hpNow;
		private int _hpMax;
		private bool _isDead;
		private bool _isEnemy;
		private bool _isHero;

		//作業用

		private int _tmpHp;

		public ChrPraData(MGChrParam data)
		{
			_deckID = data.DeckID;
			_hpMax = data.HpMax;
			_isDead = data.IsDead;
			_isEnemy = data.IsEnemy;
			_fieldNumber = data.FieldNumber;
			_hpNow = data.HpNow;
			_tmpHp = data.HpNow;
			_isHero = data.IsHero;
		}

		#region プロパティ

		public int DeckID
		{
			get { return _deckID; }
		}

		public int HpNow
		{
			// Reports the working HP, not the starting value.
			get { return _tmpHp; }
		}

		public int HpMax
		{
			get { return _hpMax; }
		}

		public int FieldNumber
		{
			get { return _fieldNumber; }
			set { _fieldNumber = value; }
		}

		public bool IsDead
		{
			get { return _isDead; }
		}

		public bool IsEnemy
		{
			get { return _isEnemy; }
		}

		public bool IsHero
		{
			get { return _isHero; }
		}

		#endregion

		///<summary>
		///ダメージを与える
		///</summary>
		///<retrun>撃破されたかのflag</retrun>
		public bool AddDamage(int damage)
		{
			// HP is clamped at 0 and the unit marked dead, so 30 HP and 45 damage leave 0 and
			// return true.
			bool result = false;

			_tmpHp -= damage;
			if (_tmpHp <= 0) {
				_tmpHp = 0;
				_isDead = true;
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Resets the working HP and marks the unit alive again.
		/// </summary>
		public void RestoreData()
		{
			_tmpHp = _hpNow;
			_isDead = false;
		}

	}

	public class ChrMovePoint
	{
		/// <summary>
		/// One candidate move with its score and its place in the shortlist.
		/// </summary>
		private float _point;
		private int _deckID;
		private int _panel = -1;
		private bool _isEnemy;
		private bool _isCrossFire;
		private int _crossFireIndex = -1;
		private float _pointRatio;
		private bool _isStable;

		/// <summary>
		/// With isCrossFire set, the index is stored as the cross-fire index and the move panel
		/// stays -1.
		/// </summary>
		public ChrMovePoint(int deckID, int panelIndex, float p,bool isEnemy,bool isCrossFire)
		{
			_deckID = deckID;
			if (isCrossFire) {
				_crossFireIndex = panelIndex;
			} else {
				_panel = panelIndex;
			}
			// A non-positive deck ID with panel -1 marks the stay candidate.
			if (deckID <= 0 && panelIndex == -1) {
				_isStable = true;
			}
			_point = p;
			_isEnemy = isEnemy;
		}

		public int PanelIndex
		{
			get { return _panel; }
		}

		public float Point
		{
			get {return _point;}
		}

		public int DeckID
		{
			get { return _deckID; }
		}

		public bool IsEnemy
		{
			get{ return _isEnemy; }
		}

		public bool IsCrossFire
		{
			get{ return _isCrossFire;}
		}

		public int CrossFireIndex
		{
			get {return _crossFireIndex; }
		}

		public float PointRatio
		{
			get { return _pointRatio; }
			set { _pointRatio = value; }
		}

		public bool IsStable
		{
			get {return _isStable;}
		}

		///<summary>
		///クロスファイアの選択元パネル番号をセットする。CrossFireはこの値がセットされて無い場合は先に行動されてしまう。
		///</summary>
		public void SetCrossFire(int selectPanelIndex)
		{
			// The move's own deck and panel are left as they were.
			_crossFireIndex = selectPanelIndex;
			_isCrossFire = true;
		}
	}

	//思考タイプ
	enum SavePointType
	{
		SAVE_POINT_LEVEL_1,
		SAVE_POINT_LEVEL_2,
		SAVE_POINT_LEVEL_3,
	}

	/// <summary>
	/// Keys of every rate table; each PhaseLogic table and each adjusted table built in
	/// getPhaseLogic holds all 18.
	/// </summary>
	public enum LogicType
	{
		SET_DAMAGE,		//与ダメ
		GET_DAMAGE,	//被ダメ
		ITEM_BUFF,	//アイテムバフ
		ITEM_DEBUFF,	//アイテムデバフ
		ITEM_HEAL,	//回復アイテム
		ITEM_SKILL,	//アイテムスキルゲージ回復
		SKILL_GET_BUFF,	//自分のアクティブスキルバフ
		SKILL_GET_DEBUFF,	//自分のアクティブスキルデバフ
		SKILL_GET_HEAL,	//自分アクティブスキルヒール
		SKILL_SET_DEBUFF,	//自分アクティブスキルデバフ
		FILL_PANEL,	//陣地爆撃
		DONT_MOVE,	//動かない
		MOVE_HORIZONTAL,	//横に動く
		MOVE_VERTICAL,	//縦に動く
		DOWN_ENEMY,	//敵撃破時
		DOWN_ALLY,	//味方撃破時
		DOWN_ENEMY_HERO,	//敵ヒーロー撃破時
		DOWN_MY_HERO,	//自分てヒーロー撃破時
	}
}
