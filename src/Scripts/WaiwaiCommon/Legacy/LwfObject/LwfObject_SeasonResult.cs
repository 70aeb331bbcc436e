/*
 * Drives the season result animation. SetUp fills the finished-season panel, if there is one, and
 * the new-season panel, building one reward cell per reward. The LWF movie then raises named
 * events that move _touchSequence, play tweens and finally set IsComplete. On the last-season
 * panel the next button calls the start-season web API through LoadSequenceHandler and resumes the
 * movie only after that succeeds. On the current-season panel the OK button resumes the movie once
 * _touchSequence is TOUCH_WAIT_CURRENT_SEASON.
 */
using System;
using System.Collections.Generic;
using LWF;
using WeldaNex;
using UniRx;
using UnityEngine;

public class LwfObject_SeasonResult : SALWFObjectBase
{
	private enum TOUCH_SEQUENCE
	{
		TOUCH_NONE,
		TOUCH_SHOW_LAST_SEASON,
		TOUCH_SHOW_LAST_SEASON_INFO,
		TOUCH_WAIT_LAST_SEASON,
		TOUCH_HIDE_LAST_SEASON,
		TOUCH_SHOW_CURRENT_SEASON,
		TOUCH_WAIT_CURRENT_SEASON,
		TOUCH_HIDE_CURRENT_SEASON,
		TOUCH_END
	}

	private const string RES_ID_PRESENT_CELL = "RES_ID_UIOBJECTMYPAGE_PRESENTCELL";

	private const string RES_ID_SE_UI_BUTTON_MAIN = "RES_ID_SE_UI_Button_Main";

	private const string RES_ID_SE_SHINE = "RES_ID_SE_UI_GET_ITEM";

	private const string RES_ID_SE_OPEN = "RES_ID_SE_UI_TRANSITION_ENTER";

	private const string RES_ID_SE_BG_DOWN = "RES_ID_SE_BATTLE_TIMEPLATE";

	private const string RES_ID_SE_COUNT_RATE = "RES_ID_SE_UI_VALUEADD_LOOP";

	private const string RES_ID_SE_SHOW_RANK = "RES_ID_SE_CONPETITIONRESULT_RANKUP";

	private const string RES_ID_SE_BG_UP = "RES_ID_SE_BATTLE_TIMEPLATE";

	private const string RES_ID_SE_CLOSE = "RES_ID_SE_UI_TRANSITION";

	private const string RES_ID_SE_FIRE = "RES_ID_SE_EF6003";

	private const string RES_ID_SE_SHINE2 = "RES_ID_SE_LWF_CHARAMIX_SHINE";

	private const string RES_ID_SE_CHEER = "RES_ID_SE_BATTLE_AUDIENCE_CHEER1";

	/// <summary>
	/// Changed only by movie events and OntouchNextButton; OntouchOKButton reads it to decide
	/// whether a tap counts.
	/// </summary>
	private TOUCH_SEQUENCE _touchSequence;

	[SerializeField]
	private GameObject _objLastSeasonInfo;

	[SerializeField]
	private UILabel _labelEndSeasonTitle;

	[SerializeField]
	private UILabel _labelEndSeasonLimitDate;

	[SerializeField]
	private UILabel _labelEndSeasonRate;

	[SerializeField]
	private UISprite _sprLastRank;

	[SerializeField]
	private UILabel _labelEndSeasonRewardLimitDate;

	[SerializeField]
	private UIScrollView _scrollRoot;

	[SerializeField]
	private UIGrid _gridRoot;

	[SerializeField]
	private GameObject _objLastSeasonInfoReward;

	[SerializeField]
	private GameObject _objItemInfo;

	[SerializeField]
	private GameObject _objNothing;

	[SerializeField]
	private GameObject _objLastSeasonInfoMain;

	[SerializeField]
	private GameObject _objLastSeasonButton;

	[SerializeField]
	private GameObject _objCurrentSeasonInfo;

	[SerializeField]
	private UILabel _labelCurrentSeasonTitle;

	[SerializeField]
	private UILabel _labelCurrentSeasonLimitDate;

	[SerializeField]
	private UILabel _labelCurrentSeasonRankName;

	[SerializeField]
	private UILabel _labelCurrentSeasonRate;

	[SerializeField]
	private UISprite _sprCharaTexture;

