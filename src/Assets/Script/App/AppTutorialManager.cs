/**
	@file   AppTutorialManager.cs
 * @brief   チュートリアル用 シングルトンクラス.
 * @date    2016.6.7
 * @version 201608.19
*/

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using WeldaNex;
using UniRx;
using com.adjust.sdk;

/**
 * @brief   チュートリアル用 シングルトンクラス.
 */
public class AppTutorialManager : SAManagerBase<AppTutorialManager>
{
	#region settings and instance
	/// <summary>
	/// Each value is also the number saved in AccountManager.TutorialStep and sent as "pid". For
	/// example, S0150_STRATEGIST_TRIAL is stored and sent as "150". The values therefore need to
	/// stay the same to match progress that is already saved.
	/// </summary>
	public enum STEP {
		S0000_INITIAL				= 0000,				// 初期化
		S0010_OPENING				= 0010,				// ご当地アイドルオープニング
		S0030_TALK					= 0030,				// ご当地アイドル開始前会話
		S0040_BATTLE				= 0040,				// 最初のバトル
		S0050_TALK					= 0050,				// 戦闘後会話 - 1
		S0060_TIPS					= 0060,				// Tips
		S0070_QUEST					= 0070,				// クエスト選択画面
		S0080_TALK					= 0080,				// クエスト選択画面会話
		S0090_PROGRESS				= 0090,				// 遊説進捗報告
		S0100_ELECTION				= 0100,				// 総選挙遊説画面
		S0110_BATTLE				= 0110,				// 二回目の戦闘
		S0120_RESULT				= 0120,				// 戦闘結果画面
		S0130_TALK					= 0130,				// 戦闘後会話 - 2
		S0150_STRATEGIST_TRIAL		= 0150,				// 軍師試用
		S0180_TALK					= 0180,				// 戦闘後会話 - 3
		S0190_MYPAGE				= 0190,				// マイページ gift box時
		S0200_SHOP					= 0200,				// ショップ
		S0210_GACHA					= 0210,				// ガチャ
		S0211_GACHA_SELECT			= 0211,				// ガチャ - select
		S0220_SHOP					= 0220,				// ショップ return
		S0230_MYPAGE				= 0230,				// マイページ return
		S0240_FORMATION				= 0240,				// 編成
		S0250_MYPAGE				= 0250,				// マイページ ささやかなプレゼント
		S0260_MOVIE					= 0260,				// エンディングムービー
		S0990_FINISHED				= 0990,				// 終了
	}
	#endregion

	#region member
	public const STEP START_STEP = STEP.S0000_INITIAL;
	public const STEP FINAL_STEP = STEP.S0990_FINISHED;

	public const int TUTORIAL_QUEST_MAP_ID = 9003;					//!< チュートリアルクエストマップID
	public const int TUTORIAL_QUEST_STAGE_ID = 900310;				//!< チュートリアルクエストステージID

	public const int STRATEGIST_TRIAL_QUEST_CODE = 9701;			//!< 軍師試用クエストコードバトルType：StrategistMastery
	public const int STRATEGIST_TRIAL_STAGE_CODE = 970101;			//!< 軍師試用ステージコードバトルType：StrategistMastery

	/// <summary>
	/// This is the step the player is in now. NextSequence moves it to the next step only after the
	/// new screen has been requested. UpdateTutorialStep can also overwrite it with the saved
	/// progress.
	/// </summary>
	[SerializeField]
	private STEP	_currentStep = STEP.S0000_INITIAL;
	private bool	_isFirstCallEnd = false;

	/// <summary>
	/// NextSequence sets this to true every time it runs. Only the switch's default branch sets it
	/// back to false. NowStep, IsSameStep and isOnStateIdle_PlayTutorial all check it first.
	/// </summary>
	private bool	_tutorialMode	= false;					//!< チュートリアル終了事にfalseへ
	/// <summary>
	/// This stays null until Start has finished loading the pickup-frame prefab. Code that uses
	/// Focus must handle null until then.
	/// </summary>
	private FocusWork			_focusWorkObject	= null;		//!< チュートリアルフォーカスワーク

