/*
 * Shows the experience gained after a quest, battle or expedition, with the hero mastery gauge, a
 * bonus breakdown and the deck's unit list. UIInit loads three prefabs, then calls the
 * add-unit-exp web API and resets global info. The API callback either closes the page at once, or
 * fills the views and, when bonuses apply, hands the result to setupAnimation. setupAnimation
 * registers a chain of waits, each keyed on one value of _currentAnimState, and each step sets the
 * state the next one waits for. The skip button sets _isSkip, which makes every later step jump to
 * its end value, and quitPage picks the return screen from the Sender's display mode.
 */
using WeldaNex;
using static WeldaNex.SAResourceManager;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// A page that reveals the experience result step by step, with a skip button that completes the
/// reveal and a close button that leaves the page.
/// </summary>
public class UIPageCommon_GetExp : UIAnimatorPageAppBase
{
	/// <summary>
	/// UIInit and the setup methods pass these same resource IDs as literal strings, so a renamed
	/// resource has to be changed in both places.
	/// </summary>
	private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";

	private const string RES_ID_UIOBJECTCOMMON_GETEXPCELL = "RES_ID_UIOBJECTCOMMON_GETEXPCELL";

	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	private const float ENABLED_COLOR = 1f;

	private const float DISABLED_COLOR = 0.5f;

	/// <summary>
	/// Durations in seconds of the animation steps. setupAnimation writes the same numbers as
	/// literals in its tween calls.
	/// </summary>
	private const float SHOW_UI_READY_TIME = 0.5f;

	private const float SHOW_MASTERY_UI_TIME = 0.2f;

	private const float SHOW_MASTERY_GAUGE_UI_TIME = 0.3f;

	private const float SHOW_BONUS_UI_TIME = 0.2f;

	private const float SHOW_BASE_BONUS_UI_TIME = 0.2f;

	private const float SHOW_WIN_BONUS_UI_TIME = 0.2f;

	private const float SHOW_AFFINITY_BONUS_UI_TIME = 0.2f;

	private const float SHOW_PREMIUM_BONUS_UI_TIME = 0.3f;

	private const float SHOW_TOTAL_BONUS_UI_TIME = 0.5f;

	private const float SHOW_UNITLIST_UI_TIME = 0.2f;

	[SerializeField]
	private UILabel _labelFreeText;

	[SerializeField]
	private GameObject _objHeroMasteryView;

	[SerializeField]
	private UIWidget _objThumbRoot;

	[SerializeField]
	private GameObject _objObjectiveView;

	[SerializeField]
	private UISlider _gaugeSlider;

	[SerializeField]
	private UILabel _labelGaugeRate;

	[SerializeField]
	private UILabel _labelObjective;

	[SerializeField]
	private GameObject _objMaxLevelView;

	[SerializeField]
	private GameObject _objLevelUpEnabled;

	[SerializeField]
	private GameObject _objBonusView;

	[SerializeField]
	private UILabel _labelBaseExp;

	[SerializeField]
	private UIWidget _wdjWinBonusRoot;

	[SerializeField]
	private UISprite _sprWinExp;

	[SerializeField]
	private UILabel _labelWinBonus;

	[SerializeField]
	private UIWidget _wdjAffinityBonusRoot;

	[SerializeField]
	private UISprite _sprAffinityExp;

	[SerializeField]
	private UILabel _labelAffinityBonus;

	[SerializeField]
	private GameObject _objAffinityBonusGauge;

	[SerializeField]
	private UILabel _labelAffinityBonusRate;

	[SerializeField]
	private UISprite _sprAffinityBonusBase;

	[SerializeField]
	private UISlider _sliderAffinityBonusRate;

	/// <summary>
	/// Markers indexed in the same order as the affinity bonus's gaugeScaleList, so this array
	/// needs at least as many entries as that list.
	/// </summary>
	[SerializeField]
	private GameObject[] _objAffinityBonusRate;

	[SerializeField]
	private GameObject _objNoBonusView;

	[SerializeField]
	private UILabel _labelNoBonus;

	[SerializeField]
	private UIWidget _wdjPremiumBonusRoot;

	[SerializeField]
	private UISprite _sprPremiumExp;

	[SerializeField]
	private UILabel _labelPremiumBonus;

	[SerializeField]
	private UILabel _labelTotalBonus;

	[SerializeField]
	private UITable _tableTotalBonus;

