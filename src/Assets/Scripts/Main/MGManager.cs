/*
 * Runs the battle scene as one MonoBehaviour whose static properties expose its battle data,
 * sub-managers, random sources and per-turn input through the _instance set in Start. Start is a
 * coroutine: it waits for the databases, restores a saved battle from the server if one exists,
 * and builds the battle and stage info and sub-managers. It then loads the floor and mascot,
 * places both teams' characters on the field or in reserve, and waits for prefabs and network
 * before flagging setup as ended. Only InitEnd checks for a missing instance; every other static
 * member dereferences _instance directly. OnDestroy tears the scene down and clears the instance.
 */
using SA;
using WeldaNex;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SA.Common.Pattern;

[DisallowMultipleComponent]
public class MGManager : SACustomBehaviour
{
	/// <summary>
	/// Filled in Start with every character of both teams, plus the field and reserve lists they
	/// are sorted into.
	/// </summary>
	private MGBattleInfo _battleInfo;
	private MGStageInfo _stageInfo;

	private MGAIManager _aiManager;
	private MGNetWork _network;
	private MGMiniCharaManager _miniChara;
	private MGPhaseManager _phaseManager; 
	private MGPrefabManager _prefabManager;
	private MGEffectManager _effectManager;
	private MGLWFManager _lwfManager;
	private MGBattleLogManager _logManager;
	private MGWatchingManager _watchManager;
	private bool _isSetupEnd;
	private Competition_Data _battleData;
	private UIPageMainGame _page;

	/// <summary>
	/// Seeded from the rndSeed delivered with the battle info; the standalone generator below uses
	/// MGRandom's parameterless constructor instead.
	/// </summary>
	private MGRandom _mgNetworkRandom;
	private MGRandom _mgStandaloneRandom;

	private MGSaveManager _saveManager;
	private MGEvaluationManager _evaluationManager;    

	private MG3DUnitToucher _toucher;
    private MGHeroMasteryManager _masteryManager;

    [SerializeField]
	private Transform _characterRoot;
	[SerializeField]
	private Transform _effectRoot;
    
	/// <summary>
	/// Found by name in Start only after prefabs and network are ready; obj3dRoot is created at the
	/// same point and destroyed in OnDestroy.
	/// </summary>
	private GameObject weldaNexUIRootObj;
	private GameObject obj3dRoot;

	/// <summary>
	/// バトルマネージャーインスタンス
	/// </summary>
	private static MGManager _instance = null;
	/// <summary>
	/// Stays null until Start gets past the database wait, and is set back to null in OnDestroy.
	/// </summary>
	public static MGManager Instance { get { return MGManager._instance; } }


	/// <summary>
	/// ターン時のインプットデータを集める
	/// </summary>
	/// <param name="data"></param>
	public static void AddInputList(InputData data)
	{
		// Throws NullReferenceException when no instance exists, i.e. before Start assigns it or
		// after OnDestroy.
		_instance._inputDataList.Add(data);
	}

	public static void AddReserveList(List<MGChrParam> list)
	{
		// Each call wraps the list in a new PlayerReserveData and appends it; repeated calls are
		// not merged or filtered.
		MGSaveManager.PlayerReserveData prd = new MGSaveManager.PlayerReserveData();
		prd.SetReserveData(list);

		_instance._reserveDataList.Add(prd);
	}

	/// <summary>
	/// バトル情報プロパティ
	/// </summary>
	public static MGBattleInfo BattleInfo { get { return MGManager._instance._battleInfo; } }
	/// <summary>
	/// フィールド情報プロパティ
	/// </summary>
	public static MGStageInfo StageInfo { get { return _instance._stageInfo; } }

	/// <summary>
	/// AIマネージャープロパティ
	/// </summary>
	public static MGAIManager AIManager { get { return MGManager._instance._aiManager; } }
	/// <summary>
	/// 通信周りプロパティ
	/// </summary>
	public static MGNetWork NetworkManager { get { return MGManager._instance._network; } }

