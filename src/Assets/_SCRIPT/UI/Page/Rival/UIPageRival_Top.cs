/*
 * Runs a four-tab page of other users backed by a follow search API: three tabs show a scrolling
 * list of user cells, and the fourth shows a search and invite view. UIInit waits for the cell
 * prefab and scroll decoration to load, builds the tabs, and creates one reusable load sequence
 * per tab. Each sequence's callback sorts the returned users, rebuilds the list and refreshes the
 * badges. UIButtonClicked routes clicks by object name to tab switching, sort cycling, follow
 * changes and search. The API callbacks overwrite _currentTabDiv, _userList, _currentMaxCount,
 * remainFollowCount and inviteTextTemplate, and later clicks read them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageRival_Top : UIPageAppBase
{
	private enum RIVAL_TAB_LIST
	{
		TAB_RIVAL,
		TAB_FOLLOW,
		TAB_FOLLOWER,
		TAB_SEARCH
	}

	private enum SORT_TYPE
	{
		RATE_HIGH,
		RATE_LOW,
		FOLLOW_NEW,
		FOLLOW_OLD
	}

	public const int ERROR_CODE_A_FOLLOW_OWNER_LIMIT = 3104;

	public const int ERROR_CODE_A_FOLLOW_OPPONENT_LIMIT = 3105;

	public const int ERROR_CODE_A_FOLLOW_UPDATED = 3106;

	[SerializeField]
	private UICommonObject_TabList4 _tabListObject;

	[SerializeField]
	private UILabel _rivalNumLabel;

	[SerializeField]
	private UIObject_RivalListView _listView;

	[SerializeField]
	private UIObject_RivalSearchView _searchView;

	[SerializeField]
	private UILabel _rivalCountLabel;

	[SerializeField]
	private UILabel _sortButtonLabel;

	[SerializeField]
	private UIButton _sortButton;

	[SerializeField]
	private UILabel _labelNewRivalCnt;

	[SerializeField]
	private UILabel _labelNewFollowerCnt;

	private API_follow_search.result _result;

	/// <summary>
	/// Holds the RIVAL_TAB_LIST value of the selected tab (0 to 3). It starts at 0, which matches
	/// the tab selected in UIInit.
	/// </summary>
	private int _currentTabDiv;

	private List<API_common.userInfo> _userList;

	private int _currentMaxCount;

	/// <summary>
	/// Set from each search response; a follow lowers it by one and an unfollow raises it by one,
	/// and cells show the max-follow state when it reaches 0 or below.
	/// </summary>
	private int remainFollowCount;

	private string inviteTextTemplate;

	/// <summary>
	/// The order must match the SORT_TYPE values, because bt_sort picks the next entry by adding 1
	/// to the current enum value.
	/// </summary>
	private List<SORT_TYPE> _sortTypeList = new List<SORT_TYPE>
	{
		SORT_TYPE.RATE_HIGH,
		SORT_TYPE.RATE_LOW,
		SORT_TYPE.FOLLOW_NEW,
		SORT_TYPE.FOLLOW_OLD
	};

	private List<UICommonObject_TabList4.TabObject> _tabList = new List<UICommonObject_TabList4.TabObject>();

	private Dictionary<RIVAL_TAB_LIST, string> _tabLabelList = new Dictionary<RIVAL_TAB_LIST, string>
	{
		{
			RIVAL_TAB_LIST.TAB_RIVAL,
			"\u30e9\u30a4\u30d0\u30eb"
		},
		{
			RIVAL_TAB_LIST.TAB_FOLLOW,
			"\u30d5\u30a9\u30ed\u30fc"
		},
		{
			RIVAL_TAB_LIST.TAB_FOLLOWER,
			"\u30d5\u30a9\u30ed\u30ef\u30fc"
		},
		{
			RIVAL_TAB_LIST.TAB_SEARCH,
			"\u691c\u7d22\u30fb\u62db\u5f85"
		}
	};

	/// <summary>
	/// Maps each tab to the status value sent to the follow search API. UIInit builds one load
	/// sequence per entry in this order, and handlers are later picked by TabNumber, so each list
	/// index must equal the tab's enum value.
	/// </summary>
	private Dictionary<RIVAL_TAB_LIST, int> _followerDivList = new Dictionary<RIVAL_TAB_LIST, int>
	{
		{
			RIVAL_TAB_LIST.TAB_RIVAL,
			3
		},
		{
			RIVAL_TAB_LIST.TAB_FOLLOW,
			1
		},
		{
			RIVAL_TAB_LIST.TAB_FOLLOWER,
			2
		},
		{
			RIVAL_TAB_LIST.TAB_SEARCH,
			4
		}
	};

	private Dictionary<SORT_TYPE, string> _sortTextList = new Dictionary<SORT_TYPE, string>
	{
		{
			SORT_TYPE.RATE_HIGH,
			"\u30ec\u30fc\u30c8\u964d\u9806"
		},
		{
			SORT_TYPE.RATE_LOW,
			"\u30ec\u30fc\u30c8\u6607\u9806"
		},
		{
			SORT_TYPE.FOLLOW_NEW,
			"\u30d5\u30a9\u30ed\u30fc\u65b0\u9806"
		},
		{
			SORT_TYPE.FOLLOW_OLD,
			"\u30d5\u30a9\u30ed\u30fc\u65e7\u9806"
		}
	};

	private SORT_TYPE _currentType;

	private UICommonObject_TabList4.TabObject _currentTab;

	private List<LoadSequenceHandler> _loadSequenceHandlerList = new List<LoadSequenceHandler>();

	protected override IEnumerator UIInit()
	{
		// isDMM is fixed at false here, so the standard share buttons show and the alternate root
		// stays hidden.
		bool isDMM = false;
		_searchView._shareButtonRootView.SetActive(!isDMM);
		_searchView._shareButtonRootView_DMM.SetActive(isDMM);
		SetupNewRivalLabel(0);
		SetupFollowerLabel(0);
		ContentRoot.LoadRequest("RES_ID_UIOBJECT_RIVALCELL");
		ContentRoot.LoadRequest<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");
		// Tabs and sequences are built only after both resources finish loading, because
		// setUpUserList fetches them with GetResource.
		while (!ContentRoot.IsLoadEnd)
		{
			yield return 0;
		}
		foreach (KeyValuePair<RIVAL_TAB_LIST, string> item in _tabLabelList)
		{
			bool isEnable = true;
			// Only the first tab starts disabled, which marks it as the selected tab in the same
			// way changeTabDiv does.
			if (item.Key == RIVAL_TAB_LIST.TAB_RIVAL)
			{
				isEnable = false;
			}
			_tabList.Add(new UICommonObject_TabList4.TabObject(_tabListObject.GetTab((int)item.Key), item.Value, (int)item.Key, isEnable));
		}
		_tabListObject.InitTabList(_tabList);
		_currentTab = _tabList[0];
		foreach (KeyValuePair<RIVAL_TAB_LIST, int> followerDiv in _followerDivList)
		{
			// Each sequence is built once and restarted on every visit to its tab or sort change,
			// so the callback always re-sorts with the current _currentType.
			_loadSequenceHandlerList.Add(new LoadSequenceHandler(ContentRoot, new WebAPICallHandler<API_follow_search.result>(new Dictionary<string, string> { 
			{
				"status",
				followerDiv.Value.ToString()
			} }, delegate(API_follow_search.result result)
			{
				remainFollowCount = result.remainFollowCount;
				setUpUserList(SortFollowList(result.userList), result.maxCount);
				inviteTextTemplate = result.inviteMessage;
				SetupNewRivalLabel(result.newRivalCount);
				SetupFollowerLabel(result.newFollowerCount);
			}, ContentRoot)));
		}
		// Only the first tab's list is fetched on open; the other tabs load when they are clicked.
		_loadSequenceHandlerList[0].StartSequence();
		_searchView.UserIdLabel.text = AccountManager.UserID;
		yield return 0;
	}

	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
		SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btFollow":
		{
			GameObject gameObject = btn.transform.parent.gameObject;
			UIObjectRivalCell cell = gameObject.GetComponent<UIObjectRivalCell>();
			// status 1 requests a follow and 0 an unfollow; cells already in the Follow or Rival
			// state are treated as an unfollow.
			int status = 1;
			string msg = "\u30d5\u30a9\u30ed\u30fc\u3057\u307e\u3057\u305f";
			if (cell.UserInfo.FollowDiv == RivalUserInfo.FollowStatus.Follow || cell.UserInfo.FollowDiv == RivalUserInfo.FollowStatus.Rival)
			{
				status = 0;
				msg = "\u30d5\u30a9\u30ed\u30fc\u89e3\u9664\u3057\u307e\u3057\u305f";
			}
			if (status == 1)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			}
			else
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close");
			}
			// removeFlg is consulted only in the follow branch below, where a user followed from
			// the search tab (3) is removed from the rebuilt list.
			bool removeFlg = false;
			if ((_currentTabDiv == 1 || _currentTabDiv == 0) && status == 0)
			{
				removeFlg = true;
			}
			if (_currentTabDiv == 3 && status == 1)
			{
				removeFlg = true;
			}
			Dictionary<string, string> postData = new Dictionary<string, string>();
			postData.Add("status", status.ToString());
			postData.Add("target_user_id", cell.UserInfo.UserID.ToString());
			if (cell.UserInfo.MascotID > 0)
			{
				postData.Add("mascot_id", cell.UserInfo.MascotID.ToString());
			}
			// errorText is shared by the two delegates: the API callback fills it for a nonzero
			// errorCode, and the completion delegate picks the error dialog when it is non-empty.
			string errorText = string.Empty;
			LoadSequenceHandler followSequence = new LoadSequenceHandler(ContentRoot, delegate
			{
				if (string.IsNullOrEmpty(errorText))
				{
					// For example, with 5 follows remaining a successful follow leaves 4 and an
					// unfollow leaves 6.
					remainFollowCount += ((status != 1) ? 1 : (-1));
					if (status == 0)
					{
						// An unfollow keeps the cell in place, disabled and faded, rather than
						// rebuilding the list.
						cell.UserInfo.IsDisable = true;
						cell.SetFadeBoard();
					}
					else
					{
						updateUserCell(cell.UserInfo.UserID, status, removeFlg);
					}
					UIPageCommon_OkDialog.openDialog(ContentRoot, "\u9001\u4fe1\u5b8c\u4e86", msg, false, null, string.Empty);
				}
				else
				{
					UIPageCommon_OkDialog.openDialog(ContentRoot, "\u30a8\u30e9\u30fc", errorText, false, null, string.Empty);
				}
			}, new WebAPICallHandler<API_follow_updateStatus.result>(postData, delegate(API_follow_updateStatus.result result)
			{
				if (result.errorCode != 0)
				{
					switch (result.errorCode)
					{
					case ERROR_CODE_A_FOLLOW_OWNER_LIMIT:
						errorText = "\u30d5\u30a9\u30ed\u30fc\u4e0a\u9650\u6570\u306b\u9054\u3057\u3066\u3044\u307e\u3059";
						break;
					case ERROR_CODE_A_FOLLOW_OPPONENT_LIMIT:
						errorText = "\u30d5\u30a9\u30ed\u30ef\u30fc\u4e0a\u9650\u6570\u306b\u9054\u3057\u3066\u3044\u307e\u3059";
						break;
					case ERROR_CODE_A_FOLLOW_UPDATED:
						errorText = "\u30d5\u30a9\u30ed\u30fc\u6e08\u307f\u3067\u3059";
						break;
					default:
						errorText = ((status != 1) ? "\u30d5\u30a9\u30ed\u30fc\u89e3\u9664\u306b\u5931\u6557\u3057\u307e\u3057\u305f" : "\u30d5\u30a9\u30ed\u30fc\u306b\u5931\u6557\u3057\u307e\u3057\u305f");
						break;
					}
				}
			}, ContentRoot));
			followSequence.StartSequence();
			break;
		}
		case "btDeck":
		{
			GameObject gameObject = btn.transform.parent.gameObject;
			UIObjectRivalCell cell = gameObject.GetComponent<UIObjectRivalCell>();
			ContentRoot.PageOpen("RES_ID_UIPageRival_OtherUserDeckViewer", new UIPageRival_OtherUserDeckViewer.Sender
			{
				UserName = cell.UserInfo.UserName,
				TargetUserID = cell.UserInfo.UserID,
				IsMascot = false
			});
			break;
		}
		case "btSearch":
			// The user's own ID is normalized through int.Parse, so a stored "0012" compares as
			// "12". The raw input is compared as typed.
			if (_searchView.SearchInput.value.Equals(string.Empty) || _searchView.SearchInput.value == int.Parse(AccountManager.UserID).ToString())
			{
				UIPageCommon_OkDialog.openDialog(ContentRoot, "\u6ce8\u610f", "\u30e6\u30fc\u30b6ID\u304c\u5165\u529b\u3055\u308c\u3066\u3044\u306a\u3044\u304b\u3001\n\u81ea\u5206\u81ea\u8eab\u306e\u30e6\u30fc\u30b6ID\u304c\u6307\u5b9a\u3055\u308c\u3066\u3044\u307e\u3059\u3002", false, null, string.Empty);
			}
			else
			{
				searchUser(_searchView.SearchInput.value);
				_searchView.gameObject.SetActive(false);
				_listView.gameObject.SetActive(true);
				_rivalCountLabel.text = string.Empty;
			}
			break;
		case "btRecommend":
			// Index 3 is the search tab's handler, which sends status 4. It shows that result in
			// the list view instead of running a typed search.
			_loadSequenceHandlerList[3].StartSequence();
			_listView.gameObject.SetActive(true);
			_searchView.gameObject.SetActive(false);
			_rivalCountLabel.text = string.Empty;
			break;
		case "ShareButton_LINE":
			Application.OpenURL("line://msg/text/" + EscapeString());
			break;
		case "ShareButton_Twitter":
			Application.OpenURL("twitter://post?message=" + EscapeString());
			break;
		case "ShareButton_Twitter_DMM":
			Application.OpenURL("https://twitter.com/intent/tweet?text=" + EscapeString());
			break;
		case "bt_sort":
		{
			// Advances to the next sort type and wraps to the start; for example FOLLOW_OLD (3)
			// becomes 4, which is not below the count of 4, so it resets to RATE_HIGH. The list
			// then reloads from the server for the last list tab.
			int num = (int)(_currentType + 1);
			if (num >= _sortTypeList.Count)
			{
				num = 0;
			}
			_currentType = _sortTypeList[num];
			_sortButtonLabel.text = _sortTextList[_currentType];
			_loadSequenceHandlerList[_currentTab.TabNumber].StartSequence();
			break;
		}
		default:
		{
			foreach (UICommonObject_TabList4.TabObject tab in _tabList)
			{
				if (!(tab.TabObjectName == btn.name))
				{
					continue;
				}
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
				changeTabDiv(tab.TabNumber);
				// Tabs 0 to 2 are list tabs and update _currentTab. The search tab hides the sort
				// button and leaves _currentTab on the previous list tab, so sorting still targets
				// that tab.
				if (tab.TabNumber < 3)
				{
					_loadSequenceHandlerList[tab.TabNumber].StartSequence();
					_listView.gameObject.SetActive(true);
					_searchView.gameObject.SetActive(false);
					_sortButton.gameObject.SetActive(true);
					_currentTab = tab;
				}
				else
				{
					_listView.gameObject.SetActive(false);
					_searchView.gameObject.SetActive(true);
					_sortButton.gameObject.SetActive(false);
					_rivalCountLabel.text = string.Empty;
				}
				break;
			}
			break;
		}
		}
	}

	private string EscapeString()
	{
		// Substitutes the numeric user ID only when the server's template contains a {0}
		// placeholder, then URL-escapes the text for the share URL.
		return WWW.EscapeURL((!inviteTextTemplate.Contains("{0}")) ? inviteTextTemplate : string.Format(inviteTextTemplate, int.Parse(AccountManager.UserID)));
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		// Only these three buttons get the press sound here; btFollow plays its own sound on
		// click, chosen by follow direction.
		switch (btn.name)
		{
		case "btSearch":
		case "btDeck":
		case "btRecommend":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
			break;
		}
	}

	private void changeTabDiv(int tabDiv)
	{
		// The selected tab is set not enabled and all others enabled, so it can't be clicked again
		// while active.
		foreach (UICommonObject_TabList4.TabObject tab in _tabList)
		{
			if (tab.TabNumber == tabDiv)
			{
				tab.IsEnable = false;
			}
			else
			{
				tab.IsEnable = true;
			}
		}
		_tabListObject.InitTabList(_tabList);
		_currentTabDiv = tabDiv;
	}

	private void setUpUserList(List<API_common.userInfo> userList, int maxCount)
	{
		_userList = userList;
		_currentMaxCount = maxCount;
		int userCount = 0;
		if (userList != null && userList.Count > 0)
		{
			userCount = userList.Count;
			// Each server entry is mapped to a cell model, and the scroll view is rebuilt with all
			// cells at once.
			_listView.ScrollRoot.SetUp(ContentRoot.GetResource<GameObject>("RES_ID_UIOBJECT_RIVALCELL"), userList.Select((API_common.userInfo info) => RivalInfoMapper.ToRivalInfo(info, false, base.Loader)).Cast<object>().ToList(), ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));
			_listView.ScrollRoot.ScrollCellGenerator.CellList.Select((IScrollableCell<object> cell) => cell as UIObjectRivalCell).ForEach(delegate(UIObjectRivalCell cell)
			{
				// Each cell learns whether the follow quota is used up, from the value of
				// remainFollowCount at the time of this rebuild.
				cell.IsMaxFollow = remainFollowCount <= 0;
				cell.OnClickBBSButtonObservable.Subscribe(delegate(RivalUserInfo userInfo)
				{
					// Opens the message dialog only while the page is idle, so taps during a load
					// are ignored. AddTo ties the subscription's lifetime to the cell.
					if (ContentRoot.IsStateIdle)
					{
						UIPageMessageDialog_MessageView_BBS.OpenDialog(ContentRoot, new MessageTargetInfo(userInfo.IsMascot ? MessageTargetCodeDiv.SEC_MASCOT : MessageTargetCodeDiv.SEC_USER, userInfo.IsMascot ? userInfo.MascotID : userInfo.UserID, userInfo.UserName));
					}
				}).AddTo(cell);
			});
		}
		else
		{
			_listView.ScrollRoot.SetUp(ContentRoot.GetResource<GameObject>("RES_ID_UIOBJECT_RIVALCELL"), new List<object>(), ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));
		}
		// The label shows count over maximum for list tabs. Viewing the follower or rival tab also
		// clears its new-count badge, while the search tab clears the label.
		switch (_currentTabDiv)
		{
		case 1:
			_rivalCountLabel.text = string.Format("{0}数 {1}/{2}", _tabLabelList[RIVAL_TAB_LIST.TAB_FOLLOW], userCount, maxCount);
			break;
		case 2:
			_rivalCountLabel.text = string.Format("{0}数 {1}/{2}", _tabLabelList[RIVAL_TAB_LIST.TAB_FOLLOWER], userCount, maxCount);
			SetupFollowerLabel(0);
			break;
		case 0:
			_rivalCountLabel.text = string.Format("{0}数 {1}/{2}", _tabLabelList[RIVAL_TAB_LIST.TAB_RIVAL], userCount, maxCount);
			SetupNewRivalLabel(0);
			break;
		default:
			_rivalCountLabel.text = string.Empty;
			break;
		}
		updateButtonDelegate();
	}

	private void searchUser(string uid)
	{
		LoadSequenceHandler loadSequenceHandler = new LoadSequenceHandler(ContentRoot, new WebAPICallHandler<API_follow_search.result>(new Dictionary<string, string> { 
		{
			"search_uid",
			uid
		} }, delegate(API_follow_search.result result)
		{
			inviteTextTemplate = result.inviteMessage;
			remainFollowCount = result.remainFollowCount;
			// An empty or null result clears the list and shows an error dialog. Search results
			// are not passed through SortFollowList.
			if (result.userList != null && result.userList.Count > 0)
			{
				setUpUserList(result.userList, result.maxCount);
			}
			else
			{
				_listView.ScrollRoot.SetUp(ContentRoot.GetResource<GameObject>("RES_ID_UIOBJECT_RIVALCELL"), EnumerableGenerator.Empty<object>().ToList(), ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));
				UIPageCommon_OkDialog.openDialog(ContentRoot, "\u30a8\u30e9\u30fc", "\u8a72\u5f53ID\u306e\u30e6\u30fc\u30b6\u30fc\u306f\u5b58\u5728\u3057\u307e\u305b\u3093", false, null, string.Empty);
			}
		}, ContentRoot));
		loadSequenceHandler.StartSequence();
	}

	private void updateUserCell(int targetUid, int status, bool removeFlg)
	{
		// An empty list returns early without rebuilding the view.
		if (_userList.Count <= 0)
		{
			return;
		}
		foreach (API_common.userInfo user in _userList)
		{
			if (user.USER_ID == targetUid)
			{
				user.FOLLOW_DIV = status;
				if (removeFlg)
				{
					// Removing during foreach is followed at once by break, so the enumerator is
					// never advanced after the list changes.
					_userList.Remove(user);
				}
				break;
			}
		}
		setUpUserList(_userList, _currentMaxCount);
	}

	private List<API_common.userInfo> SortFollowList(List<API_common.userInfo> list)
	{
		// The list is sorted in place and the same instance is returned; null passes through
		// unchanged.
		if (list == null)
		{
			return list;
		}
		switch (_currentType)
		{
		case SORT_TYPE.RATE_HIGH:
			// Comparers subtract PVP_RATIO values; the FOLLOW_DATE comparers parse both strings
			// with DateTime.Parse on every comparison.
			list.Sort((API_common.userInfo a, API_common.userInfo b) => b.PVP_RATIO - a.PVP_RATIO);
			break;
		case SORT_TYPE.RATE_LOW:
			list.Sort((API_common.userInfo a, API_common.userInfo b) => a.PVP_RATIO - b.PVP_RATIO);
			break;
		case SORT_TYPE.FOLLOW_NEW:
			list.Sort((API_common.userInfo a, API_common.userInfo b) => DateTime.Parse(b.FOLLOW_DATE).CompareTo(DateTime.Parse(a.FOLLOW_DATE)));
			break;
		case SORT_TYPE.FOLLOW_OLD:
			list.Sort((API_common.userInfo a, API_common.userInfo b) => DateTime.Parse(a.FOLLOW_DATE).CompareTo(DateTime.Parse(b.FOLLOW_DATE)));
			break;
		}
		return list;
	}

	private void SetupNewRivalLabel(int count)
	{
		// The badge is hidden for 0 or negative counts, but its text is still updated.
		_labelNewRivalCnt.cachedGameObject.SetActive(count > 0);
		_labelNewRivalCnt.text = count.ToString();
	}

	private void SetupFollowerLabel(int count)
	{
		_labelNewFollowerCnt.cachedGameObject.SetActive(count > 0);
		_labelNewFollowerCnt.text = count.ToString();
	}
}