	/// <summary>
	/// Set from the API's actionDisabledFlg. When it is false, UIInit closes the page instead of
	/// showing any result.
	/// </summary>
	private bool _isMasteryEnabled = true;

	private int _resultDiv;

	/// <summary>
	/// Drives the animation chain. It starts at INIT, the enum's first value, and becomes READY
	/// only once ContentRoot is idle, which starts the first step.
	/// </summary>
	private ANIM_STATE _currentAnimState;

	[SerializeField]
	private GameObject _objUnitListView;

	[SerializeField]
	private UITemplate_ScrollViewGenerator _scrollViewGenerator;

	[SerializeField]
	private UIButton _btClose;

	[SerializeField]
	private UIButton _btSkip;

	/// <summary>
	/// Only ever set to true, by the skip button, so once pressed it applies to the running tween
	/// and to every later step.
	/// </summary>
	private bool _isSkip;

	private List<UIObjectCommon_GetExpCell> _cellList = new List<UIObjectCommon_GetExpCell>();

	private API_chara_getLockList.result _lockListResult;

	/// <summary>
	/// Read in UIInit. quitPage dereferences it without a null check.
	/// </summary>
	private Sender _sender;

	/// <summary>
	/// Chooses the screen quitPage moves to.
	/// </summary>
	public enum DISP_MODE
	{
		QUEST,
		PVP,
		OTHER
	}

	/// <summary>
	/// Parameters from the screen that opened this page. DispMode defaults to OTHER, which makes
	/// quitPage simply go back one page.
	/// </summary>
	public class Sender : SenderBase
	{
		private DISP_MODE _dispMode = DISP_MODE.OTHER;

		public DISP_MODE DispMode
		{
			get
			{
				return _dispMode;
			}
			set
			{
				_dispMode = value;
			}
		}

		public int ShowTargetQuestID
		{
			get;
			set;
		}

		/// <summary>
		/// Only read in QUEST mode: the value 2 returns to the heroes quest select screen, and any
		/// other value returns to the expedition one.
		/// </summary>
		public int OpenQuestMapDivGroup
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Steps of the result animation, listed in the order setupAnimation advances through them,
	/// from READY to END.
	/// </summary>
	private enum ANIM_STATE
	{
		INIT,
		READY,
		SHOW_MASTERY_VIEW,
		MASTERY_UPDATE,
		SHOW_BONUS_VIEW,
		BASE_BONUS,
		WIN_BONUS,
		AFINITY_BONUS,
		PREMIUM_BONUS,
		TOTAL_BONUS,
		SHOW_CREATURE_LIST_VIEW,
		CREATURE_LIST,
		CLOSE,
		END
	}

