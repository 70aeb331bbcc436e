// The game's own code, missing from the first commit, written from its callers: the battle screen's main page
// (MGManager.Page). It shows the tension gauges, the speed order and reserve icons, the skill detail of a touched unit,
// the enemy's name, the loading gauge and the wait text, and takes the player's input for the turn: a unit dragged
// from its panel to another panel of the own board moves it, to the enemy board (with the cross fire or hunt button
// on) aims the cross fire or the hunt there; in auto mode the AI (MGAIManager) plays for the player.
// It opens the battle log (btBattleLog), shows the auto mark and, while the battle waits for a move with a time limit, the
// time left (MGObject_InputTimer); a watched battle takes applause (btApplause) and skips the thinking time (btSkip).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageMainGame : UIPageAppBase
{
	[SerializeField] private MGObject_tensionGauge _playerTensionGauge;
	[SerializeField] private MGObject_tensionGauge _enemyTensionGauge;
	[SerializeField] private MGObject_SkillDetail _skillDetail;
	[SerializeField] private UIGrid _speedIconGrid;
	[SerializeField] private MGObject_UISpeedIcon _speedIconPrefab;
	[SerializeField] private UIGrid _playerReserveGrid;
	[SerializeField] private MGObject_UIReserveIcon _playerReserveIconPrefab;
	[SerializeField] private UIGrid _enemyReserveGrid;
	[SerializeField] private MGObject_UIEnemyReserveIcon _enemyReserveIconPrefab;
	[SerializeField] private UILabel _enemyName;
	[SerializeField] private UILabel _waitText;
	[SerializeField] private UISlider _loadingGauge;
	[SerializeField] private UILabel _loadingText;
	[SerializeField] private GameObject _uiRoot;
	[SerializeField] private GameObject _autoMark;
	[SerializeField] private MGObject_InputTimer _inputTimer;
	[SerializeField] private GameObject _watchingButtons;

	/// <summary>クロスファイア可能時のボタン演出</summary>
	public GameObject _btCrossFireEffect;
	/// <summary>ロード画面のフェード</summary>
	public UITweener _loadingTweener;

	/// <summary>
	/// Keeps the speed icons created last time, so SetSpeedIconList can destroy them before it
	/// builds the new row.
	/// </summary>
	private readonly List<MGObject_UISpeedIcon> _speedIcons = new List<MGObject_UISpeedIcon>();
	/// <summary>
	/// Switched by btAuto and cleared by AutoRelease. While it is true, Update takes the turn's
	/// move from the AI instead of from touches.
	/// </summary>
	private bool _isAuto;
	/// <summary>
	/// Starts as true and is changed only by SetUIMotion. IsCan3DTouch reads it, so hiding the UI
	/// also blocks board touches.
	/// </summary>
	private bool _isUIShow = true;

	/// <summary>バトル画面のページ管理（カットインやダイアログを開く）</summary>
	public SAUIContentManager ContentManager { get { return ContentRoot; } }

	public MGObject_tensionGauge P_TensionGauge { get { return _playerTensionGauge; } }
	public MGObject_tensionGauge E_TensionGauge { get { return _enemyTensionGauge; } }

	/// <summary>3D盤面をタッチしてよいか（入力待ちで、UIが出ている間）</summary>
	public bool IsCan3DTouch
	{
		get
		{
			// All four must hold together: init has ended, the UI is shown, the battle does not
			// force touches off, and the phase is INPUT.
			return MGManager.InitEnd && _isUIShow && !MGManager.BattleInfo.IsForceNoTouch
				&& MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT;
		}
	}

	protected override IEnumerator UIInit()
	{
		if (_waitText != null)
		{
			_waitText.gameObject.SetActive(false);
		}
		yield return 0;
	}

	protected override void GNaviSetting()
	{
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// チュートリアルバトルの会話
		if (SAManagerBase<AppTutorialManager>.Instance.isOnStateIdle_PlayTutorial(ContentRoot))
		{
			// Returns true when the tutorial opens its talk at this idle state; otherwise the base
			// check decides.
			return true;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		// Buttons are ignored until the battle has finished init, because every case reads
		// MGManager state.
		if (!MGManager.InitEnd)
		{
			return;
		}
		switch (btn.name)
		{
			case "btCrossFire":
				// クロスファイア: 狙う敵パネルを選ぶ間、ダイアログ（取り消し）を出す
				if (P_TensionGauge.IsAvailable && !MGManager.BattleInfo.CrossFireInputFlag)
				{
					// The flag is turned on before the dialog opens, so Update treats the next
					// drag that ends on the enemy board as the cross fire target. The flag check
					// in the condition stops a second tap from opening the dialog again.
					MGManager.BattleInfo.SwitchCrossfireFlg();
					ContentManager.PageOpen("RES_ID_UIPAGEMAINGAME_CROSSFIREDIALOG", null, true);
				}
				break;
			case "btHunt":
				// 捕獲: アイテムを選ぶダイアログを出し、狙う敵パネルを選ぶ
				if (MGManager.BattleInfo.GetHaveItem() && !MGManager.BattleInfo.HuntInputFlag)
				{
					MGManager.BattleInfo.SwitchHuntFlg();
					// This effect is removed again in HuntCancel or when Update takes the hunt
					// target.
					MGManager.BattleInfo.CreateCanNotHuntEffect();
					ContentManager.PageOpen("RES_ID_UIPAGEMAINGAME_HUNTDIALOG", null, true);
				}
				break;
			case "btAuto":
				// Runs as a coroutine, but the toggle itself happens before its first yield.
				StartCoroutine(changeAuto());
				break;
			case "btMenu":
				ContentManager.PageOpen("RES_ID_UIPAGEMAINGAME_MENU", null, true);
				break;
			case "btBattleLog":
				ContentManager.PageOpen("RES_ID_UIPAGEMAINGAME_BATTLELOG", null, true);
				break;
			case "btApplause":
				// 観戦: 拍手（ターンごとにSetListApplauseが数を残す）
				MGManager.WatchManager.AddApplause();
				break;
			case "btSkip":
				// 観戦: 考えた時間を待たずに進める
				MGManager.WatchManager.SwitchIsTimeSkip();
				break;
		}
	}

	private void Update()
	{
		if (MGManager.InitEnd)
		{
			// 観戦の拍手・スキップ、入力の残り時間
			_watchingButtons.SetActive(MGManager.WatchManager != null);
			// The timer shows only in the INPUT phase when the battle's time is not infinite. The
			// label is refreshed every frame from the battle's timer count.
			bool isTimer = MGManager.PhaseManager.NowPhase == MGDef.PHASE.INPUT && !MGManager.BattleInfo.timeIsInfinity;
			_inputTimer.gameObject.SetActive(isTimer);
			if (isTimer)
			{
				_inputTimer.SetTimerLabel(MGManager.BattleInfo.getTimerCount);
			}
		}
		// The rest of the method handles the player's move, so it runs only in the INPUT phase
		// after init.
		if (!MGManager.InitEnd || MGManager.PhaseManager.NowPhase != MGDef.PHASE.INPUT)
		{
			return;
		}
		MGManager.InputData input = MGManager.TurnInputData;
		// Once the player's input for the turn has ended, this method sets nothing more.
		if (input == null || input.IsPlayerInputEnd)
		{
			return;
		}

		if (_isAuto)
		{
			// The AI result is read once per frame until the input ends. Null means no move; a
			// cross fire result gives only a panel; any other result gives a unit and a panel.
			MGAIManager.ChrMovePoint move = MGManager.AIManager.MoveCalculation(false);
			if (move == null)
			{
				input.setNoMove();
			}
			else if (move.IsCrossFire)
			{
				input.SetCrossFirePanel(move.CrossFireIndex);
			}
			else
			{
				input.SetData(move.DeckID, move.PanelIndex);
			}
			// Returning here keeps touches from also setting input while auto mode is on.
			return;
		}

		// Touch input is read only on the frame a touch ends, and only while board touches are
		// allowed.
		if (!IsCan3DTouch || !MGManager.StageInfo.isTouchEndTiming())
		{
			return;
		}
		int endPanel = MGManager.StageInfo.getTouchEndPanelIndex();
		// A negative index means the touch ended off any panel, so nothing is set.
		if (endPanel < 0)
		{
			return;
		}
		int startPanel = MGManager.StageInfo.getTouchStartPanelIndex(false);
		// deckId is -1 when the drag did not start on a panel, or when getCharaID returns -1 for
		// the panel it did start on.
		int deckId = startPanel < 0 ? -1 : MGManager.StageInfo.getCharaID(startPanel, false);

		if (MGManager.StageInfo.Field3DWork.dragEndFieldIsEnemy)
		{
			// 敵盤のパネル: クロスファイアか捕獲の狙い
			if (MGManager.BattleInfo.CrossFireInputFlag)
			{
				input.SetCrossFirePanel(endPanel);
				MGManager.BattleInfo.CreateTagetEffect(endPanel, true);
				MGManager.BattleInfo.SwitchCrossfireFlg();
				// Closes the cross fire dialog opened by btCrossFire, after the flag is cleared.
				ContentRoot.BackPage();
			}
			else if (MGManager.BattleInfo.HuntInputFlag)
			{
				// The hunt panel is set even when the drag did not start on a unit; the hunt
				// character is set only when it did.
				if (deckId != -1)
				{
					input.SetHuntCharacter(deckId);
				}
				input.SetHuntPanel(endPanel);
				MGManager.BattleInfo.SwitchHuntFlg();
				MGManager.BattleInfo.DestroyCanNotHuntEffect();
				// Closes the hunt dialog that btHunt opened.
				ContentRoot.BackPage();
			}
		}
		else if (deckId != -1 && endPanel != startPanel && MGManager.BattleInfo.isCanMove(deckId, false)
			&& !MGManager.BattleInfo.CrossFireInputFlag && !MGManager.BattleInfo.HuntInputFlag)
		{
			// 自盤: 駒を別のパネルへ動かす（狙いの最中は動かさない。チュートリアルでは指示どおりの手だけ）
			if (MGManager.BattleData.BTType != Competition_Data.BattleType.Tutorial)
			{
				// Outside the tutorial, a move to another own panel becomes the turn's input. A
				// drop on the same panel, or a unit that cannot move, is ignored.
				input.SetData(deckId, endPanel);
			}
			else
			{
				// In the tutorial, the move goes to the tutorial manager instead of the turn
				// input.
				SAManagerBase<AppTutorialManager>.Instance.Input.setBattleUnitMove(deckId, endPanel);
			}
		}
	}

	//---------------------------------------------------------------------------------
	// 表示

	public void SetEnemyName(string name)
	{
		_enemyName.text = name;
	}

	public void SwitchWaitText(bool isShow, string text)
	{
		_waitText.gameObject.SetActive(isShow);
		_waitText.text = text;
	}

	public void SetLoadingGauge(float ratio, string text, bool isShow)
	{
		_loadingGauge.gameObject.SetActive(isShow);
		_loadingGauge.value = ratio;
		_loadingText.text = text;
	}

	/// <summary>バトルUIの表示・非表示（勝敗表示の前に下げる）</summary>
	public void SetUIMotion(bool isShow)
	{
		_isUIShow = isShow;
		// The whole battle UI root follows the same flag that gates board touches.
		_uiRoot.SetActive(isShow);
	}

	public void SetFeverTensionGauge()
	{
		P_TensionGauge.SetFever();
		E_TensionGauge.SetFever();
	}

	/// <summary>行動順アイコン: isNextなら先頭が行動を終えた印</summary>
	public void SetSpeedIconList(List<MGChrParam> prmList, bool isNext)
	{
		foreach (MGObject_UISpeedIcon icon in _speedIcons)
		{
			// The old icons are destroyed and the list is cleared before the new row is built, so
			// icons never pile up.
			Destroy(icon.gameObject);
		}
		_speedIcons.Clear();

		for (int i = 0; i < prmList.Count; i++)
		{
			MGObject_UISpeedIcon icon = SACustomBehaviour.CreateWork(_speedIconPrefab.gameObject, _speedIconGrid.transform).GetComponent<MGObject_UISpeedIcon>();
			icon.gameObject.SetActive(true);
			icon.SetData(prmList[i]);
			// Only the first icon can animate. For three params with isNext false, the first plays
			// START and the other two play IDLE; with isNext true, the first plays NEXT.
			icon.SetAnimation(i > 0 ? MGDef.SPEED_ICON_ANIMATION.IDLE : (isNext ? MGDef.SPEED_ICON_ANIMATION.NEXT : MGDef.SPEED_ICON_ANIMATION.START));
			_speedIcons.Add(icon);
		}
		_speedIconGrid.Reposition();
	}

	/// <summary>控えのアイコンを並べる</summary>
	public IEnumerator SetReserveIconList(List<MGChrParam> prmList, bool isEnemy)
	{
		UIGrid grid = isEnemy ? _enemyReserveGrid : _playerReserveGrid;
		GameObject prefab = isEnemy ? _enemyReserveIconPrefab.gameObject : _playerReserveIconPrefab.gameObject;
		// This loop runs by child index over whatever is under the grid, not over a kept list.
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		// Unity's Destroy takes effect after the current frame, so waiting one frame clears the
		// old icons before new ones are added and the grid is repositioned.
		yield return 0;

		foreach (MGChrParam prm in prmList)
		{
			GameObject obj = SACustomBehaviour.CreateWork(prefab, grid.transform);
			obj.SetActive(true);
			obj.GetComponent<MGObject_UIUnitIconBase>().SetData(prm);
		}
		grid.Reposition();
	}

	//---------------------------------------------------------------------------------
	// スキル詳細

	public void SetSkillDetail(MGChrParam prm)
	{
		_skillDetail.gameObject.SetActive(true);
		_skillDetail.SetCharacterParam(prm);
	}

	public void DeleteSkillDetail()
	{
		_skillDetail.setHideClear();
		_skillDetail.gameObject.SetActive(false);
	}

	public bool GetDetailActive()
	{
		return _skillDetail.gameObject.activeSelf;
	}

	public bool GetEqualDetail(MGChrParam prm)
	{
		// True only while the detail is visible and shows the given parameter.
		return GetDetailActive() && _skillDetail.getEqual(prm);
	}

	//---------------------------------------------------------------------------------
	// 入力の取り消し・オート

	public void CrossfireCancel()
	{
		if (MGManager.BattleInfo.CrossFireInputFlag)
		{
			MGManager.BattleInfo.SwitchCrossfireFlg();
		}
		// The cross fire flag is cleared only if it is set, but the dialog is always closed.
		ContentRoot.BackPage();
	}

	public void HuntCancel()
	{
		if (MGManager.BattleInfo.HuntInputFlag)
		{
			MGManager.BattleInfo.SwitchHuntFlg();
		}
		MGManager.BattleInfo.DestroyCanNotHuntEffect();
		// Clears any hunt panel already chosen, so a cancelled hunt leaves no target in the turn
		// input.
		MGManager.TurnInputData.SetHuntPanel(-1);
		ContentRoot.BackPage();
	}

	public IEnumerator changeAuto()
	{
		_isAuto = !_isAuto;
		if (_autoMark != null)
		{
			_autoMark.SetActive(_isAuto);
		}
		yield return 0;
	}

	/// <summary>オートを解く（アプリが中断された時）</summary>
	public void AutoRelease()
	{
		// Unlike changeAuto, this always turns auto off, whatever its state was.
		_isAuto = false;
		if (_autoMark != null)
		{
			_autoMark.SetActive(false);
		}
	}
}