	/// <summary>
	/// ミニキャラ管理
	/// </summary>
	public static MGMiniCharaManager MiniChara { get { return MGManager._instance._miniChara; } }

	/// <summary>
	/// プレハブ情報プロパティ
	/// </summary>
	public static MGPrefabManager PrefabManager { get { return _instance._prefabManager; } }

	/// <summary>
	/// エフェクトマネージャー
	/// </summary>
	public static MGEffectManager EffectManager { get { return _instance._effectManager; } }

	/// <summary>
	/// バトルフェイズマネージャー
	/// </summary>
	public static MGPhaseManager PhaseManager { get { return _instance._phaseManager; } }

	/// <summary>
	/// SAL関係の管理
	/// </summary>
	public static MGLWFManager LWFManager { get { return _instance._lwfManager; } }

    /// <summary>
	/// セーブマネージャー
	/// </summary>
	public static MGSaveManager SaveManager { get { return _instance._saveManager; } }

	/// <summary>
	/// 観戦管理
	/// </summary>
	public static MGWatchingManager WatchManager { get { return _instance._watchManager; } }

	/// <summary>
	/// 通信情報プロパティ
	/// </summary>
	public static Competition_Data BattleData 
    {
		// The setter replaces only the reference; objects Start already built from the previous
		// data, such as the save manager, stage info and network random seed, are not rebuilt.
		get { return _instance._battleData; }
		set
		{
			MGManager._instance._battleData = value;
		} 
	}

	/// <summary>
	/// 対戦画面（見た目）
	/// </summary>
	public static UIPageMainGame Page { get { return _instance._page; } }


	/// <summary
	/// NGUIエフェクトのキャッシュ
	/// </summary>
	public static Transform NguiEffectRoot { get { return _instance._effectRoot; } }

    public static Transform CharacterRoot { get { return _instance._characterRoot; } }
	/// <summary>
	/// 3Dルートキャッシュ
	/// </summary>
	public static GameObject Obj3dRoot { get { return _instance.obj3dRoot; } }


	public static GameObject WeldaNexUIRootObject {  get { return _instance.weldaNexUIRootObj; } }

	/// <summary>
	/// 評価ロジック
	/// </summary>
	public static MGEvaluationManager EvaluationManager { get { return _instance._evaluationManager; } }

	/// <summary>
	/// 初期化が終了しているか
	/// </summary>
	public static bool InitEnd { get { return (Instance == null) ? false : _instance._isSetupEnd; } }

	/// <summary>
	/// スタンドアローン用プレイヤーインプットデータ
	/// </summary>
	private InputData _inputData;
	/// <summary>
	/// ターンした時のインプットデータのリストを取得
	/// </summary>
	private List<InputData> _inputDataList = new List<InputData>();
	/// <summary>
	/// リスポーンしてきた時のインプットリストを取得
	/// </summary>
	private List<MGSaveManager.PlayerReserveData> _reserveDataList = new List<MGSaveManager.PlayerReserveData>();


	/// <summary>
	/// スタンドアローン用プレイヤーインプットプロパティ
	/// </summary>
	public static InputData TurnInputData
	{
		get { return _instance._inputData; }
		set { _instance._inputData = value; }
	}
	/// <summary>
	/// ターンした時のインプットデータのリストを取得
	/// </summary>
	public static List<InputData> InputDataList { get { return _instance._inputDataList; } }
	/// <summary>
	/// リスポーン時の情報取る
	/// </summary>
	public static List<MGSaveManager.PlayerReserveData> InputReserveList { get { return _instance._reserveDataList; } }

	/// <summary>
	/// バトル画面上に出るログマネージャ
	/// </summary>
	public static MGBattleLogManager LogManager { get { return _instance._logManager; } }

	/// <summary>
	/// 城を操作するオブジェクト
	/// </summary>
	public static MG3DUnitToucher Toucher { get { return _instance._toucher; } }