	protected override IEnumerator UIInit()
	{
		// The panel starts fully transparent, so nothing shows while resources and the API result
		// are loading.
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = 0f;
		}
		_sender = GetSenderObject<Sender>();
		// The resources are only queued here. The loop below waits for IsLoadEnd, because the
		// setup methods call GetResource on them inside the API callback.
		ContentRoot.LoadRequest<GameObject>("RES_ID_UIOBJECTCOMMON_GETEXPCELL");
		ContentRoot.LoadRequest<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		ContentRoot.LoadRequest<SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");
		while (!ContentRoot.IsLoadEnd)
		{
			yield return 0;
		}
		// Set at the end of the API callback, in both branches. UIInit spins on it so the page
		// does not finish initialising before its views are filled.
		bool isInit = false;
		// Runs the web API call, sent with no parameters, and the global info reset. The reset's
		// handler carries a retry prompt shown on a communication error.
		LoadSequenceHandler loadSequence = new LoadSequenceHandler(ContentRoot, delegate
		{
		}, new ILoadSequenceHandler[]
		{
			new WebAPICallHandler<API_battle_addUnitExp.result>(new Dictionary<string, string>(), delegate(API_battle_addUnitExp.result result)
			{
				AppDebug.Log("result.actionDisabledFlg = " + result.actionDisabledFlg);
				_isMasteryEnabled = result.actionDisabledFlg == 0;
				string bonusFreeText = result.bonusFreeText;
				if (!string.IsNullOrEmpty(bonusFreeText))
				{
					_labelFreeText.text = bonusFreeText;
					_labelFreeText.gameObject.SetActive(true);
				}
				if (!_isMasteryEnabled)
				{
					// With mastery disabled, the panel is turned off and quitPage waits until
					// ContentRoot is idle, so the screen change runs only after this page has
					// finished opening.
					base.gameObject.GetComponent<UIPanel>().enabled = false;
					SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, delegate
					{
						quitPage();
					});
				}
				else
				{
					setupHeroView(result.heroResultInfo);
					AppDebug.Log("result.resultDiv = " + result.resultDiv);
					// resultDiv values 2 and 3 select the no-bonus layout. Any other value, for
					// example 1, shows the bonus view and plays the animation. With 2, the result
					// text is shown and the close button appears at once.
					bool hasBonus = result.resultDiv != 2 && result.resultDiv != 3;
					_objBonusView.SetActive(hasBonus);
					_objNoBonusView.SetActive(!hasBonus);
					// The unit list is built in both branches, so its cells exist whether the list
					// is revealed by the animation or shown directly.
					setupDeckUnitView(result.unitResultList);
					if (hasBonus)
					{
						// setupBonusView writes the final values first. setupAnimation then hides
						// those widgets and reveals them again one step at a time.
						setupBonusView(result.baseGetExp, result.winBonusInfo, result.affinityBonusInfo, result.premiumBonusInfo, result.unitResultList);
						setupAnimation(result);
					}
					else
					{
						_labelNoBonus.text = result.resultText;
						_objUnitListView.SetActive(true);
						_btSkip.gameObject.SetActive(false);
						_btClose.gameObject.SetActive(true);
					}
					updateButtonDelegate();
				}
				isInit = true;
			}, ContentRoot),
			new ObservableHandler<Unit>(SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo(), "通信エラーが発生しました。リトライしますか？", ContentRoot)
		});
		loadSequence.StartSequence();
		while (!isInit)
		{
			yield return 0;
		}
		yield return null;
	}

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		// Buttons are told apart by their GameObject name.
		switch (btn.name)
		{
		case "btInfo":
			// Opens an information dialog, with its text in Japanese, that explains the Exp
			// bonuses.
			UIPageCommon_OkDialog.openDialog(ContentRoot, "Expボーナス獲得", "挑戦した対戦や遠征に応じたExpを獲得できます。\n\n種族相性が◎のクリ―チャーを編成すると\n獲得できるExpにボーナスを得られます。\n\nプレミアム契約を行うと、得られるExpが増加します。\n※一部Expを獲得できないマップもあります。", false);
			break;
		case "btSkip":
			// Only sets the flag. Running tweens and the remaining steps of setupAnimation read it
			// and jump to their end values.
			_isSkip = true;
			break;
		case "btClose":
			quitPage();
			break;
		}
	}

	/// <summary>
	/// Plays sound effects only for the info and close buttons.
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
		case "btInfo":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			break;
		case "btClose":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
			break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	/// <summary>
	/// Fills the hero mastery view, or hides it when the result has no hero info. At max level the
	/// objective and gauge are replaced by the max-level view.
	/// </summary>
	private void setupHeroView(API_battle_addUnitExp.heroResultInfo heroMasteryInfo)
	{
		AppDebug.Log("setupHeroView(" + heroMasteryInfo + ")");
		bool hasHeroMastery = heroMasteryInfo != null;
		_objHeroMasteryView.SetActive(hasHeroMastery);
		if (!hasHeroMastery)
		{
			return;
		}
		GameObject thumbnailPrefab = ContentRoot.GetResource<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		UICommonObject_CharacterThumbnail heroThumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, _objThumbRoot, false, false, true, false, false, true);
		heroThumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(heroMasteryInfo.charaInfo, null);
		heroThumbnail.IsShowData = false;
		API_common.charaInfo charaInfo = heroMasteryInfo.charaInfo;
		bool isMaxLevel = charaInfo.LEVEL >= charaInfo.MAX_LEVEL;
		_objObjectiveView.SetActive(!isMaxLevel);
		_objMaxLevelView.SetActive(isMaxLevel);
		if (!isMaxLevel)
		{
			API_common.heroLevelUpInfo heroLevelUpInfo = heroMasteryInfo.heroLevelUpInfo;
			int intervalGetExp = charaInfo.INTERVAL_GET_EXP;
			// The objective is the sum of the exp gained within the current level and
			// NEXT_LEVEL_EXP. For example, 120 + 80 gives 200, and the gauge shows 120/200 at 0.6.
			int objectiveExp = intervalGetExp + charaInfo.NEXT_LEVEL_EXP;
			_labelObjective.text = $"{heroLevelUpInfo.DETAIL_TEXT}:{objectiveExp}{heroLevelUpInfo.UNIT_NAME}";
			setupMasteryGauge(intervalGetExp, objectiveExp);
		}
	}

	/// <summary>
	/// current and max are floats so tweens can pass in-between values. The label truncates both,
	/// so 150.7 and 200 show "150/200" with the slider at 0.7535. The level-up marker appears once
	/// current reaches max.
	/// </summary>
	private void setupMasteryGauge(float current, float max)
	{
		_gaugeSlider.value = current / max;
		_labelGaugeRate.text = (int)current + "/" + (int)max;
		_objLevelUpEnabled.SetActive(current >= max);
	}

	/// <summary>
	/// Folds each enabled bonus into the total in a fixed order: base, then win, then affinity,
	/// then premium. Because an operator can multiply, the order matters: base 100, win +20 and
	/// premium ×2 give (100+20)×2 = 240. A disabled row still shows its text, at alpha 0.5.
	/// </summary>
	private void setupBonusView(int baseBonus, API_battle_addUnitExp.bonusInfo winBonus, API_battle_addUnitExp.bonusInfo affinityBonus, API_battle_addUnitExp.bonusInfo premiumBonus, List<API_battle_addUnitExp.unitResultInfo> unitResultList)
	{
		AppDebug.Log("setupBonusView(" + baseBonus + ", " + winBonus + ", " + affinityBonus + ", " + premiumBonus + ")");
		int bonus = 0;
		_labelBaseExp.text = baseBonus + "Exp";
		bonus += baseBonus;
		_wdjWinBonusRoot.alpha = ((winBonus.ENABLED_FLG == 0) ? 0.5f : 1f);
		_labelWinBonus.text = getBonusText(winBonus);
		if (winBonus.ENABLED_FLG != 0)
		{
			bonus = calculateBonus(bonus, winBonus);
		}
		_wdjAffinityBonusRoot.alpha = ((affinityBonus.ENABLED_FLG == 0) ? 0.5f : 1f);
		_labelAffinityBonus.text = getBonusText(affinityBonus);
		if (affinityBonus.ENABLED_FLG != 0)
		{
			// The total uses the affinity bonus's VALUE, not the exp returned by the gauge.
			bonus = calculateBonus(bonus, affinityBonus);
		}
		setupAffinityGauge(affinityBonus);
		_wdjPremiumBonusRoot.alpha = ((premiumBonus.ENABLED_FLG == 0) ? 0.5f : 1f);
		_labelPremiumBonus.text = getBonusText(premiumBonus);
		if (premiumBonus.ENABLED_FLG != 0)
		{
			bonus = calculateBonus(bonus, premiumBonus);
		}
		updateTotalBonusLabel(bonus.ToString());
	}

	/// <summary>
	/// Draws the gauge at the server's deck ratio.
	/// </summary>
	private int setupAffinityGauge(API_battle_addUnitExp.bonusInfo affinityBonus)
	{
		return setupAffinityGauge(affinityBonus, affinityBonus.deckAffinityUnitRatio);
	}

	/// <summary>
	/// rate is a percentage from 0 to 100. Each scale marker is placed at width×VALUE/100 along the
	/// base sprite, and markers at or below rate are drawn fully opaque, the rest at 0.4. The
	/// method returns the GET_EXP of the last reached marker in list order, or 0 if none is
	/// reached. For example, with width 400, VALUEs 30, 60, 90 and rate 65, markers sit at x 120,
	/// 240 and 360, the first two light up, and the second one's GET_EXP is returned.
	/// </summary>
	private int setupAffinityGauge(API_battle_addUnitExp.bonusInfo affinityBonus, float rate)
	{
		int point = 0;
		int deckTotalCost = affinityBonus.deckTotalCost;
		int deckAffinityUnitCost = affinityBonus.deckAffinityUnitCost;
		_labelAffinityBonusRate.text = string.Format("コスト◎({0}/{1}){2}%", deckAffinityUnitCost, deckTotalCost, (int)rate);
		_sliderAffinityBonusRate.value = rate / 100f;
		int width = _sprAffinityBonusBase.width;
		// Counter captured by the lambda, so marker i of the array matches entry i of the list.
		int i = 0;
		affinityBonus.gaugeScaleList.ForEach(delegate(API_battle_addUnitExp.gaugeScaleInfo info)
		{
			GameObject gameObject = _objAffinityBonusRate[i];
			gameObject.transform.localPosition = new Vector3((float)width * (float)info.VALUE / 100f, gameObject.transform.localPosition.y, 0f);
			bool isReached = (float)info.VALUE <= rate;
			gameObject.GetComponentInChildren<UISprite>().alpha = ((!isReached) ? 0.4f : 1f);
			if (isReached)
			{
				point = info.GET_EXP;
			}
			i++;
		});
		return point;
	}

	private int calculateBonus(int bonus, API_battle_addUnitExp.bonusInfo bonusInfo)
	{
		return calculateBonus(bonus, bonusInfo, bonusInfo.VALUE);
	}

	/// <summary>
	/// value replaces bonusInfo.VALUE, so tweens can preview a total at an in-between value. A
	/// disabled bonus, or an operator other than 1 (add) or 2 (multiply), returns bonus unchanged.
	/// </summary>
	private int calculateBonus(int bonus, API_battle_addUnitExp.bonusInfo bonusInfo, int value)
	{
		int num = bonus;
		if (bonusInfo.ENABLED_FLG == 0)
		{
			return num;
		}
		switch (bonusInfo.OPERATOR)
		{
		case 1:
			num += value;
			break;
		case 2:
			num *= value;
			break;
		}
		return num;
	}

	private string getBonusText(API_battle_addUnitExp.bonusInfo bonusInfo)
	{
		return getBonusText(bonusInfo, bonusInfo.VALUE);
	}

	/// <summary>
	/// Operator 1 adds a sign prefix and operator 2 adds a multiplication sign, so VALUE 2 with
	/// operator 2 gives "×2Exp". Any other operator gets no prefix.
	/// </summary>
	private string getBonusText(API_battle_addUnitExp.bonusInfo bonusInfo, int value)
	{
		string text = string.Empty;
		switch (bonusInfo.OPERATOR)
		{
		case 1:
			text = ((value >= 0) ? "+" : "-");
			break;
		case 2:
			text = "×";
			break;
		}
		return text + value + "Exp";
	}

	/// <summary>
	/// A null list leaves the scroll view untouched. The generator takes a List&lt;object&gt;, so
	/// the entries are cast, and every generated cell then receives the thumbnail prefab.
	/// </summary>
	private void setupDeckUnitView(List<API_battle_addUnitExp.unitResultInfo> deckUnitInfoList)
	{
		if (deckUnitInfoList != null)
		{
			GameObject cellPrefab = ContentRoot.GetResource<GameObject>("RES_ID_UIOBJECTCOMMON_GETEXPCELL");
			GameObject objThumbnailPrefab = ContentRoot.GetResource<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
			_scrollViewGenerator.SetUp(cellPrefab, deckUnitInfoList.Cast<object>().ToList(), ContentRoot.GetResource<SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));
			_scrollViewGenerator.ScrollCellGenerator.CellList.Select((IScrollableCell<object> cell) => cell as UIObjectCommon_GetExpCell).ForEach(delegate(UIObjectCommon_GetExpCell cell)
			{
				cell.ThumbnailPrefab = objThumbnailPrefab;
			});
		}
	}

	/// <summary>
	/// QUEST mode goes back to a quest select screen, chosen by OpenQuestMapDivGroup and focused on
	/// ShowTargetQuestID. PVP goes to the my page screen, and anything else goes back one page.
	/// </summary>
	private void quitPage()
	{
		AppDebug.Log("_sender = " + _sender);
		AppDebug.Log("_sender.DispMode = " + _sender.DispMode);
		switch (_sender.DispMode)
		{
		case DISP_MODE.QUEST:
		{
			if (_sender.OpenQuestMapDivGroup == 2)
			{
				SAUISystemManager.setScreenChange("RES_ID_UISCREENHEROESQUESTSELECT", new UIPageQuestSelect.Sender
				{
					ShowTargetQuestID = _sender.ShowTargetQuestID,
					Type = UIObject_MyPageMenuView.MENU_CELL_TYPE.HEROES
				});
			}
			else
			{
				SAUISystemManager.setScreenChange("RES_ID_UISCREENQUESTSELECT", new UIPageQuestSelect.Sender
				{
					ShowTargetQuestID = _sender.ShowTargetQuestID,
					Type = UIObject_MyPageMenuView.MENU_CELL_TYPE.EXPEDITION
				});
			}
			break;
		}
		case DISP_MODE.PVP:
			SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE", true);
			break;
		case DISP_MODE.OTHER:
		default:
			ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// The table is repositioned because the label's width changes with its text.
	/// </summary>
	private void updateTotalBonusLabel(string str)
	{
		_labelTotalBonus.text = str;
		_tableTotalBonus.Reposition();
	}

	/// <summary>
	/// Every step is registered up front as a wait on one _currentAnimState value. Each step runs
	/// only when the previous one sets its state, and each widget is hidden here, before its step
	/// reveals it.
	/// </summary>
	private void setupAnimation(API_battle_addUnitExp.result result)
	{
		AppDebug.Log("setupAnimation() -----------------------------");
		// The first step's tween value is not applied to any widget, so the step acts as a
		// half-second pause before MASTERY_UPDATE.
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.READY, delegate
		{
			ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.easeInOutQuart).Subscribe(delegate(float val)
			{
				if (_isSkip)
				{
					val = 1f;
				}
			}, delegate
			{
				_currentAnimState = ANIM_STATE.MASTERY_UPDATE;
			});
		});
		API_battle_addUnitExp.heroResultInfo heroResultInfo = result.heroResultInfo;
		API_common.charaInfo charaInfo = heroResultInfo?.charaInfo;
		// Hides the view that setupHeroView showed. The MASTERY_UPDATE step shows it again with a
		// fade.
		_objHeroMasteryView.SetActive(false);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.MASTERY_UPDATE, delegate
		{
			if (heroResultInfo == null)
			{
				_currentAnimState = ANIM_STATE.SHOW_BONUS_VIEW;
				return;
			}
			UIWidget masteryWidget = _objHeroMasteryView.GetComponent<UIWidget>();
			// The gauge starts at the exp held before this gain. For example, INTERVAL_GET_EXP 120
			// and GET_EXP 50 fill the gauge from 70/200 to 120/200.
			int before = charaInfo.INTERVAL_GET_EXP - heroResultInfo.GET_EXP;
			int current = charaInfo.INTERVAL_GET_EXP;
			int max = current + charaInfo.NEXT_LEVEL_EXP;
			setupMasteryGauge(before, max);
			masteryWidget.alpha = 0f;
			_objHeroMasteryView.SetActive(true);
			ObservableTweener.FloatTweener(0f, 1f, 0.2f, SATweenCalculator.EaseType.linear).Subscribe(delegate(float val)
			{
				masteryWidget.alpha = val;
			}, delegate
			{
				// With no exp gained, or skip pressed, the gauge jumps straight to its final
				// value.
				if (heroResultInfo.GET_EXP <= 0 || _isSkip)
				{
					setupMasteryGauge(current, max);
					_currentAnimState = ANIM_STATE.SHOW_BONUS_VIEW;
				}
				else
				{
					ObservableTweener.FloatTweener(before, current, 0.3f, SATweenCalculator.EaseType.easeInOutQuart).Subscribe(delegate(float val)
					{
						if (_isSkip)
						{
							val = current;
						}
						setupMasteryGauge(val, max);
					}, delegate
					{
						_currentAnimState = ANIM_STATE.SHOW_BONUS_VIEW;
					});
				}
			});
		});
		// The running total is shared by every step's lambdas. A step stores its result only when
		// it completes, while its tween frames just display a preview total.
		int totalBonus = 0;
		updateTotalBonusLabel(totalBonus.ToString());
		_objBonusView.SetActive(false);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.SHOW_BONUS_VIEW, delegate
		{
			UIWidget bonusWidget = _objBonusView.GetComponent<UIWidget>();
			bonusWidget.alpha = 0f;
			_objBonusView.SetActive(true);
			if (_isSkip)
			{
				bonusWidget.alpha = 1f;
				_currentAnimState = ANIM_STATE.BASE_BONUS;
			}
			else
			{
				ObservableTweener.FloatTweener(0f, 1f, 0.2f, SATweenCalculator.EaseType.linear).Subscribe(delegate(float val)
				{
					if (_isSkip)
					{
						val = 1f;
					}
					bonusWidget.alpha = val;
				}, delegate
				{
					_currentAnimState = ANIM_STATE.BASE_BONUS;
				});
			}
		});
		// Base exp counts up from 0 to baseGetExp, and the total label follows it.
		_labelBaseExp.gameObject.SetActive(false);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.BASE_BONUS, delegate
		{
			_objBonusView.SetActive(true);
			_labelBaseExp.text = string.Empty;
			_labelBaseExp.gameObject.SetActive(true);
			float endVal = result.baseGetExp;
			if (_isSkip)
			{
				_labelBaseExp.text = (int)endVal + "Exp";
				updateTotalBonusLabel(((int)endVal).ToString());
				totalBonus = (int)endVal;
				_currentAnimState = ANIM_STATE.WIN_BONUS;
			}
			else
			{
				ObservableTweener.FloatTweener(0f, endVal, 0.2f, SATweenCalculator.EaseType.linear).Subscribe(delegate(float val)
				{
					if (_isSkip)
					{
						val = endVal;
					}
					_labelBaseExp.text = (int)val + "Exp";
					updateTotalBonusLabel(((int)val).ToString());
				}, delegate
				{
					totalBonus = (int)endVal;
					_currentAnimState = ANIM_STATE.WIN_BONUS;
				});
			}
		});
		_labelWinBonus.gameObject.SetActive(false);
		// A disabled row is dimmed before its step, so it is visible as inactive while earlier
		// steps play.
		_wdjWinBonusRoot.alpha = ((result.winBonusInfo.ENABLED_FLG == 0) ? 0.5f : 1f);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.WIN_BONUS, delegate
		{
			_labelWinBonus.text = string.Empty;
			_labelWinBonus.gameObject.SetActive(true);
			// A disabled bonus shows its text at once, and calculateBonus leaves the total
			// unchanged.
			if (result.winBonusInfo.ENABLED_FLG == 0 || _isSkip)
			{
				_labelWinBonus.text = getBonusText(result.winBonusInfo);
				totalBonus = calculateBonus(totalBonus, result.winBonusInfo);
				_currentAnimState = ANIM_STATE.AFINITY_BONUS;
			}
			else
			{
				float finalBonus = result.winBonusInfo.VALUE;
				ObservableTweener.FloatTweener(0f, finalBonus, 0.2f, SATweenCalculator.EaseType.linear).Subscribe(delegate(float val)
				{
					if (_isSkip)
					{
						val = finalBonus;
					}
					_labelWinBonus.text = getBonusText(result.winBonusInfo, (int)val);
					updateTotalBonusLabel(calculateBonus(totalBonus, result.winBonusInfo, (int)val).ToString());
				}, delegate
				{
					totalBonus = calculateBonus(totalBonus, result.winBonusInfo);
					_currentAnimState = ANIM_STATE.AFINITY_BONUS;
				});
			}
		});
		_labelAffinityBonus.gameObject.SetActive(false);
		_objAffinityBonusGauge.SetActive(false);
		_wdjAffinityBonusRoot.alpha = ((result.affinityBonusInfo.ENABLED_FLG == 0) ? 0.5f : 1f);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.AFINITY_BONUS, delegate
		{
			_labelAffinityBonus.text = string.Empty;
			_labelAffinityBonus.gameObject.SetActive(true);
			// The gauge is reset to a 0% rate and then tweened to the deck ratio. On each frame
			// the label shows the GET_EXP of the highest reached marker, and on completion the
			// bonus's VALUE is added to the total.
			setupAffinityGauge(result.affinityBonusInfo, 0f);
			_objAffinityBonusGauge.SetActive(true);
			if (result.affinityBonusInfo.ENABLED_FLG == 0 || _isSkip)
			{
				_labelAffinityBonus.text = getBonusText(result.affinityBonusInfo);
				setupAffinityGauge(result.affinityBonusInfo);
				totalBonus = calculateBonus(totalBonus, result.affinityBonusInfo);
				_currentAnimState = ANIM_STATE.PREMIUM_BONUS;
			}
			else
			{
				float finalRatio = result.affinityBonusInfo.deckAffinityUnitRatio;
				ObservableTweener.FloatTweener(0f, finalRatio, 0.2f, SATweenCalculator.EaseType.easeInOutQuart).Subscribe(delegate(float val)
				{
					if (_isSkip)
					{
						val = finalRatio;
					}
					int affinityExp = setupAffinityGauge(result.affinityBonusInfo, val);
					_labelAffinityBonus.text = getBonusText(result.affinityBonusInfo, affinityExp);
					updateTotalBonusLabel(calculateBonus(totalBonus, result.affinityBonusInfo, affinityExp).ToString());
				}, delegate
				{
					totalBonus = calculateBonus(totalBonus, result.affinityBonusInfo);
					_currentAnimState = ANIM_STATE.PREMIUM_BONUS;
				});
			}
		});
		_labelPremiumBonus.gameObject.SetActive(false);
		_wdjPremiumBonusRoot.alpha = ((result.premiumBonusInfo.ENABLED_FLG == 0) ? 0.5f : 1f);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.PREMIUM_BONUS, delegate
		{
			_labelPremiumBonus.text = string.Empty;
			_labelPremiumBonus.gameObject.SetActive(true);
			if (result.premiumBonusInfo.ENABLED_FLG == 0 || _isSkip)
			{
				_labelPremiumBonus.text = getBonusText(result.premiumBonusInfo);
				totalBonus = calculateBonus(totalBonus, result.premiumBonusInfo);
				_currentAnimState = ANIM_STATE.TOTAL_BONUS;
			}
			else
			{
				float finalBonus = result.premiumBonusInfo.VALUE;
				// Starting at 1 rather than 0 means that, under a multiply operator, the first
				// frame shows the total unchanged (×1) instead of 0.
				ObservableTweener.FloatTweener(1f, finalBonus, 0.3f, SATweenCalculator.EaseType.linear).Subscribe(delegate(float val)
				{
					if (_isSkip)
					{
						val = finalBonus;
					}
					_labelPremiumBonus.text = getBonusText(result.premiumBonusInfo, (int)val);
					updateTotalBonusLabel(calculateBonus(totalBonus, result.premiumBonusInfo, (int)val).ToString());
				}, delegate
				{
					totalBonus = calculateBonus(totalBonus, result.premiumBonusInfo);
					_currentAnimState = ANIM_STATE.TOTAL_BONUS;
				});
			}
		});
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.TOTAL_BONUS, delegate
		{
			updateTotalBonusLabel(totalBonus.ToString());
			// The total label grows from scale 1 to 1.2. The state moves on without waiting for
			// this tween.
			ObservableTweener.FloatTweener(1f, 1.2f, 0.5f, SATweenCalculator.EaseType.easeOutQuad).Subscribe(delegate(float val)
			{
				AppDebug.Log("** val : " + val);
				_labelTotalBonus.transform.localScale = Vector2.one * val;
				_tableTotalBonus.Reposition();
			}, delegate
			{
			});
			_currentAnimState = ANIM_STATE.SHOW_CREATURE_LIST_VIEW;
		});
		// The unit list stays hidden until its own fade-in step.
		_objUnitListView.SetActive(false);
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.SHOW_CREATURE_LIST_VIEW, delegate
		{
			UIWidget unitListWidget = _objUnitListView.GetComponent<UIWidget>();
			unitListWidget.alpha = 0f;
			_objUnitListView.SetActive(true);
			ObservableTweener.FloatTweener(0f, 1f, 0.2f, SATweenCalculator.EaseType.linear).Subscribe(delegate(float val)
			{
				if (_isSkip)
				{
					val = 1f;
				}
				unitListWidget.alpha = val;
			}, delegate
			{
				_currentAnimState = ANIM_STATE.CREATURE_LIST;
			});
		});
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.CREATURE_LIST, delegate
		{
			// Starts the level-up effect on every unit cell at the same time.
			_scrollViewGenerator.ScrollCellGenerator.CellList.Select((IScrollableCell<object> cell) => cell as UIObjectCommon_GetExpCell).ForEach(delegate(UIObjectCommon_GetExpCell cell)
			{
				cell.startLevelupEffect();
			});
			_currentAnimState = ANIM_STATE.CLOSE;
		});
		SAUtility.waitConditionsComplete(() => _currentAnimState == ANIM_STATE.CLOSE, delegate
		{
			// Once the steps are done, the skip button is replaced by the close button.
			_btSkip.gameObject.SetActive(false);
			_btClose.gameObject.SetActive(true);
			_currentAnimState = ANIM_STATE.END;
		});
		// Registered last, but it is what starts the chain: READY is set only once ContentRoot is
		// idle, so no step runs while the page is still opening.
		SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, delegate
		{
			_currentAnimState = ANIM_STATE.READY;
		});
	}
}