	/// <summary>
	/// The order of this list sets the order of the steps. The next step is the entry after the
	/// current one. S0120_RESULT and S0211_GACHA_SELECT are not in the list, so advancing never
	/// reaches them. A current step that is not in the list advances to S0990_FINISHED.
	/// </summary>
	private List<STEP>	stepList = new List<STEP>() {
		STEP.S0000_INITIAL,
		STEP.S0010_OPENING,
		STEP.S0030_TALK,
		STEP.S0040_BATTLE,
		STEP.S0050_TALK,
		STEP.S0060_TIPS,
		STEP.S0070_QUEST,
		STEP.S0080_TALK,
		STEP.S0090_PROGRESS,
		STEP.S0100_ELECTION,
		STEP.S0110_BATTLE,
		STEP.S0130_TALK,
		STEP.S0150_STRATEGIST_TRIAL,
		STEP.S0180_TALK,
		STEP.S0190_MYPAGE,
		STEP.S0200_SHOP,
		STEP.S0210_GACHA,
		STEP.S0220_SHOP,
		STEP.S0230_MYPAGE,
		STEP.S0240_FORMATION,
		STEP.S0250_MYPAGE,
		STEP.S0260_MOVIE,
		STEP.S0990_FINISHED,
	};

	/// <summary>
	/// This table is looked up with the step being left, not the step being entered. For example,
	/// moving from S0110_BATTLE to S0130_TALK sends the tutorial-game event.
	/// </summary>
	private Dictionary<STEP, string> adjustInfoTable = new Dictionary<STEP, string>() {
		{ STEP.S0260_MOVIE,		Adjust.ADJUST_EVENT_TUTORIAL_STORY },
		{ STEP.S0110_BATTLE,	Adjust.ADJUST_EVENT_TUTORIAL_GAME },
		{ STEP.S0240_FORMATION,	Adjust.ADJUST_EVENT_TUTORIAL_CYCLE },
		{ STEP.S0210_GACHA,		Adjust.ADJUST_EVENT_TUTORIAL_GACHA },
		{ STEP.S0990_FINISHED,	Adjust.ADJUST_EVENT_TUTORIAL_FINISH },
	};
	#endregion

	/// <summary>
	/// Holds the combined response from the tutorial progress API. The other result fields are
	/// built from it inside CallTutorialAPI's callback. NextSequence clears them to null at its
	/// start.
	/// </summary>
	API_tutorial_manageProgress.result	_apiResultObject = null;
	API_quest_getAreaList.result _apiAreaResult = null;
	API_quest_getStageList.result _apiStageResult = null;
	API_quest_getReward.result _apiRewardResult = null;
	API_gacha_getList.result _apiShopResult = null;
	API_quest_getMapList.result _apiMapResult = null;
	API_user_mainPage.result _apiMypageResult = null;
	API_gacha_execute.result _apiGachaResult = null;

	///チュートリアルモードか?
	public bool IsTutorialMode {
		get { return _tutorialMode; }
	}

	///終了したか?
	public bool IsTutorialEnd {
		get { return (_currentStep == STEP.S0990_FINISHED); }
	}

	///今のチュートリアルの段階
	public STEP NowStep {
		// Outside tutorial mode this reports S0990_FINISHED, whatever _currentStep holds.
		// ReCallAPI sends that value in this case.
		get {
			if (_tutorialMode) {
				return _currentStep;
			}
			return STEP.S0990_FINISHED;
		}
	}

	private SAResourceLoadHelper _loader = new SAResourceLoadHelper();

	/// <summary>
	/// For example, S0190_MYPAGE gives "RES_ID_S0190_MYPAGE_json".
	/// </summary>
	private string	nowStepJsonName {
		get { return "RES_ID_" + _currentStep.ToString() + "_json"; }
	}

	//!< APIresult
	public API_user_mainPage.result getAPIMyPageResult {
		get { return _apiMypageResult; }
	}

	//!< APIresult
	public API_quest_getMapList.result getAPIMapListResult {
		get { return _apiMapResult; }
	}

	//!< APIresult
	public API_quest_getStageList.result getAPIStageListResult {
		get { return _apiStageResult; }
	}

	//!< APIresult
	public API_quest_getAreaList.result getAPIAreaListResult {
		get { return _apiAreaResult; }
	}

	//!< APIresult
	public API_quest_getReward.result getAPIReqwardResult {
		get { return _apiRewardResult; }
	}

	//!< APIresult
	public API_gacha_getList.result getAPIShopResult {
		get { return _apiShopResult; }
	}

	//!< APIresult
	public API_gacha_execute.result getAPIGachaResult {
		get { return _apiGachaResult; }
	}

	#region battle

	/// <summary>
	/// Selects which single player action a tutorial battle accepts. NONE is the default value of
	/// BattleInput._mode.
	/// </summary>
	public enum BATTLE_INPUT_MODE {
		NONE,
		UNIT_MOVE,
		CROSSFIRE,
		CAPTURE,
	}