	/// <summary>
	/// ネットワーク通信乱数機
	/// </summary>
	public static MGRandom NetworkRandom { get { return _instance._mgNetworkRandom; } }
	/// <summary>
	/// スタンドアローン乱数機
	/// </summary>
	public static MGRandom StandaloneRandom { get { return _instance._mgStandaloneRandom; } }

	/// <summary>
	/// パラメータチートフラグ
	/// </summary>
	private bool _isParamatorCheat = false;
	/// <summary>
	/// パラメータチートフラグプロパティ
	/// </summary>
	public static bool IsParamatorCheat { get { return _instance._isParamatorCheat; } }

    /// <summary>
    /// 行軍管理
    /// </summary>
    public static MGHeroMasteryManager MasteryManager { get { return _instance._masteryManager; } }

    /// <summary>
	/// 開始時に呼び出される
	/// </summary>
	private IEnumerator Start()
	{
		///全てのデータベースのダウンロードが終わるまで待つ
		while(!SADBSettings.Instance.DBInfoList.All(info => info.IsOpen)) {
			// Until every entry reports IsOpen, _instance is still null, so the other static
			// accessors cannot be used during this wait.
			yield return null;
		}

		MGManager._instance = this;

		// The page is searched among the children of this object's parent, so both must share that
		// parent.
		_page = transform.parent.GetComponentInChildren<UIPageMainGame>();

		// 通信クラス
		_network = gameObject.AddComponent<MGNetWork>();
		_battleData = Competition_Data.GetData("BATTLEINFO");
		// セーブ管理クラス
		_saveManager = new MGSaveManager(_battleData);
		
		// セーブ状態であれば
		if(_saveManager.IsSave)
		{
			// 通信情報セーブの再構築
			_battleData.SetBattleID(_saveManager.BattleID);
			// When resuming a save, the ID, type and deck come from the save data, and
			// GET_BATTLEINFO is requested to refill BattleInfo; the loop below waits with no
			// timeout until it arrives.
			_battleData.SetBattleType(_saveManager.BattleType);
			_battleData.SetCharacter(_saveManager.PlayerDec, -1);
			_network.SendDataRequest(MGNetWork.API_SEND.GET_BATTLEINFO);

			while(_battleData.BattleInfo == null)
			{
				yield return null;
			}
		}


		// Only watching battles get a watch manager; for every other type WatchManager returns
		// null.
		if(_battleData.BTType == Competition_Data.BattleType.Watching)
			_watchManager = new MGWatchingManager();


		_battleInfo = new MGBattleInfo();
		_battleInfo.TimerReset();
		// Both the normal and the resumed path need BattleInfo and its fieldInfo present by this
		// point.
		_stageInfo = new MGStageInfo(_battleData.BattleInfo.fieldInfo);

		// AIマネージャ
		_aiManager = new MGAIManager();

		// ミニキャラ（城マスコット）クラス
		_miniChara = GetComponent<MGMiniCharaManager>();

		// LWFマネージャ
		_lwfManager = GetComponent<MGLWFManager>();

		_logManager = new MGBattleLogManager();

		// バトルフェイズマネージャー生成
		_phaseManager = gameObject.AddComponent<MGPhaseManager>();
		
		// エフェクトマネージャー生成
		_effectManager = gameObject.AddComponent<MGEffectManager>();
		
		// プレハブ管理クラス
		_prefabManager = gameObject.AddComponent<MGPrefabManager>();

		// 評価クラス
		_evaluationManager = gameObject.AddComponent<MGEvaluationManager>();

		// The generator is built after BattleInfo has been filled, so it uses the seed of the
		// current or resumed battle.
		_mgNetworkRandom = new MGRandom(_battleData.BattleInfo.rndSeed);
		_mgStandaloneRandom = new MGRandom();

		_toucher = gameObject.GetComponent<MG3DUnitToucher>();

        _masteryManager = gameObject.AddComponent<MGHeroMasteryManager>();

		// ステージ（床）を作る
		string ModelfileName = "MDLFLOOR";
		// Name is "MDLFLOOR" plus the index padded to at least three digits: MODEL_INDEX 7 gives
		// "MDLFLOOR007", 1234 gives "MDLFLOOR1234", and zero or negative falls back to
		// "MDLFLOOR001".
		if(0 < _battleData.BattleInfo.fieldInfo.MODEL_INDEX)
		{
			ModelfileName += string.Format("{0:D3}", _battleData.BattleInfo.fieldInfo.MODEL_INDEX);
		}
		else
		{
			ModelfileName += "001";
		}
		_stageInfo.loadFloorModel(_prefabManager, ModelfileName);		
		
		// ミニキャラマスコットのモーションとモデルを読み込む
		if(_battleData.BattleInfo != null && _battleData.BattleInfo.myInfo != null && _battleData.BattleInfo.myInfo.MASCOT_MOTION_FILE_PATH != string.Empty  && _battleData.BattleInfo.myInfo.MASCOT_FILE_PATH != string.Empty && _battleData.BTType != Competition_Data.BattleType.Watching)
		{
			// Skipped for watching battles, so no mascot is loaded for a spectator.
			_miniChara.loadMiniChara(_battleData.BattleInfo.myInfo.MASCOT_MOTION_FILE_PATH, _battleData.BattleInfo.myInfo.MASCOT_FILE_PATH);
		}
		// 相手の名前表示
		Page.SetEnemyName(_battleData.BattleInfo.enemyPlayerInfo.USER_NAME);

		if(_battleData != null)
		{
			// 自分の駒をセットアップ
			foreach(API_battle_getBattleInfo.deckInfo info in _battleData.BattleInfo.deckInfo)
			{
				// Every deck entry is added to the full team list before placement, so dead or
				// unmatched characters are still tracked there.
				MGChrParam Param = new MGChrParam(info);

				// 全キャラリスト追加
				_battleInfo.AddAllParam(Param, MGDef.TEAM.PLAYER);

                // 初期状態でHP０が飛んできた場合、死亡とする
                if (info.NOW_HP <= 0)
                {
                    Param.SetDirectDead();
                }

                // PvP placement comes from own_dInfo, other types from ChrDic; both are matched by
                // DECK_ORDER. A slot of 0 or more puts the character on the field with entry state
                // FIRST. A negative slot puts a living character in reserve and a dead one in
                // neither list. Example: slot 2 goes to the field; slot -1 with NOW_HP 0 is only
                // in the full list. An entry with no match gets no field number.
                if(_battleData.BTType == Competition_Data.BattleType.PvP)
				{
					API_pvp_formationWait.dInfo dinfo = _battleData.EnemyFormationInfo.own_dInfo.FirstOrDefault(o => info.DECK_ORDER == o.dOrder);
					if(dinfo != null)
					{
						if(dinfo.setNum >= 0)
						{
							_battleInfo.AddFieldParam(Param, MGDef.TEAM.PLAYER, MGDef.UNIT_ENTRY_STATE.FIRST);
						}
						else if(!Param.IsDead)
						{
							_battleInfo.AddReserveParam(Param, MGDef.TEAM.PLAYER);
						}
						Param.SetFieldNumber(dinfo.setNum);
					}
				}
				else
				{
					// フィールドリストに追加	
					foreach(KeyValuePair<int,int> set in _battleData.ChrDic)
					{
						// フィールドにいるやつを探す
						if(info.DECK_ORDER == set.Key)
						{	
							// フィールドにいるなら
							if(set.Value >= 0)
							{
								_battleInfo.AddFieldParam(Param, MGDef.TEAM.PLAYER, MGDef.UNIT_ENTRY_STATE.FIRST);
							}
							else if(!Param.IsDead)
							{
								_battleInfo.AddReserveParam(Param, MGDef.TEAM.PLAYER);
							}
							Param.SetFieldNumber(set.Value);
							break;
						}
					}
				}
			}

			// 相手の駒をセットアップ
			if(_battleData.BTType == Competition_Data.BattleType.PvP)
			{
				// Enemy PvP placement follows the same slot rules but reads dInfo instead of
				// own_dInfo.
				foreach(API_battle_getBattleInfo.deckInfo info in _battleData.BattleInfo.enemyDeckInfo)
				{	
					MGChrParam Param = new MGChrParam(info);
					_battleInfo.AddAllParam(Param, MGDef.TEAM.ENEMY);

					if(info.NOW_HP <= 0)
					{
						Param.SetDirectDead();
					}

					// フィールドリストに追加
					foreach(API_pvp_formationWait.dInfo dinfo in _battleData.EnemyFormationInfo.dInfo)
					{
						// フィールドにいるやつを探す
						if(info.DECK_ORDER == dinfo.dOrder)
						{	
							// フィールドにいるなら
							if(dinfo.setNum >= 0)
							{
								_battleInfo.AddFieldParam(Param, MGDef.TEAM.ENEMY, MGDef.UNIT_ENTRY_STATE.FIRST);
							}
							else if(!Param.IsDead)
							{
								_battleInfo.AddReserveParam(Param, MGDef.TEAM.ENEMY);
							}
							Param.SetFieldNumber(dinfo.setNum);
							break;
						}
					}
				}
			}
			else
			{
				// Without formation data, enemies are placed by their own POSITION_CODE, using the
				// same 0-or-more field rule.
				foreach(API_battle_getBattleInfo.deckInfo info in _battleData.BattleInfo.enemyDeckInfo)
				{	
					MGChrParam Param = new MGChrParam(info);
					if(info.NOW_HP <= 0)
					{
						Param.SetDirectDead();
					}
					_battleInfo.AddAllParam(Param, MGDef.TEAM.ENEMY);
					Param.SetFieldNumber(info.POSITION_CODE);
					// フィールドにいるなら
					if(info.POSITION_CODE >= 0)
					{
						_battleInfo.AddFieldParam(Param, MGDef.TEAM.ENEMY, MGDef.UNIT_ENTRY_STATE.FIRST);
					}
					else if(!Param.IsDead)
					{
						_battleInfo.AddReserveParam(Param, MGDef.TEAM.ENEMY);
					}
				}
			}

            // Runs once both teams have been placed, so the reserve lists of both sides are sorted
            // together.
            _battleInfo.SortReserveCharaList();
		}
		else
		{
			Debug.LogError("BattleTypeが不正です");
		}
		
		// プレハブ管理クラスのセットアップが終わるまで待つ
		while(!_prefabManager.IsComplete || !_network.IsInit) {
			yield return null;
		}

		weldaNexUIRootObj = GameObject.Find("WeldaNexUIRoot_UI");
		obj3dRoot = new GameObject();
		obj3dRoot.name = "3D_Root";
		// While a save is replaying, the BGM, loading-screen tween and initial save are skipped.
		if(!_saveManager.IsSaveLoading)
		{
			SelectPlayBGM();
			_page._loadingTweener.PlayReverse();
			_saveManager.Save();
		}
		// 初期化終了
		_isSetupEnd = true;
	}