	[SerializeField]
	private UILabel _labelSTartMessage;

	[SerializeField]
	private GameObject _objCurrentSeasonInfoMain;

	[SerializeField]
	private GameObject _objCurrentSeasonButton;

	/// <summary>
	/// One cell per reward entry, created in SetUp.
	/// </summary>
	private List<UIObject_MypagePresentCell> _cellList = new List<UIObject_MypagePresentCell>();

	/// <summary>
	/// Null means there is no finished season: SetUp hides the last-season panel and CheckState
	/// jumps straight to "season_start".
	/// </summary>
	private API_user_mainPage.seasonInfo _lastSeasonInfo;

	private API_user_mainPage.seasonInfo _currentSeasonInfo;

	private SAResourceLoadHelper _loader;

	private SAUIContentManager _contentManager;

	private bool _isComplete;

	protected override string LWFName
	{
		get
		{
			return "LWF_SEASON_RESULT";
		}
	}

	public SAUIContentManager ContentManager
	{
		set
		{
			_contentManager = value;
		}
	}

	/// <summary>
	/// Becomes true when the movie raises "End", and nothing shown resets it.
	/// </summary>
	public bool IsComplete
	{
		get
		{
			return _isComplete;
		}
	}

	private void Awake()
	{
		// Handlers are attached once the movie has loaded. Each sound is tied to a frame number of
		// the LWF timeline.
		OnMovieEventPostLoadAsObservable().Subscribe(delegate
		{
			AddFrameSound(40, "RES_ID_SE_UI_GET_ITEM");
			AddFrameSound(70, "RES_ID_SE_BATTLE_TIMEPLATE");
			AddFrameSound(80, "RES_ID_SE_UI_TRANSITION_ENTER");
			AddFrameSound(95, "RES_ID_SE_EF6003");
			AddFrameSound(200, "RES_ID_SE_BATTLE_TIMEPLATE");
			AddFrameSound(240, "RES_ID_SE_UI_GET_ITEM");
			AddFrameSound(265, "RES_ID_SE_EF6003");
			AddFrameSound(270, "RES_ID_SE_BATTLE_TIMEPLATE");
			AddFrameSound(280, "RES_ID_SE_UI_TRANSITION_ENTER");
			AddFrameSound(410, "RES_ID_SE_BATTLE_TIMEPLATE");
			AddFrameSound(440, "RES_ID_SE_UI_TRANSITION");
			AddFrameSound(455, "RES_ID_SE_LWF_CHARAMIX_SHINE");
			AddEventHandler("LwfStart", delegate
			{
			});
			// Picks the branch of the animation. With no finished season the movie skips to the
			// new-season start label.
			AddEventHandler("CheckState", delegate
			{
				if (_lastSeasonInfo != null)
				{
					_touchSequence = TOUCH_SEQUENCE.TOUCH_SHOW_LAST_SEASON;
				}
				else
				{
					_touchSequence = TOUCH_SEQUENCE.TOUCH_SHOW_CURRENT_SEASON;
					lwf[ROOT_INSTANCE_NAME].GotoAndPlay("season_start");
				}
			});
			AddEventHandler("ShowLastSeasonInfo", delegate
			{
				_touchSequence = TOUCH_SEQUENCE.TOUCH_SHOW_LAST_SEASON;
				if (_lastSeasonInfo != null)
				{
					_objLastSeasonInfoMain.GetComponent<Tweener>().Play("ShowLastSeasonInfo");
					// The looping count sound plays only when there is a rating to count up.
					if (_lastSeasonInfo.USER_RATING > 0)
					{
						SAAudioManager.Play("RES_ID_SE_UI_VALUEADD_LOOP");
					}
					// USER_RATING is held in tenths. The tween runs from 0 to the rating over 0.7
					// seconds, and the label shows whole and tenth digits, so 123.6 prints "12.3".
					ObservableTweener.FloatTweener(0f, _lastSeasonInfo.USER_RATING, 0.7f).Subscribe(delegate(float val)
					{
						_labelEndSeasonRate.text = Mathf.FloorToInt(val / 10f) + "." + Mathf.FloorToInt(val % 10f);
					});
					_sprLastRank.GetComponent<Tweener>().Play("ShowLastSeasonRank");
					_objLastSeasonButton.GetComponent<Tweener>().Play("ShowLastSeasonButton");
					_objLastSeasonInfoReward.GetComponent<Tweener>().Play("Show");
					// With three or more rewards the scroll view is clamped inside its bounds;
					// with fewer it is reset to its start.
					if (_lastSeasonInfo.seasonRewardInfo.Count >= 3)
					{
						_scrollRoot.RestrictWithinBounds(true);
					}
					else
					{
						_scrollRoot.ResetPosition();
					}
				}
			});
			AddEventHandler("FixLastSeasonInfo", delegate
			{
				_touchSequence = TOUCH_SEQUENCE.TOUCH_WAIT_CURRENT_SEASON;
			});
			AddEventHandler("ShowCurrentSeasonInfo", delegate
			{
				_touchSequence = TOUCH_SEQUENCE.TOUCH_SHOW_CURRENT_SEASON;
				_objCurrentSeasonInfoMain.GetComponent<Tweener>().Play("ShowCurrentSeasonInfo");
				_objCurrentSeasonButton.GetComponent<Tweener>().Play("ShowCurrentSeasonButton");
			});
			// Sets the state that OntouchOKButton waits for.
			AddEventHandler("FixCurrentSeasonInfo", delegate
			{
				_touchSequence = TOUCH_SEQUENCE.TOUCH_WAIT_CURRENT_SEASON;
				setTexture();
			});
			AddEventHandler("End", delegate
			{
				_isComplete = true;
			});
		});
	}

