/*
 * Shows the mission list page. UIInit waits for the cell prefab and scroll-bar sprite to load,
 * then builds a mission-list API handler. That handler's callback places the secret mission cell,
 * reports the unclaimed reward count through the Sender, orders the list and fills the scroll
 * view. Update counts down to a local deadline derived from the server times and reruns the same
 * load sequence once it passes. Reward clicks chain a reward request with that same list handler,
 * so each claim is followed by a fresh list, and move clicks switch screens by the mission's page
 * division.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UnityEngine;
using SpritePair = WeldaNex.SAResourceManager.SpritePair;

public class UIPageMission_Main : UIAnimatorPageAppBase
{
	/// <summary>
	/// Passed in by the opener; UpdateCallback receives the number of missions whose reward is
	/// waiting to be claimed, counting the secret mission too.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public Action<int> UpdateCallback { get; set; }
	}

    /// <summary>
    /// Maps a mission's MISSION_PAGE_DIV to the screen resource that OnClickMove jumps to;
    /// divisions not listed here make the move button do nothing.
    /// </summary>
    Dictionary<int, string> _linkList = new Dictionary<int, string>()
    {
        { 0, "RES_ID_UISCREENMYPAGE" }, //マイページ
        { 1, "RES_ID_UISCREENQUESTSELECT" }, //冒険選択
        { 2, "RES_ID_UISCREENARENA" }, //ランキングバトル
        { 3, "RES_ID_UISCREENFREEBATTLE" }, //フリーバトル
        { 4, "RES_ID_UISCREENHEROESQUESTSELECT" }, //歴戦の戦士
    };

	/// <summary>
	/// Values match the CLEAR_FLG integers in the list response; the order matters because Update
	/// treats anything at or above RECEIVED as finished.
	/// </summary>
	public enum MISSION_CLEAR_DIV
	{
		NOT_CLEAR,      //未クリア
		NOT_RECEIVE,    //報酬未受取
		RECEIVED,       //報酬受取済
	}

	const string MISSION_CELL		= "RES_ID_UIOBJECT_MISSIONCELL";		//ミッションセル
	const string VIER_SCROLL_BAR	= "RES_ID_COMMONUI_DECO_SCROLL_01";		//スクロールバー
	const string MISSION_DIALOG		= "RES_ID_UIPAGEMISSION_DIALOG";		//ミッションダイアログ

	[SerializeField] UITemplate_ScrollViewGenerator _scrollRoot;	//スクロールルート
	[SerializeField] UILabel _labelTimeLimit;						//時刻ラベル（デイリーミッション）
	[SerializeField] UILabel _labelClearTitle;						//次ミッションまでのテキスト
	[SerializeField] UILabel _labelClearTime;						//次ミッションまでの時刻
	/// <summary>
	/// Secret mission cell, created outside the scroll view and replaced on each list response.
	/// </summary>
	UIObjectMissionCell _secretCell;

	System.DateTime _borderDate;
	/// <summary>
	/// Local-clock moment when the current missions expire; Update counts down to it.
	/// </summary>
	System.DateTime _targetDate;

	LoadSequenceHandler				_loadSeqHandler			= null;
	WebAPICallHandler<API_mission_getMissionList.result>	_updateListHandler		= null;

	/// <summary>
	/// Guards the refresh in Update so only one list request is started per expiry; the list
	/// callback sets it again.
	/// </summary>
	private bool _enableRequest = false;
	/// <summary>
	/// Update does nothing until the first list response has filled the view and set the deadline.
	/// </summary>
	private bool _isInitEnd = false;

	Sender _sender;

    protected override System.Collections.IEnumerator UIInit()
    {
		//リソースの取得
		_sender = GetSenderObject<Sender>();

		_labelClearTime .text = string.Empty;
		_labelClearTitle.text = string.Empty;

		ContentRoot.LoadRequest(MISSION_CELL);
		ContentRoot.LoadRequest<SpritePair>(VIER_SCROLL_BAR);

		// The list callback reads the cell prefab and scroll-bar sprite, so the API handler is
		// only built after both loads finish.
		while (!ContentRoot.IsLoadEnd)
		{
			yield return (0);
		}
		_updateListHandler = new WebAPICallHandler<API_mission_getMissionList.result>(
			new Dictionary<string, string>(),
			(result) =>
			{
				if (result.secret_mission_info != null)
				{
					// Drops any previous secret cell so a refreshed list never leaves two on
					// screen.
					if (_secretCell != null)
					{
						Destroy(_secretCell.CacheGameObject);
						_secretCell = null;
					}

					// 生成
					GameObject cell = SACustomBehaviour.CreateWork(ContentRoot.GetResource<GameObject>(MISSION_CELL), gameObject.transform);
					_secretCell = cell.GetComponent<UIObjectMissionCell>();
					_secretCell._loader = Loader;
					_secretCell.CellInfo = result.secret_mission_info;
					_secretCell.CacheTransform.localPosition = new UnityEngine.Vector3(0f, 270f);
					_secretCell.OnClickReward = (mission) => { OnClickReward(mission); };
					_secretCell.OnClickMove   = (mission) => { OnClickMove  (mission); };
				}

				if (_sender != null && _sender.UpdateCallback != null)
				{
					// Counts only missions cleared but not yet claimed; e.g. three NOT_RECEIVE
					// entries plus a NOT_RECEIVE secret mission report 4.
					int missionCount = result.mission_list.Where(info => info.CLEAR_FLG == (int)MISSION_CLEAR_DIV.NOT_RECEIVE).Count();

					if (result.secret_mission_info != null && result.secret_mission_info.CLEAR_FLG == (int)MISSION_CLEAR_DIV.NOT_RECEIVE)
					{
						missionCount++;
						_sender.UpdateCallback(missionCount);
					}
					else
					{
						_sender.UpdateCallback(missionCount);
					}
				}

				// Sorts ascending by (remaining steps * 10000 - COUNT): fewer steps left comes
				// first, and among equal steps the larger goal comes first. E.g. COUNT 5,
				// USER_COUNT 5 gives -5 and COUNT 10, USER_COUNT 9 gives 9990, so the finished
				// 5-step mission is listed first.
				result.mission_list.Sort((a, b) => ((a.COUNT - a.USER_COUNT) * 10000 - a.COUNT) - ((b.COUNT - b.USER_COUNT) * 10000 - b.COUNT));

				List<API_mission_getMissionList.mission_info> reward_list = result.mission_list.Where(info => info.CLEAR_FLG == (int)MISSION_CLEAR_DIV.RECEIVED).ToList();

				if (reward_list != null)
				{
					// Moves claimed missions to the end while keeping their sorted order among
					// themselves; the remove pass runs before the add pass.
					reward_list.ForEach((a) => result.mission_list.Remove(a));
					reward_list.ForEach((a) => result.mission_list.Add(a));
				}

				_borderDate = DateTime.Parse(result.border_date);
				DateTime currentDate = DateTime.Parse(result.current_date);
				DateTime ResetDate = DateTime.Now;

				// Applies the server's remaining time to the device clock, so an offset device
				// clock does not shift the deadline: server current 22:30 and border 24:00 give a
				// target 1h30m after local now.
				_targetDate = ResetDate + (_borderDate - currentDate);
				
				_scrollRoot.SetUp(ContentRoot.GetResource<GameObject>(MISSION_CELL), result.mission_list.Cast<object>().ToList(), 
											ContentRoot.GetResource<SpritePair>(VIER_SCROLL_BAR),
											ContentRoot.GetResource<SpritePair>(VIER_SCROLL_BAR));
				// The scroll view builds the cells itself, so loader and click handlers are wired
				// afterwards on each generated cell.
				_scrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectMissionCell).ForEach(cell =>
				{
					cell._loader = Loader;
					cell.OnClickReward = (mission) => { OnClickReward(mission); };
					cell.OnClickMove = (mission) => { OnClickMove(mission); };
				});

				_enableRequest = true;

				_isInitEnd = true;
			},
			ContentRoot);

		_loadSeqHandler = new LoadSequenceHandler(ContentRoot, _updateListHandler);	//ロードシーケンス

		_loadSeqHandler.StartSequence();

		yield return null;
	}

    protected override void GNaviSetting(){}

	/// <summary>
	/// Refreshes the countdown labels every frame and, once the deadline passes, requests a new
	/// mission list.
	/// </summary>
	private void Update()
	{
		if (!_isInitEnd)
		{
			return;
		}

		TimeSpan timeSpan = _targetDate - DateTime.Now;

		//秒数が0以上の場合
		if (timeSpan.TotalSeconds > 0)
		{
			//シークレットミッションが完了している場合
			if (_secretCell != null && _secretCell.CellInfo.CLEAR_FLG >= (int)MISSION_CLEAR_DIV.RECEIVED)
			{
				_labelTimeLimit.text  = "--:--";
				_labelClearTitle.text = "次のデイリーミッションまで";
				// Hours come from the floor of TotalHours and minutes from TotalMinutes modulo 60;
				// 1h30m45s left becomes 01:30. D2 pads but does not cut, so 100 hours shows as
				// 100.
				_labelClearTime.text  = string.Format("あと{0}:{1}", string.Format("{0:D2}", (int)System.Math.Floor(timeSpan.TotalHours)), string.Format("{0:D2}", (int)System.Math.Floor(timeSpan.TotalMinutes) % 60));
				// With the secret mission claimed, the daily limit label is blanked and the cell
				// cleared while the time until the next daily set is shown.
				_secretCell.ClearCellInfo();
			}
			else
			{
				_labelTimeLimit .text = string.Format("残り{0}:{1}", string.Format("{0:D2}", (int)System.Math.Floor(timeSpan.TotalHours)), string.Format("{0:D2}", (int)System.Math.Floor(timeSpan.TotalMinutes) % 60));
				_labelClearTitle.text = string.Empty;
				_labelClearTime .text = string.Empty;
			}
		}
		else
		{
			_labelTimeLimit .text = "--:--";
			_labelClearTitle.text = string.Empty;
			_labelClearTime .text = string.Empty;
			if (_secretCell != null)
			{
				_secretCell.ClearCellInfo();
			}

			// Clearing the flag stops this per-frame branch from starting a new request every
			// frame while the current one is in flight.
			if (_enableRequest)
			{
				_enableRequest = false;
				_loadSeqHandler.StartSequence();
			}
		}
	}

    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            //====================================================================================================
            //戻る
            //====================================================================================================
            case "btnClose":

				ContentRoot.BackPage();

				break;
        }
    }

    //========================================
    public void OnClickMove(API_mission_getMissionList.mission_info mission)
    {
        //========================================
        //SE
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2);

		int page_div = mission.MISSION_PAGE_DIV;
		
		// Unknown page divisions are ignored rather than throwing from the dictionary lookup.
		if (_linkList.ContainsKey(page_div))
		{
			SAUISystemManager.setScreenChange(_linkList[page_div], true);
		}
	}

	//========================================
	public void OnClickReward(API_mission_getMissionList.mission_info mission)
	{
		//========================================
		//SE
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false,2);

		//ミッション報酬获得のリクエスト
		LoadSequenceHandler seqHandler = new LoadSequenceHandler(ContentRoot,
						new WebAPICallHandler<API_mission_getMissionReward.result>(
							new Dictionary<string, string>() { { "mission_code", mission.MISSION_CODE.ToString() } },
							(result) =>
							{
								if (result.successFlg == 1)
								{
									// The dialog opens only when the server reports success.
									openDialog(mission, result.itemInfo);
								}
							},
							ContentRoot),
						_updateListHandler);

		// Runs the reward request first and then the shared list handler, whose callback re-sorts
		// and refreshes the view after the claim.
		seqHandler.StartSequence();
	}

	void openDialog(API_mission_getMissionList.mission_info mission, API_mission_getMissionReward.itemInfo rewardInfo)
	{
		_scrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectMissionCell).ForEach(cell =>
		{
			// Matches by MISSION_CODE and marks the cell claimed locally; this changes the passed
			// mission object, which is then reassigned to the cell.
			if (cell.CellInfo.MISSION_CODE == mission.MISSION_CODE)
			{
				mission.CLEAR_FLG = (int)MISSION_CLEAR_DIV.RECEIVED;
				cell.CellInfo = mission;
			}
		});

		SAUIOverFrameManager _frameManager = ContentRoot as SAUIOverFrameManager;

		// Non-zero RANDOM_FLG marks a secret mission, whose DETAIL is shown as the name instead of
		// TITLE.
		UIPageMission_Dialog.Sender loadInfo = new UIPageMission_Dialog.Sender()
		{
			SECRET_FLG      = (mission.RANDOM_FLG == 0) ? false : true,
			MISSION_NAME    = (mission.RANDOM_FLG == 0) ? mission.TITLE : mission.DETAIL,
			REWARD_NAME     = rewardInfo.ITEM_NAME,
			REWARD_FILE_PATH= rewardInfo.FILE_PATH,
			REWARD_AMOUNT   = rewardInfo.AMOUNT,
		};

		// Defers opening until this page is current and its content root is idle, so the dialog
		// does not open over a transition.
		SAUtility.waitConditionsComplete(
			() => ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle,
			() => {
					 // Uses the over-frame opener when the content root supports it, otherwise a
					 // normal page open.
					 if (_frameManager != null)
					 {
						 _frameManager.PageOpenOverFrame(MISSION_DIALOG, loadInfo);
					 }
					 else
					 { 
						 ContentRoot.PageOpen(MISSION_DIALOG, loadInfo, true);
					 }
				  }
		);
	}
}