	// 更新
	void Update()
	{
	}
	
	// 削除
	void OnDestroy()
	{
		// Releases the stage, then the character work of each player and enemy, then the 3D root,
		// and finally clears _instance.
		_stageInfo.DestroyStage();
		foreach(MGChrParam param in BattleInfo.Players) { MGChrParam.DestroyCharacterWork(param); }
		foreach(MGChrParam enm in BattleInfo.Enemies) { MGChrParam.DestroyCharacterWork(enm); }
		Destroy(obj3dRoot);
 
		MGManager._instance = null;
	}

	// バトル開始前のBGM切り替え用メソッド
	public static void SelectPlayBGM()
	{
		// An empty ResID at the end means nothing is played.
		string ResID = string.Empty;

		// バトル情報にBGMが指定されていたら最優先
		if(!string.IsNullOrEmpty(BattleData.BattleInfo.fieldInfo.BGM_FILE_PATH))
		{	
			// A field-specific BGM path overrides every battle-type rule and is uppercased before
			// the prefix is added.
			ResID = BattleData.BattleInfo.fieldInfo.BGM_FILE_PATH.ToUpper();
		}
		else
		{	
			switch(BattleData.BTType)
			{
				case Competition_Data.BattleType.PvP:
				case Competition_Data.BattleType.Watching:
					// PvP and watching battles choose by map code: 0 expedition, 1 local, 2 and 3
					// throne, 4 event. Example: code 3 plays "RES_ID_BGM_PVP_THRONEBATTLE". Any
					// other code leaves ResID empty.
					switch(BattleData.BattleInfo.battleMapCode)
					{
						case 0:	// 城内のとき
							ResID = "BGM_EXPEDITION_BATTLE";
							break;
						case 1:	// ローカルバトルのとき
							ResID = "BGM_PVP_LOCALBATTLE";
							break;
						case 2:	// 王杯３決目のとき
						case 3:	// 王杯の時
							ResID = "BGM_PVP_THRONEBATTLE";
							break;
						case 4:	// 干支スペシャルのとき
							ResID = "BGM_EVENT_BATTLE";
							break;
					}
					break;
				case Competition_Data.BattleType.Quest:
				case Competition_Data.BattleType.StageMaker:
				case Competition_Data.BattleType.StrategistMastery:
					// ボスを含むなら
					ResID = BattleInfo.Enemies.Count(prm => prm.IsBoss) > 0
							? "BGM_EXPEDITION_BOSSBATTLE" : "BGM_EXPEDITION_BATTLE";
					break;
				// Default shares the Capture branch, so any unlisted battle type gets the
				// expedition battle track.
				default:
				case Competition_Data.BattleType.Capture:
					ResID = "BGM_EXPEDITION_BATTLE";
					break;
			}
		}

		if(!string.IsNullOrEmpty(ResID))
		{
			SAAudioManager.Play("RES_ID_" + ResID, false, 2.0f);
		}
	}