	/**
	 * @brief   バトル入力制御クラス.
	 */
	public class BattleInput
	{
		public BATTLE_INPUT_MODE _mode;
		/// <summary>
		/// -1 marks a panel that has not been set yet.
		/// </summary>
		public int _moveEnemyChrPanelID = -1;		//!<	入力位置
		public int _moveEnemyTargetPanelID = -1;	//!<	移動先
		public int _movePlayerChrPanelID = -1;		//!<	入力位置
		public int _movePlayerTargetPanelID = -1;	//!<	移動先

		public int _crossfirePanelID = -1;			//!<	クロスファイヤー発動

		///ユニット移動入力
		public bool IsUnitMoveEnable {
			get { return (_mode == BATTLE_INPUT_MODE.UNIT_MOVE); }
		}
		///クロスファイヤー発動
		public bool IsCressfireEnable {
			get { return (_mode == BATTLE_INPUT_MODE.CROSSFIRE); }
		}
		///キャプチャ発動
		public bool IsCaptureEnable {
			get { return (_mode == BATTLE_INPUT_MODE.CAPTURE); }
		}

		///ユニット移動のデータ入力
		public bool setBattleUnitMove(int unitID, int targetPanel) {
			// The move is accepted only in UNIT_MOVE mode. The unit must be the one standing on
			// the scripted player panel, and the target must match the scripted target panel. Only
			// then is it written to TurnInputData. Any other move returns false and records
			// nothing.
			if (_mode != BATTLE_INPUT_MODE.UNIT_MOVE) {
				return false;
			}
			int checkID = MGManager.StageInfo.getCharaID(_movePlayerChrPanelID, false);
			if (checkID == unitID && _movePlayerTargetPanelID == targetPanel) {
				MGManager.TurnInputData.SetData(unitID, targetPanel);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compares against the scripted crossfire panel. While that panel is still -1, only -1
		/// matches.
		/// </summary>
		public bool isSameTargetPanel(int targetPanel) {
			return (targetPanel == _crossfirePanelID);
		}

		///敵ユニット移動のデータ入力
		public void setEnemyUnitMove()  {
			// A negative ID means no enemy unit was found on the scripted panel. In that case the
			// enemy is recorded as not moving.
			int unitID = MGManager.StageInfo.getCharaID(_moveEnemyChrPanelID, true);
			if (unitID >= 0) {
				MGManager.TurnInputData.SetEnemyData(unitID, _moveEnemyTargetPanelID);
			}
			else {
				MGManager.TurnInputData.setEnemyNoMove();
			}
		}

		/// <summary>
		/// These setters only store the scripted values. Checking happens later, in
		/// setBattleUnitMove and setEnemyUnitMove.
		/// </summary>
		public void setBattleInputMode(BATTLE_INPUT_MODE mode) {
			_mode = mode;
		}

		public void setBattleEnemyInput(int chrpanel, int targetPnael) {
			_moveEnemyChrPanelID = chrpanel;
			_moveEnemyTargetPanelID = targetPnael;
		}

		public void setBattlePlayerInput(int chrpanel, int targetPnael) {
			_movePlayerChrPanelID = chrpanel;
			_movePlayerTargetPanelID = targetPnael;
		}

		public void setBattleCrossfireInput(int targetPnael) {
			_crossfirePanelID = targetPnael;
		}
	}
	#endregion

	///バトル入力キャッチ用
	private BattleInput      _input = new BattleInput();
	public BattleInput Input {
		get { return _input; }
	}

	///チュートリアルフォーカスワーク
	public FocusWork Focus {
		get { return _focusWorkObject; }
	}

	#region focus
	/**
	 * @brief   チュートリアル用フォーカスワーククラス.
	 */
	public class FocusWork
	{
		/// <summary>
		/// At most one pickup frame exists at a time. Each Set call either reuses it or deletes it
		/// and creates a new one.
		/// </summary>
		private UIMaskObject_WidgetPickupFrame _btnPickupFrame = null;
		private GameObject	_prefab;

		public FocusWork(GameObject prefab) {
			_prefab	= prefab;
		}

		///入力があったか
		public bool isInput {
			// Returns true when no frame exists, so code waiting for input does not block when
			// nothing is focused.
			get {
				if (_btnPickupFrame == null) {
					return true;
				}
				return _btnPickupFrame.isInput;
			}
		}

		public void Set(Transform root, string targetName, bool isInput) {
			// Looks for the widget under the transparent parent of the cache stack, and passes
			// isMask as false.
			Set(root, targetName, SAManagerBase<SAUISystemManager>.Instance.CacheStackManager.TransParent, isInput, false);
		}

		///名前から特定して、登録
		public void Set(Transform root, string targetName, Transform findRoot, bool isInput, bool isMask = false) {
			// The search includes inactive widgets and needs an exact name match; the first match
			// is used. If nothing matches, nothing happens, and any frame already shown stays.
			List<UIWidget> searched = findRoot.GetComponentsInChildren<UIWidget>(true).Where (a => a.name == targetName).ToList();
			if (searched.Count > 0) {
				Set(root, searched[0], isInput, isMask);
			}
		}

		///特定して、登録
		public void Set(Transform root, UIWidget targetWidget, bool isInput, bool isMask = false) {
			// If the frame already targets a widget with the same name, it is reused instead of
			// being rebuilt. Otherwise the old frame is deleted first, so frames never pile up.
			if (_btnPickupFrame != null && _btnPickupFrame.focusName.Equals(targetWidget.name)) {
				_btnPickupFrame.ReUse(isInput, isMask);
			}
			else {
				Remove(string.Empty);

				// With no root given, the frame is placed under the scene object named "Mask".
				if (root == null) {
					root = GameObject.Find("Mask").transform;
				}

				GameObject frame = SACustomBehaviour.CreateWork(_prefab, root);
				_btnPickupFrame = frame.GetComponent<UIMaskObject_WidgetPickupFrame>();
				_btnPickupFrame.SetTargetWidget(targetWidget, isInput, isMask);
			}
		}

		///位置指定して、登録
		public void Set(Transform root, Vector2 pos, Vector2 size, bool isInput) {
			// The frame is rebuilt only when none exists or its parent differs from root. The
			// position and size below are applied every time, with isMask false.
			if (_btnPickupFrame == null || root != _btnPickupFrame.transform.parent) {
				Remove(string.Empty);

				if (root == null) {
					root = GameObject.Find("Mask").transform;
				}

				GameObject frame = SACustomBehaviour.CreateWork(_prefab, root);
				_btnPickupFrame = frame.GetComponent<UIMaskObject_WidgetPickupFrame>();
			}
			_btnPickupFrame.SetTargetPosition(pos, size, isInput, false);
		}

		///登録解除
		public void Remove(string name = "") {
			if (_btnPickupFrame != null) {
				// A non-empty name removes the frame only when its focusName matches. An empty
				// name removes it in every case.
				if (!string.IsNullOrEmpty(name) && !_btnPickupFrame.focusName.Equals(name)) {
					return;
				}
				_btnPickupFrame.Delete();
				_btnPickupFrame = null;
			}
		}
	}
	#endregion

	/**
	 * @brief   Initialize.
	 * @return  yield return can.
	 */
	private IEnumerator Start()
	{
		// Waits until the data recorder is initialized before reading the saved tutorial step.
		while (!SAUtil_DataRecorder.IsInit) {
			yield return 0;
		}

		// ステップの復帰
		UpdateTutorialStep();

		// マップ遷移用フォーカス
		_loader.Request("RES_ID_UIMaskObject_WidgetPickupFrame");

		while( ! _loader.IsLoadEnd) { yield return 0; }

		// NextSequence waits on the same loader, so a sequence started early does not remove focus
		// before this object exists.
		_focusWorkObject = new FocusWork(_loader.Get<GameObject>("RES_ID_UIMaskObject_WidgetPickupFrame"));
	}

	/**
	 * @brief   チュートリアルステップを更新.
	 * @return  none.
	 */
	public void UpdateTutorialStep()
	{
		// 進捗情報を更新
		string nextStep = AccountManager.TutorialStep;
		// An empty saved value leaves _currentStep as it is.
		if (!string.IsNullOrEmpty(nextStep)) {
			try {
				// NextSequence saves the step as a number string. Enum.Parse accepts that as well
				// as member names, so "40" gives S0040_BATTLE.
				_currentStep = (STEP)System.Enum.Parse(typeof(STEP), nextStep);
			}
			catch {
				// A value that cannot be parsed is cleared, and _currentStep keeps its previous
				// value.
				AccountManager.TutorialStep = string.Empty;
			}
		}
	}

	/**
	 * @brief   次のシークエンスへ.
	 * @return  none.
	 */
	public void CallNextStep(SAUIContentManager content)
	{
		// Moves on to the step after the current one.
		StartCoroutine( NextSequence(content) );
	}

	/**
	 * @brief   チュートリアルスタート.
	 * @return  none.
	 */
	public void StartTutorial(SAUIContentManager content)
	{
		// Reopens the current step without advancing, for example after a restart or a battle
		// retry. At S0000_INITIAL it still advances, to S0010_OPENING.
		StartCoroutine( NextSequence(content, false) );
	}

	/**
	 * @brief   今のステップと引数が同一か.
	 * @return  bool.
	 */
	public bool IsSameStep(params STEP[] step) {
		// Returns false outside tutorial mode, even when _currentStep matches.
		if (_tutorialMode) {
			foreach (STEP check in step) {
				if (_currentStep == check) {
					return true;
				}
			}
		}
		return false;
	}

	/**
	 * @brief   次シーケンスへ.
	 * @param   content        : uiのコンテンツ.
	 * @param   stepUpdate     : 形態のステップ
	 * @return  yield return can.
	 */
	private IEnumerator NextSequence(SAUIContentManager uiContent, bool stepUpdate = true)
	{
		#region 糞！？(可能性を廃除するため)
		// Turned on at every sequence; only the default branch of the switch below turns it off.
		_tutorialMode	= true;
		// Stays S0990_FINISHED when the current step is the last one or is not in stepList.
		STEP nextStep = STEP.S0990_FINISHED;

		// Clears the previous step's API data and battle data. Screens then cannot see stale
		// values before this step's response arrives.
		_apiMypageResult		= null;
		_apiMapResult			= null;
		_apiStageResult			= null;
		_apiAreaResult			= null;
		_apiRewardResult		= null;
		_apiShopResult			= null;
		_apiGachaResult			= null;
		SAStackManager.set<Competition_Data>(null);
		#endregion

		// API報告
		if (!stepUpdate && _currentStep != STEP.S0000_INITIAL) {
			// チュートリアルスタート/バトルリトライ
			nextStep	= _currentStep;
		}
		else {
			// 次へステップ
			if (stepList.Contains(_currentStep)) {
				if (_currentStep != STEP.S0990_FINISHED) {
					// Example: S0040_BATTLE is at index 3, so the next step is index 4,
					// S0050_TALK.
					nextStep	= stepList[stepList.IndexOf(_currentStep) + 1];
				}
			}
		}

		// リソースロード完了判定
		while (!_loader.IsLoadEnd) { yield return 0; }

		// フォーカス削除
		if (_focusWorkObject != null) {
			// Removes any focus frame left over from the step being left.
			_focusWorkObject.Remove(string.Empty);
		}

		// APIを叩く
		if(!string.IsNullOrEmpty(AccountManager.UserID) )
		{
			var apiWait = false;
			// The API is called with the step being entered, not the one being left. The loop
			// waits until the callback sets the flag.
			CallTutorialAPI(uiContent, nextStep, () => { apiWait = true; }, false);
			while(! apiWait) {
				yield return 0;
			}
		}

		// ガシャ回数が0ならスキップさせる
		if(nextStep == STEP.S0210_GACHA && _apiGachaResult.totalCount == 0) {
			// When the server reports a gacha total count of 0, S0210_GACHA is recorded as reached
			// and a new sequence starts, which advances to S0220_SHOP. Because that new sequence
			// leaves S0210, the gacha event in adjustInfoTable is still sent.
			_currentStep		= nextStep;
			AccountManager.TutorialStep	= ((int)_currentStep).ToString();
			CallNextStep(uiContent);
			yield break;
		}

		// 画面遷移
		if(uiContent != null) {
			// Waits until the UI is idle before requesting a new screen.
			while( ! uiContent.IsStateIdle ) {
				yield return 0;
			}
		}

		switch (nextStep) {
			case STEP.S0010_OPENING:								// ご当地アイドルオープニング
				SAUISystemManager.setScreenChange("RES_ID_UIScreenRegist");
				break;

			case STEP.S0030_TALK:									// ご当地アイドル開始前会話
				if (SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo == null) {
					// Makes sure the global info has been loaded before the story talk screen
					// opens.
					yield return SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo().ToAwaitableEnumerator();
				}
				{
					// The script resource name is built from the step. For example, S0030_TALK
					// gives "RES_ID_S0030_TALK_json".
					UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender(
						"lwf_StoryBack", "RES_ID_" + nextStep.ToString() + "_json", "TUTORIAL_STEP_NEXT"
					);
					SAUISystemManager.setScreenChange(
						"RES_ID_UIScreenTalkStory", "RES_ID_UIPAGETALK_STORYLWFBACK", sender, true
					);
				}
				break;

			case STEP.S0050_TALK:									// 戦闘後会話 - 1
			case STEP.S0130_TALK:									// 戦闘後会話 - 2
			case STEP.S0180_TALK:									// 戦闘後会話 - 3
				{
					// All three post-battle talks share this sender. They differ only in the
					// script picked by the step name.
					UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender(
						"lwf_StoryBackCut", "RES_ID_" + nextStep.ToString() + "_json", "TUTORIAL_STEP_NEXT"
					);
					SAUISystemManager.setScreenChange(
						"RES_ID_UIScreenTalkStory", "RES_ID_UIPAGETALK_STORYLWFBACK", sender, true
					);
				}
				break;

			case STEP.S0060_TIPS:									// Tips
				{
					UIPageTutorial_TipsDisp.Sender sender = new UIPageTutorial_TipsDisp.Sender(UIPageTutorial_TipsDisp.MODE.TIPS_TUTORIAL_0040);
					SAUISystemManager.setScreenChange("RES_ID_UIScreenTutorial", "RES_ID_UIPAGETUTORIAL_TIPSDISP", sender, true);
				}
				break;

			case STEP.S0080_TALK:									// クエスト選択画面会話
				{
					UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender(
						"RES_ID_" + nextStep.ToString() + "_json", "TUTORIAL_STEP_NEXT"
					);
					SAUISystemManager.setScreenChange("RES_ID_UIScreenTalkStory", sender);
				}
				break;

			case STEP.S0090_PROGRESS:								// 遊説進捗報告
				SAUISystemManager.setScreenChange("RES_ID_UIScreenStageProgress", true);
				break;

			case STEP.S0100_ELECTION:								// 総選挙遊説画面
				SAUISystemManager.setScreenChange("RES_ID_UIScreenElection", true);
				break;

			case STEP.S0120_RESULT:									// 戦闘結果画面
				{
					// Builds a tutorial result screen with a fixed win and stage ID -1. It does
					// not use a real stage.
					UIScreenResult.Sender sender = new UIScreenResult.Sender();
					sender.stageID	= -1;
					sender.resignFlg	= 0;
					sender._battleType = Competition_Data.BattleType.Tutorial;
					sender.isWin		= true;
					sender.isArenaBattle	= false;
					SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", sender);
				}
				break;

			case STEP.S0200_SHOP:									// ショップ
			case STEP.S0210_GACHA:									// ガチャ
			case STEP.S0220_SHOP:									// ショップ return
				SAUISystemManager.setScreenChange("RES_ID_UIScreenShop", true);
				break;

			case STEP.S0070_QUEST:									// クエスト選択画面
			case STEP.S0150_STRATEGIST_TRIAL:						// 軍師適正
				SAUISystemManager.setScreenChange("RES_ID_UIScreenQuestSelect", true);
				break;

			case STEP.S0190_MYPAGE:									// マイページ gift box時
			case STEP.S0230_MYPAGE:									// マイページ return
			case STEP.S0250_MYPAGE:									// マイページ ささやかなプレゼント
				SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage", true);
				break;

			case STEP.S0040_BATTLE:									// 最初のバトル
			case STEP.S0110_BATTLE:									// 二回目の戦闘
				SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");
				break;

			case STEP.S0240_FORMATION:								// 編成
				SAUISystemManager.setScreenChange("RES_ID_UIScreenFormation", true);
				break;

			case STEP.S0260_MOVIE:									// エンディングムービー
				SAUISystemManager.setScreenChange("RES_ID_UIScreenTutorial", "RES_ID_UIPAGETITLE_OPENINGMOVIE", null, true);
				break;

			// Reached with S0990_FINISHED and with any step that has no case, such as
			// S0000_INITIAL. This ends tutorial mode and goes to my page.
			default:
				_tutorialMode	= false;
				SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage", true);
				break;
		}

		// adjust INFO
		if (adjustInfoTable.ContainsKey(_currentStep)) {
			// _currentStep is still the step being left at this point, because it is updated only
			// afterwards.
			Adjust.saTrackEvent(adjustInfoTable[_currentStep]);
		}

		// ステップ
		_currentStep			= nextStep;
		// Saved as a number string, for example "130" for S0130_TALK. UpdateTutorialStep reads it
		// back.
		AccountManager.TutorialStep	= ((int)_currentStep).ToString();

		yield return 0;
		// Waits one frame, then waits until the content is idle again, so the coroutine finishes
		// only after the transition has settled.
		while(! uiContent.IsStateIdle ) {
			yield return 0;
		}
	}

	/**
	 * @brief   チュートリアルアイドル状態になったか.
	 * @return  bool.
	 */
	public bool isOnStateIdle_PlayTutorial(SAUIContentManager contentRoot)
	{
		if (!IsTutorialMode) {
			return false;
		}

		string page = string.Empty;
		// Only the my-page, battle, election/progress and shop steps have a talk page. Every other
		// step returns false and opens nothing.
		switch (_currentStep) {
			case STEP.S0190_MYPAGE:
			case STEP.S0230_MYPAGE:
			case STEP.S0250_MYPAGE:
				page = "RES_ID_UIPAGETALK_TIPSTALK";
				break;

			case STEP.S0040_BATTLE:
			case STEP.S0110_BATTLE:
				page = "RES_ID_UIPAGETUTORIAL_BATTLETALK";
				break;

			case STEP.S0090_PROGRESS:
			case STEP.S0100_ELECTION:
			case STEP.S0200_SHOP:
			case STEP.S0220_SHOP:
				page = "RES_ID_UIPAGETUTORIAL_ELECTIONTALK";
				break;
		}

		if (string.IsNullOrEmpty(page)) {
			return false;
		}

		UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender(
			nowStepJsonName, "TUTORIAL_STEP_NEXT"
		);

		// Opens the page with PageOpenOverFrame when the content is an over-frame manager, and
		// with PageOpen otherwise.
		if (contentRoot as SAUIOverFrameManager == null) {
			contentRoot.PageOpen(page, sender, true);
		}
		else {
			(contentRoot as SAUIOverFrameManager).PageOpenOverFrame(page, sender);
		}
		return true;
	}

	/// <summary>
	/// チュートリアルAPI一括呼出
	/// </summary>
	/// <param name='uiContent'>
	/// ユーザーインターフェースコンテンツ.
	/// </param>
	/// <param name='step'>
	/// 次のステップ.
	/// </param>
	/// <param name='cb'>
	/// コールバック.
	/// </param>
	private void CallTutorialAPI(SAUIContentManager uiContent, STEP step, Action cb, bool isRetry) {
		// The callback cb runs only from the response handler below. With no user ID, or with a
		// null uiContent, no request is made and cb is never called.
		_apiResultObject = null;

		if (string.IsNullOrEmpty(AccountManager.UserID)) {
			return;
		}

		if (uiContent != null) {
			// "pid" is the step number as text, for example "150". "retry_flg" is "1" only when
			// the call comes from ReCallAPI.
			Dictionary<string, string>	param = new Dictionary<string, string>() {
				{ "pid", 		((int)step).ToString()	},		//!< ステップ番号
				{ "retry_flg",	(isRetry ? "1" : "0")	},		//!< リトライ
			};

			SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCall<API_tutorial_manageProgress.result>(
				param, (API_tutorial_manageProgress.result result) => {
					AppDebug.Log("KPI報告が完了しました (" + step.ToString() + ")");
					_apiResultObject = result;

					// Splits the single combined response into the result shapes used elsewhere.
					// The getAPI... properties return them.
					_apiAreaResult = new API_quest_getAreaList.result() {
						areaList					= _apiResultObject.areaList,
						deckInfo					= _apiResultObject.questDeckInfo,
						stageInfo					= _apiResultObject.stageInfo,
						captureItemList 			= _apiResultObject.captureItemList
					};

					_apiStageResult = new API_quest_getStageList.result() {
						stageList					= _apiResultObject.stageList,
						talkList					= _apiResultObject.talkList,
					};

					_apiRewardResult = new API_quest_getReward.result() {
						CurrentGem					= _apiResultObject.CurrentGem,
						CurrentVm					= _apiResultObject.CurrentVm,
						captureList					= _apiResultObject.captureList,
						quest_status				= _apiResultObject.quest_status,
						errorCd						= _apiResultObject.errorCode,
						enableCaptureFlg			= _apiResultObject.enableCaptureFlg,
					};

					_apiShopResult = new API_gacha_getList.result() {
						gachaPageList				= _apiResultObject.gachaPageList,
						ticketItemList				= _apiResultObject.ticketItemList,
					};

					_apiMapResult = new API_quest_getMapList.result() {
						mapList						= _apiResultObject.mapList,
					};

					_apiMypageResult = new API_user_mainPage.result() {
						createList					= _apiResultObject.createList,
						presentList					= _apiResultObject.presentList,
						maxExtensionCreateCnt		= _apiResultObject.maxExtensionCreateCnt,
						missionClearCnt				= _apiResultObject.missionClearCnt,
						infoCount					= _apiResultObject.infoCount,
						questMapList				= _apiResultObject.questMapList,
						arenaList					= _apiResultObject.arenaList,
						PREMIUM_DATE				= _apiResultObject.PREMIUM_DATE,
						miniCharaInfoList			= _apiResultObject.miniCharaInfoList,
						MenuInfo					= _apiResultObject.MenuInfo,
					};

					_apiGachaResult = new API_gacha_execute.result() {
						gachaResult  				= _apiResultObject.gachaResult,
						totalCount 					= _apiResultObject.totalCount,
						errorCode					= _apiResultObject.errorCode,
						CurrentVm					= _apiResultObject.CurrentVm,
						CurrentGem					= _apiResultObject.CurrentVm,
					};

					// バトル情報登録
					Competition_Data cdata = new Competition_Data();
					// Stage info is taken from the first stage, and only when the stage list is
					// not empty.
					if( _apiResultObject.stageList != null && _apiResultObject.stageList.Count > 0 ) {
						cdata.StageInfo	= SelectStageInfoMapper.ToSelectStageInfo(_apiResultObject.stageList[0]);
					}
					API_battle_getBattleInfo.result _bInfo = new API_battle_getBattleInfo.result() {
						areaInfo			= _apiResultObject.areaInfo,
						fieldInfo			= _apiResultObject.fieldInfo,
						deckInfo			= _apiResultObject.battleDeckInfo,
						enemyDeckInfo		= _apiResultObject.enemyDeckInfo,
						captureItemInfo		= _apiResultObject.captureItemInfo,
						myInfo				= _apiResultObject.myInfo,
						enemyPlayerInfo		= _apiResultObject.enemyPlayerInfo,
						lastDeckInfo		= _apiResultObject.lastDeckInfo,
						unitTypeList		= _apiResultObject.unitTypeList,
						quest_div			= _apiResultObject.quest_div,
						enableCaptureFlg	= _apiResultObject.enableCaptureFlg,
					};
					// 変換
					Dictionary<int,int> characterDic = new Dictionary<int,int>();
					// Maps DECK_ORDER to POSITION_CODE. The first entry for each order wins, and
					// negative positions are skipped. For example, orders (1,5), (1,7), (2,-1)
					// give {1:5}.
					foreach(API_battle_getBattleInfo.deckInfo deck in _bInfo.deckInfo) {
						if(!characterDic.ContainsKey(deck.DECK_ORDER) && deck.POSITION_CODE >= 0) {
							characterDic.Add(deck.DECK_ORDER, deck.POSITION_CODE);
						}
					}
					cdata.SetCharacter(characterDic, -1);

					// This checks _currentStep, not step. Called from NextSequence, that is the
					// step being left; called from ReCallAPI, it is the current step.
					if (_currentStep == STEP.S0150_STRATEGIST_TRIAL) {
						cdata.SetBattleType(Competition_Data.BattleType.StrategistMastery);
					} else {
						cdata.SetBattleType(Competition_Data.BattleType.Tutorial);
					}
					cdata.BattleInfo	= _bInfo;
					cdata.SetBattleID(0);
					// The battle data is saved under "BATTLEINFO", after the battle ID has been
					// set to 0.
					cdata.Save("BATTLEINFO");

					// Called only after every result field and the battle data are ready, so the
					// waiting coroutine sees complete data.
					cb();
				}
			);
		}
	}

	/// <summary>
	/// チュートリアルAPI再呼出
	/// </summary>
	public void ReCallAPI(SAUIContentManager content, Action cb) {
		// Sends the current step again with the retry flag set. Outside tutorial mode NowStep is
		// S0990_FINISHED, so that value is what gets sent.
		CallTutorialAPI(content, NowStep, cb, true);
	}

	/// <summary>
	/// ステップを初期化
	/// </summary>
	public void ResetTutorialStep() {
		// Resets only the in-memory step. AccountManager.TutorialStep and tutorial mode are left
		// unchanged.
		_currentStep		= STEP.S0000_INITIAL;
		_isFirstCallEnd		= false;
	}
}