	/// <summary>
	/// currentSeasonInfo and, when lastSeasonInfo is given, its seasonRewardInfo are dereferenced
	/// without checks. Setting _isInitEnd at the end tells the base class that setup is done.
	/// </summary>
	public void SetUp(API_user_mainPage.seasonInfo lastSeasonInfo, API_user_mainPage.seasonInfo currentSeasonInfo, SAResourceLoadHelper loader)
	{
		_lastSeasonInfo = lastSeasonInfo;
		_currentSeasonInfo = currentSeasonInfo;
		_loader = loader;
		bool hasLastSeason = _lastSeasonInfo != null;
		_objLastSeasonInfo.SetActive(hasLastSeason);
		if (hasLastSeason)
		{
			_labelEndSeasonTitle.text = "第{0}シーズン終了!!".Replace("{0}", _lastSeasonInfo.SEASON_YEAR.ToString());
			_labelEndSeasonLimitDate.text = "終了日時 : {0}".Replace("{0}", _lastSeasonInfo.END_DATE);
			// Rating in tenths, so 125 shows "12.5".
			_labelEndSeasonRate.text = (_lastSeasonInfo.USER_RATING * 0.1f).ToString("0.0");
			if (!string.IsNullOrEmpty(_lastSeasonInfo.RANK_FILE_PATH))
			{
				// The sprite is looked up in the loader under "RES_ID_" plus the file path.
				_loader.Get<SAResourceManager.SpritePair>("RES_ID_" + _lastSeasonInfo.RANK_FILE_PATH).SetSprite(_sprLastRank);
			}
			_labelEndSeasonRewardLimitDate.text = "受け取り期限 : {0}".Replace("{0}", _lastSeasonInfo.REWARD_END_DATE);
			bool hasReward = _lastSeasonInfo.seasonRewardInfo.Count > 0;
			_objItemInfo.SetActive(hasReward);
			_objNothing.SetActive(!hasReward);
			// Each reward is copied into a presentItemInfo so the mypage present cell can show it.
			// Fields a reward does not carry are set to zero or empty.
			_lastSeasonInfo.seasonRewardInfo.ForEach(delegate(API_user_mainPage.rewardInfo info)
			{
				GameObject cellPrefab = _loader.Get<GameObject>("RES_ID_UIOBJECTMYPAGE_PRESENTCELL");
				GameObject cellObject = SACustomBehaviour.CreateWork(cellPrefab, _gridRoot.transform);
				UIObject_MypagePresentCell cell = cellObject.GetComponent<UIObject_MypagePresentCell>();
				API_user_mainPage.presentItemInfo presentItemInfo = new API_user_mainPage.presentItemInfo();
				presentItemInfo.ITEM_CODE = info.ITEM_CODE;
				presentItemInfo.ITEM_NAME = info.ITEM_NAME;
				presentItemInfo.FILE_PATH = info.FILE_PATH;
				presentItemInfo.COUNT = info.AMOUNT;
				presentItemInfo.PRESENT_DISP_TYPE = 0;
				presentItemInfo.DEADLINE_DATE = string.Empty;
				presentItemInfo.ITEM_DIV_CODE = 0;
				presentItemInfo.REG_ID = 0;
				presentItemInfo.SEND_DATE = string.Empty;
				cell.CellInfo = presentItemInfo;
				_cellList.Add(cell);
			});
			// The grid is repositioned and the scroll view reset only after every cell has been
			// added.
			_gridRoot.repositionNow = true;
			_scrollRoot.ResetPosition();
		}
		API_user_mainPage.seasonInfo seasonInfo = _currentSeasonInfo;
		_labelCurrentSeasonTitle.text = "第{0}シーズン\n開始!!".Replace("{0}", seasonInfo.SEASON_YEAR.ToString());
		_labelCurrentSeasonLimitDate.text = "終了日時 : {0}".Replace("{0}", seasonInfo.END_DATE);
		_labelCurrentSeasonRankName.text = "開始ランク  {0}".Replace("{0}", seasonInfo.RANK_NAME);
		_labelCurrentSeasonRate.text = (seasonInfo.USER_RATING * 0.1f).ToString("0.0");
		if (!string.IsNullOrEmpty(seasonInfo.CHARA_FILE_PATH))
		{
			_loader.Get<SAResourceManager.SpritePair>("RES_ID_" + seasonInfo.CHARA_FILE_PATH).SetSprite(_sprCharaTexture);
		}
		_labelSTartMessage.text = seasonInfo.SEASON_MESSAGE;
		_sprCharaTexture.gameObject.SetActive(true);
		_isInitEnd = true;
	}