	/// <summary>
	/// Records both sides' choices for one turn; an ID of 0 or a panel of -1 means that choice has
	/// not been made.
	/// </summary>
	[System.Serializable]
	public class InputData
	{
		/// <summary>
		/// プレイヤーが出したカードのカードID
		/// </summary>
		public int _playerId = 0;
		/// <summary>
		/// プレイヤーが出したカードの出した場所のパネルID
		/// </summary>
		public int _playerPanelID = -1;
		/// <summary>
		/// 敵が出したカードの出した場所のカードID
		/// </summary>
		public int _enemyId = 0;
		/// <summary>
		/// 敵が出したカードの出した場所のパネルID
		/// </summary>
		public int _enemyPanelID = -1;

		/// <summary>
		/// プレイヤーがクロスファイアをやったパネル
		/// </summary>
		public int _cfPlayerToEnemyPanelID = -1;

		/// <summary>
		/// 敵がクロスファイアをやったパネル
		/// </summary>
		public int _cfEnemyToPlayerPanelID = -1;

		/// <summary>
		/// ハントを開始地点
		/// </summary>
		public int _huntPanel = -1;

		/// <summary>
		/// 狩猟をした時に選択したキャラクターIDを保存
		/// </summary>
		public int _huntCharacterID = 0;

		public int _huntItemID = 0;

