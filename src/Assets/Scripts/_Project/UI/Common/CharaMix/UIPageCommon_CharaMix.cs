/*
 * Plays a character-meeting LWF animation for the unit at the current position of the
 * GetCreatureInfo kept on the content stack, then decides where to go next. UIInit reads the
 * Sender's pattern, sets up the LWF once it signals init, waits for its initial setup and starts
 * WaitLwfComplete. That coroutine waits for the animation to finish and for IsBusy to clear, then
 * calls CompleteLWF. CompleteLWF branches on the animation division and the pattern (GACHA, QUEST,
 * PRESENT), advancing GetCreatureInfo and opening, swapping or backing out of pages. OpenLWF and
 * SwapLWF are the entry points that build the Sender.
 */
using System.Collections;
using UnityEngine;

using UniRx;

using WeldaNex;

/// <summary>
/// キャラとの出会いLWF.
/// </summary>
public class UIPageCommon_CharaMix : SAUIPageBase
{
	/// <summary>
	/// Carries the screen pattern from OpenLWF or SwapLWF into the page; UIInit passes it to SetUp,
	/// and CompleteLWF uses it to pick the next page.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		private LwfObject_CharaMix.SCREEN_PATTERN _pattern;

		public LwfObject_CharaMix.SCREEN_PATTERN Pattern
		{
			get
			{
				return this._pattern;
			}

			set
			{
				this._pattern = value;
			}
		}
	}

	[SerializeField]
	private LwfObject_CharaMix _lwfObject;
	[SerializeField]
	private UIButton _btBBS;

	private Sender _sender = null;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		_sender = this.GetSenderObject<Sender>();

		AppGNaviStaticParam.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);

		// チップ情報
		GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();

		_lwfObject.ContentManager = ContentRoot;
		// SetUp runs from the init notification rather than directly, and GetCurrentUnitData is
		// read inside the lambda, so the unit shown is the one current when the notification
		// fires.
		_lwfObject.OnInitLWFAsObservable().Subscribe(_ =>{
			_lwfObject.SetUp(cInfo.GetCurrentUnitData(), _sender.Pattern);
		});

		// Polls once per frame until the LWF reports its initial setup done, so the completion
		// watcher starts only after that.
		while(!_lwfObject.IsInitialEnd)
		{
			yield return 0;
		}

		StartCoroutine(WaitLwfComplete());

		// チュートリアル期間中は掲示板ボタンを非表示
		if (AppTutorialManager.Instance.IsTutorialMode)
		{
			_btBBS.gameObject.SetActive(false);
		}

		yield return 0;
	}

	/// <summary>
	/// ボタンイベント処理.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
	}

	/// <summary>
	/// ステート処理の実行直前.
	/// </summary>
	/// <returns><c>true</c>, if OtherPageOpenCheck was stateed, <c>false</c> otherwise.</returns>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// Re-enables LWF playback each time the page passes the idle other-page check, before the
		// base check runs.
		_lwfObject.setLWFEnable(true);
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// LWF完了待ち.
	/// </summary>
	private IEnumerator WaitLwfComplete()
	{
		while(!_lwfObject.IsComplete)
		{
			yield return 0;
		}
		
		// Also waits until IsBusy clears, so the page navigation in CompleteLWF starts only after
		// that.
		while (IsBusy)
		{
			yield return 0;
		}

		CompleteLWF();
		_lwfObject.gameObject.SetActive(false);
	}

	/// <summary>
	/// Complete処理.
	/// </summary>
	public void CompleteLWF()
	{
		// For the crystal animation the stack's unit cursor is advanced first; a null current unit
		// afterwards means the queue has no further unit to show.
		if (_lwfObject.GetDiv == LwfObject_CharaMix.ANIMATION_PATTERN.ANIME_CRYSTAL)
		{
			GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
			cInfo.SetNextUnit();

			if (cInfo.GetCurrentUnitData() == null)
			{
				switch(_sender.Pattern)
				{
					case LwfObject_CharaMix.SCREEN_PATTERN.GACHA:
						// Inside the tutorial gacha step the flow goes to the gacha result list;
						// otherwise it goes to the shop main page.
						if(AppTutorialManager.Instance.NowStep == AppTutorialManager.STEP.S0210_GACHA)
						{ ContentRoot.PageOpen(AppManager.RESOURCE_ID_UIPAGEGACHA_RESULTLIST); }
						else
						{ ContentRoot.PageOpen(AppManager.RESOURCE_ID_UIPAGESHOP_MAIN); }
						break;

					case LwfObject_CharaMix.SCREEN_PATTERN.QUEST:
						ContentRoot.BackPage();
						break;
						
					case LwfObject_CharaMix.SCREEN_PATTERN.PRESENT:
						ContentRoot.BackPage();
						break;
				}
			}
			else
			{
				// 続きがある
				switch(_sender.Pattern)
				{
					case LwfObject_CharaMix.SCREEN_PATTERN.GACHA:
						// More units remain: GACHA replays through the gacha box, PRESENT swaps in
						// a fresh CharaMix page with the PRESENT pattern, and QUEST goes back.
						UIPageCommon_GachaBox.OpenLWF(ContentRoot);
						break;
						
					case LwfObject_CharaMix.SCREEN_PATTERN.PRESENT:
						SwapLWF(ContentRoot, LwfObject_CharaMix.SCREEN_PATTERN.PRESENT);
						break;

					case LwfObject_CharaMix.SCREEN_PATTERN.QUEST:
						ContentRoot.BackPage();
						break;
				}
			}
		}
		else
		{
			switch(_sender.Pattern)
			{
				case LwfObject_CharaMix.SCREEN_PATTERN.GACHA:
					UIPageGacha_Result.Sender sender = new UIPageGacha_Result.Sender();
					sender.isNewCreature = true;
					ContentRoot.PageOpen(AppManager.RESOURCE_ID_UIPAGEGACHA_RESULT, sender);
					break;
					
				case LwfObject_CharaMix.SCREEN_PATTERN.QUEST:
					// The non-crystal QUEST path sets the TOTAL_ stats from the unit's BEFORE_
					// values, plus its exp and level fields, before opening the servant detail,
					// and only then advances the cursor. If no unit is current, nothing opens.
					GetCreatureInfo cInfo = ContentRoot.Stack.get<GetCreatureInfo>();
					API_common.getUnitResult unit = cInfo.GetCurrentUnitData();
					if(unit != null)
					{
						API_common.charaInfo c = unit.charaInfo;
						c.TOTAL_ATTACK = unit.BEFORE_ATTACK;
						c.TOTAL_HP = unit.BEFORE_HP;
						c.TOTAL_SPEED = unit.BEFORE_SPEED;
						c.INTERVAL_GET_EXP = unit.INTERVAL_GET_EXP;
						c.NEXT_LEVEL_EXP = unit.NEXT_LEVEL_EXP;
						c.LEVEL = unit.CURRENT_LEVEL;
						UIPageCommon_ServantDetail.openServantDetail_getResult(ContentRoot, unit, true, true);
						cInfo.SetNextUnit();
					}
					break;

				case LwfObject_CharaMix.SCREEN_PATTERN.PRESENT:
						ContentRoot.BackPage();
						break;
						
			}
		}
	}

	/// <summary>
	/// 開く処理.
	/// </summary>
	public static void OpenLWF(SAUIContentManager cMng, LwfObject_CharaMix.SCREEN_PATTERN pattern, bool isStack = true)
	{
		// Pushes a new CharaMix page; isStack is passed to PageOpen unchanged.
		Sender sender = new Sender();
		sender.Pattern = pattern;
		cMng.PageOpen(AppManager.RESOURCE_ID_UIPAGECOMMON_CHARAMIX, sender, isStack);
	}

	/// <summary>
	/// Swap処理.
	/// </summary>
	public static void SwapLWF(SAUIContentManager cMng, LwfObject_CharaMix.SCREEN_PATTERN pattern)
	{
		// Builds the same Sender as OpenLWF but goes through SwapPage instead of PageOpen;
		// CompleteLWF uses it to show the next present unit.
		Sender sender = new Sender();
		sender.Pattern = pattern;
		cMng.SwapPage(AppManager.RESOURCE_ID_UIPAGECOMMON_CHARAMIX, sender);
	}
}