	/// <summary>
	/// The buttons are disabled first so repeat taps cannot start a second API call. The callback
	/// runs only on success; on an error LoadSequenceHandler shows its dialog instead.
	/// </summary>
	public void OntouchNextButton()
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		_objLastSeasonButton.GetComponentsInChildren<UIButton>().ForEach(delegate(UIButton btn)
		{
			btn.enabled = false;
		});
		// The request is sent with no parameters, and its result handler does nothing.
		ILoadSequenceHandler loadSequenceHandler = new WebAPICallHandler<API_user_startSeason.result>(new Dictionary<string, string>(), delegate
		{
		}, _contentManager);
		new LoadSequenceHandler(_contentManager, delegate
		{
			_touchSequence = TOUCH_SEQUENCE.TOUCH_SHOW_CURRENT_SEASON;
			lwf[ROOT_INSTANCE_NAME].Play();
			_objLastSeasonInfo.GetComponent<Tweener>().Play("HideLastSeasonInfo");
		}, loadSequenceHandler).StartSequence();
	}

	public void OntouchOKButton()
	{
		// Taps are ignored until the movie reaches the wait-for-current-season state.
		if (_touchSequence != TOUCH_SEQUENCE.TOUCH_WAIT_CURRENT_SEASON)
		{
			return;
		}
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		_objCurrentSeasonButton.GetComponentsInChildren<UIButton>().ForEach(delegate(UIButton btn)
		{
			btn.enabled = false;
		});
		_objCurrentSeasonInfo.GetComponent<Tweener>().Play("HideCurrentSeasonInfo");
		lwf[ROOT_INSTANCE_NAME].Play();
	}

	public void OntouchLastSeasonRewardList()
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		openBrowser(_lastSeasonInfo.REWARD_URL);
	}

	public void OntouchCurrentSeasonRewardList()
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		openBrowser(_currentSeasonInfo.REWARD_URL);
	}

	public void setLWFEnable(bool isEnable)
	{
		base.gameObject.SetActive(isEnable);
	}

	private void setTexture()
	{
	}

	/// <summary>
	/// A null or empty URL does nothing. Otherwise the web view dialog opens and this object is
	/// deactivated; setLWFEnable(true) shows it again.
	/// </summary>
	private void openBrowser(string url)
	{
		AppDebug.Log("url = " + url);
		if (!string.IsNullOrEmpty(url))
		{
			UIPageCommon_WebViewDialog.openDialog(_contentManager, url);
			setLWFEnable(false);
		}
	}
}