		/// <summary>
		/// プレイヤーがボードを進まないで攻撃する
		/// </summary>
		public bool _noMove = false;

		/// <summary>
		/// 敵がボードを進まないで攻撃する
		/// </summary>
		public bool _noEnemyMove = false;

		public int PlayerThinkTime { get; set; }
		public int EnmThinkTime { get; set; }

		/// <summary>
		/// 相手のインプットデータをセットする
		/// </summary>
		/// <param name="chrId"></param>
		/// <param name="panelId"></param>
		public void SetEnemyData(int chrId, int panelId)
		{
			_enemyId = chrId;
			_enemyPanelID = panelId;
		}

		/// <summary>
		/// 自分のインプットデータをセットする
		/// </summary>
		/// <param name="chrId"></param>
		/// <param name="panelId"></param>
		public void SetData(int chrId, int panelId)
		{
			_playerId = chrId;
			_playerPanelID = panelId;
		}

		public void SetEnemyCrossFirePanel(int panelId)
		{
			_cfEnemyToPlayerPanelID = panelId;
		}

		public void SetCrossFirePanel(int panelId)
		{
			_cfPlayerToEnemyPanelID = panelId;
		}

		public void SetHuntPanel(int panelId)
		{
			_huntPanel = panelId;
		}

		public void SetHuntCharacter(int deckId)
		{
			_huntCharacterID = deckId;
		}

