/*
 * Is the shared base for the stage creation step pages. It keeps the CreateStageInfo that each
 * Sender carries from step to step, and plays an enter or leave tween named after the transition.
 * UIInit picks up the sender and its stage info and sets the panel's alpha to zero, so nothing
 * appears before ShowUI runs. ShowUI plays the sender's transition, or "State0". CloseUI plays the
 * _endTransition a subclass set before opening another page, or "State99". StepDic maps step
 * numbers to the page resource IDs used to move between steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using StageMakerAPI;

public abstract class UIPageStageMaker_CreateBase : UIPageAppBase
{

	public const string BUTTON_OFF = "CommonUI_btn_04";
	public const string BUTTON_ON = "CommonUI_btn_05";

	public class Sender : SAUIContentBase.SenderBase
	{
		public int StageId { get; set; }
		public TRANSITION Transition { get; set; }
		public CreateStageInfo StageInfo { get; set; }
	}

	public class CreateStageInfo
	{
		private List<int> _tagIconList = new List<int>();
		private List<int> _unitIdList = new List<int>();
		private List<int> _ItemIdList = new List<int>();
		private Dictionary<int, int> _election = new Dictionary<int, int>();

		public CreateStageInfo(API_maker_getEditInfo.result result)
		{
			StageId = result.STAGE_CODE;
			FieldEffect = result.FIELD_EFFECT_DIV;
			FieldTurn = result.LIMIT_TURN_DIV;
			Title = result.TITLE;
			ItemPercent = result.FIELD_ITEM_DROP_RATE_DIV;
			Thought = result.ENEMY_PLAYER_THINK_DIV;
			ThinkDepth = result.ENEMY_PLAYER_THINK_RANK_DIV;
			Guardian = result.GUARDIAN_DIV;

			// The last background with SELECTED_FLG 1 wins. If none is selected, BackGroudId stays
			// 0.
			result.backgroundList.ForEach(a =>
			{
				if (a.SELECTED_FLG == 1)
				{
					BackGroudId = a.BACKGROUND_CODE;
				}
			});
			result.tagList.ForEach(a =>
			{
				if (a.SELECTED_FLG == 1)
				{
					_tagIconList.Add(a.TAG_CODE);
				}
			});
			// Every enemy deck entry is kept, selected or not, in list order.
			result.enemyDeckList.ForEach(a =>
			{
				_unitIdList.Add(a.ITEM_CODE);
			});
			result.fieldDropItemList.ForEach(a =>
			{
				if (a.SELECTED_FLG == 1)
				{
					_ItemIdList.Add(a.ITEM_CODE);
				}
			});
			// Maps POSITION_CODE to ITEM_CODE. Dictionary.Add throws if two deck entries share a
			// position code.
			result.enemyDeckList.ForEach(a =>
			{
				_election.Add(a.POSITION_CODE, a.ITEM_CODE);
			});
			EditInfo = result;
		}

		public int StageId { get; set; }
		public int BackGroudId { get; set; }
		public int FieldEffect { get; set; }
		public int FieldTurn { get; set; }
		public int ItemPercent { get; set; }
		public int Thought { get; set; }
		public int ThinkDepth { get; set; }
		public int Guardian { get; set; }
		public string Title { get; set; }
		/// <summary>
		/// These return the internal collections themselves, so pages that change them change this
		/// stage info directly.
		/// </summary>
		public List<int> ItemIdList { get { return _ItemIdList; } }
		public List<int> UnitIdList { get { return _unitIdList; } }
		public List<int> TagIconList { get { return _tagIconList; } }
		public Dictionary<int, int> Election { get { return _election; } }
		public API_maker_getEditInfo.result EditInfo { get; set; }
		public API_unit_getList.result UnitInfo { get; set; }
	}

	public class ElectionInfo
	{
		public ElectionInfo(int deckOder, int itemCode, int positionCode)
		{
			DeckOrder = deckOder;
			ItemCode = itemCode;
			PositionCode = positionCode;
		}

		public int DeckOrder { get; set; }
		public int ItemCode { get; set; }
		public int PositionCode { get; set; }
	}

	private Tweener _tweener;
	protected Sender _sender;
	protected TRANSITION _endTransition;
	protected CreateStageInfo _stageInfo;

	/// <summary>
	/// Tween state names for each transition. NONE is never looked up, because ShowUI and CloseUI
	/// use "State0" and "State99" for it instead.
	/// </summary>
	public static readonly Dictionary<TRANSITION, string> TransitonDic = new Dictionary<TRANSITION, string>
	{
		{TRANSITION.NONE,		string.Empty},
		{TRANSITION.START,		"Start"},
		{TRANSITION.NEXT,		"Next"},
		{TRANSITION.BACK,		"Back"},
		{TRANSITION.BACK_START,	"BackStart"},
	};

	public enum STEP : int
	{
		STEP0 = 0,
		STEP1,
		STEP2,
		STEP3,
		STEP4,
		STEP5,
		STEP6,
	}

	/// <summary>
	/// Resource IDs of the creation pages. Step pages open their neighbours through this table,
	/// such as STEP4 and STEP6 from the AI selection page.
	/// </summary>
	public static readonly Dictionary<STEP, string> StepDic = new Dictionary<STEP, string>
	{
		{ STEP.STEP0,	"RES_ID_UIPAGESTAGEMAKER_TOP"},
		{ STEP.STEP1,	"RES_ID_UIPAGESTAGEMAKER_CREATEFIELD" },
		{ STEP.STEP2,	"RES_ID_UIPAGESTAGEMAKER_CREATEITEMSELECT"},
		{ STEP.STEP3,	"RES_ID_UIPAGESTAGEMAKER_CREATEUNITSELECT"},
		{ STEP.STEP4,	"RES_ID_UIPAGESTAGEMAKER_CREATEELECTION"},
		{ STEP.STEP5,	"RES_ID_UIPAGESTAGEMAKER_CREATEAISELECT"},
		{ STEP.STEP6,	"RES_ID_UIPAGESTAGEMAKER_CREATEOTHEROPTION"},
	};

	public enum TRANSITION : int
	{
		NONE = 0,
		START,
		NEXT,
		BACK,
		BACK_START,
	}


	protected override IEnumerator UIInit()
	{
		_tweener = GetComponent<Tweener>();
		_sender = GetSenderObject<Sender>();
		// With no sender, _stageInfo stays null.
		if (_sender != null)
		{
			_stageInfo = _sender.StageInfo;
		}
		GetComponent<UIPanel>().alpha = 0f;
		// Waits one frame before the page continues.
		yield return 0;
	}

	protected override void GNaviSetting()
	{
		// Hides the global navigation while a creation step is shown.
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
	}

	protected override IEnumerator ShowUI()
	{
		if (_sender == null)
		{
			yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
		}
		else
		{
			if (_sender.Transition == UIPageStageMaker_CreateBase.TRANSITION.NONE)
			{
				yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
			}
			else
			{
				yield return StartCoroutine(_tweener.PlayAndEndWait(TransitonDic[_sender.Transition]));
			}
		}
	}

	protected override IEnumerator CloseUI()
	{
		if (_endTransition == UIPageStageMaker_CreateBase.TRANSITION.NONE)
		{
			yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
		}
		else
		{
			yield return StartCoroutine(_tweener.PlayAndEndWait(TransitonDic[_endTransition]));
		}
	}
}