		public void SetHuntItemID(int itemId)
		{
			_huntItemID = itemId;
		}

		public void setEnemyNoMove()
		{
			_noEnemyMove = true;
		}

		public void setNoMove()
		{
			_noMove = true;
		}

		/// <summary>
		/// 強制勝利したときの処理
		/// </summary>
		/// <param name="result">1:プレイヤー</param>
		public void SetForceResult(int result)
		{
			// Example: result 1 gives ENEMY_LEAVING, and 2 gives WATCHING_PLAYER_LEAVING in
			// watching battles and PLAYER_ERROR otherwise. Result 4 gives BOTH_LOSE, and every
			// other value, including 0 and 3, gives FORCE_DROW.
			switch(result)
			{
			// プレイヤー側が離脱
			case 1:
				MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.ENEMY_LEAVING);
				break;
			case 2:
				if (MGManager.BattleData.BTType == Competition_Data.BattleType.Watching) {
					MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.WATCHING_PLAYER_LEAVING);
				}
				else
				{
					MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.PLAYER_ERROR);
				}
				break;
			case 4:
				MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.BOTH_LOSE); // 両者負け
				break;
			default:
				MGManager.BattleInfo.SetForceResult(MGDef.RESULT_TYPE.FORCE_DROW); // 強制引き分け
				break;
			}
		}

		/// <summary>
		/// 相手のインプットが切れているかのコールバック
		/// </summary>
		public bool IsEnemyInputEnd { get { return _enemyId != 0 || _cfEnemyToPlayerPanelID != -1 || _noEnemyMove; } }
		/// <summary>
		/// プレイヤーのインプットが切れているかのコールバック
		/// </summary>
		public bool IsPlayerInputEnd { get { return _playerId != 0 || _cfPlayerToEnemyPanelID != -1 || _huntPanel != -1 || _noMove; } }
	}
	
	
	public static WaitForSeconds WaitTime(float time)
	{
		// While a save is replaying, coroutines yielding this wait zero seconds, so replayed turns
		// skip their delays.
		if(SaveManager.IsSaveLoading){
			return new WaitForSeconds (0);
		}
		return new WaitForSeconds (time);
	}

	public static void PlaySound(string ResID){
		// Sounds stay silent while a save is replaying.
		if(SaveManager.IsSaveLoading)
			return ;
		SAAudioManager.Play(ResID, false, 2.0f);
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if(pauseStatus)
		{
			// Only the pause transition triggers AutoRelease; resuming does nothing here.
			Page.AutoRelease ();
		}
	}
	
	// パラメータチートを有効にする
	public void SetParamatorCheat ()
	{
		// Nothing in this class sets the flag back to false.
		_isParamatorCheat = true;
	}

}
