/*
 * Shows the player's tickets, medals and other items in tabs, filled from one ticket-list web
 * call. UIInit loads the cell prefab and scroll-bar sprite, picks the starting tab from the
 * Sender, then calls the API with the filter and builds the tab bar from the returned tabs.
 * setupListInfo renders one tab from the cached result, and tab clicks re-render from that cache
 * without another call. Tabs that have an entry in TAB_LINK also show a shop button that swaps to
 * the gem page.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UnityEngine;

public class UIPageCommon_ItemList : UIAnimatorPageAppBase
{
	private const string RES_ID_UIOBJECTCOMMON_TICKETCELL = "RES_ID_UIOBJECTCOMMON_TICKETCELL";
	private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";
	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_ITEMLIST";

	/// <summary>
	/// Zero-based tab index; the server's tabDiv is one higher, so TICKET matches tabDiv 1.
	/// </summary>
	public enum TAB_DIV
	{
		TICKET = 0,
		MEDAL,
		OTHER,
	}

	/// <summary>
	/// Sent to the server as its integer value, so QuestOnly and ExpeditionOnly both send 1, and
	/// PvPOnly sends 2.
	/// </summary>
	public enum FilterDiv
	{
		All = 0,
		ExpeditionOnly = 1,
		PvPOnly = 2,
		Herose = 3,
		QuestOnly = ExpeditionOnly,	// 遠征（クエスト）のチケットのみ
	}

	public class TabLinkInfo
	{
		public UIPageGem.TAB_LIST TargetTabDiv;
		public string ButtonLabel;

		public TabLinkInfo(UIPageGem.TAB_LIST targetTabDiv, string buttonLabel)
		{
			this.TargetTabDiv = targetTabDiv;
			this.ButtonLabel = buttonLabel;
		}
	}

	/// <summary>
	/// Tabs with a shop link. OTHER has no entry, so when that tab is found, setupListInfo hides
	/// the shop button.
	/// </summary>
	public Dictionary<TAB_DIV, TabLinkInfo> TAB_LINK = new Dictionary<TAB_DIV, TabLinkInfo>()
	{
		{ TAB_DIV.TICKET, new TabLinkInfo(UIPageGem.TAB_LIST.GOLD, "チケット\n購入") },
		{ TAB_DIV.MEDAL, new TabLinkInfo(UIPageGem.TAB_LIST.OTHER_ITEM, "メダル\n交換") },
	};

	public class Sender : SenderBase
	{
		public TAB_DIV DefaultDiv { get; private set; }
		public FilterDiv FilterDiv { get; private set; }

		public Sender(TAB_DIV defaultDiv, FilterDiv filterDiv)
		{
			this.DefaultDiv = defaultDiv;
			this.FilterDiv = filterDiv;
		}
	}


	#region Serialize to Inspector

	[SerializeField]
	private UILabel _titleLabel = null;

	[SerializeField]
	private UILabel _otherTextLabel = null;

	[SerializeField]
	private UICommonObject_TabList4 _tabListObject = null;

	[SerializeField]
	private UITemplate_ScrollViewGenerator _scrollRoot = null;

	[SerializeField]
	private GameObject _emptyView;

	[SerializeField]
	UIButton _btShop;

	[SerializeField]
	UILabel _labelShopLink;

	#endregion


	#region Field

	private Sender _sender = null;

	/// <summary>
	/// Replaced by the Sender's DefaultDiv when a Sender was passed; MEDAL is used otherwise.
	/// </summary>
	private TAB_DIV _currentTabDiv = TAB_DIV.MEDAL;

	private List<UICommonObject_TabList4.TabObject> _tabList = new List<UICommonObject_TabList4.TabObject>();

	/// <summary>
	/// Cached result of the last ticket-list call; tab switches re-read it instead of calling the
	/// server again.
	/// </summary>
	API_user_getTicketList.result _ticketListResult = new API_user_getTicketList.result();

	#endregion


	#region Override / UIPageBase

	// ページの初期化処理を記述
	protected override IEnumerator UIInit()
	{
		this._sender = this.GetSenderObject<Sender>();

		this.Loader.Request<GameObject>(RES_ID_UIOBJECTCOMMON_TICKETCELL);
		this.ContentRoot.LoadRequest<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);

		// 読み込み待ち
		yield return new WaitWhile(() => this.Loader.IsLoadEnd == false);

		if (this._sender != null)
		{
			this._currentTabDiv = this._sender.DefaultDiv;
		}


		LoadSequenceHandler loadSequence = new LoadSequenceHandler(
			this.ContentRoot, new WebAPICallHandler<API_user_getTicketList.result>(new Dictionary<string, string>()
			{
				{ "filter_div", ( (int)_sender.FilterDiv ).ToString() },
			}, (result) =>
			   {
					this._ticketListResult = result;
					this._tabList = new List<UICommonObject_TabList4.TabObject>();
					foreach(var tab in this._ticketListResult.tabList)
					{
						// Converts the server's one-based tabDiv to the zero-based tab index. For
						// example, tabDiv 2 becomes 1 (MEDAL), which picks the tab slot and marks
						// it enabled when it equals the current tab.
						var div = tab.tabDiv - 1;
						this._tabList.Add(new UICommonObject_TabList4.TabObject(this._tabListObject.GetTab(div), tab.tabName, div, div == (int)this._currentTabDiv));
					}
					this._tabListObject.InitTabList(this._tabList);

					setupListInfo(this._ticketListResult, this._currentTabDiv);
		       }, this.ContentRoot)
		);
		loadSequence.StartSequence();

		yield return null;
	}

	private void setupListInfo(API_user_getTicketList.result result, TAB_DIV div)
	{
		List<TicketViewCellInfo> infoList = null;
		if (result.tabList != null)
		{
			AppDebug.Log("result.tabList.Count = " + result.tabList.Count);
			// Looks the tab up by tabDiv, adding one back to the zero-based div. If the result has
			// no such tab, the list stays empty and the shop button is left as it was.
			var tab = result.tabList.FirstOrDefault(t => t.tabDiv == (int)div + 1);
			if(tab != null)
			{
				infoList = tab.itemList.Select(item => TicketViewCellInfoMapper.ToTicketViewCellInfo(item, this.Loader)).ToList();
				_otherTextLabel.text = tab.otherText;

				var useLink = TAB_LINK.ContainsKey(div);

				_btShop.gameObject.SetActive(useLink);
				if(useLink)
				{
					_labelShopLink.text = TAB_LINK[div].ButtonLabel;
				}
			}
		}
		if (infoList == null)
		{
			infoList = EnumerableGenerator.Empty<TicketViewCellInfo>().ToList();
		}
		// An empty tab shows the empty view and hides the scroll view; otherwise the scroll view
		// is built from the loaded cell prefab and scroll-bar sprite.
		var noInfo = infoList == null || infoList.Count == 0;
		this._emptyView.SetActive(noInfo);
		this._scrollRoot.CacheGameObject.SetActive(!noInfo);

		if(!noInfo)
		{
			this._scrollRoot.SetUp(
				this.Loader.Get<GameObject>(RES_ID_UIOBJECTCOMMON_TICKETCELL),
				infoList.Cast<object>().ToList(),
				ContentRoot.GetResource<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));
		}
	}

	public static bool OpenDialog(SAUIContentManager contentRoot, TAB_DIV defaultDiv, FilterDiv filterDiv)
	{
		AppDebug.Log("OpenDialog()");
		// Pages opened under an over-frame manager are opened over the frame; any other manager
		// opens the page normally.
		var overFrameManager = contentRoot as SAUIOverFrameManager;
		bool openRet = false;
		if(overFrameManager != null)
		{
			openRet = overFrameManager.PageOpenOverFrame(RES_ID_DIALOG, new Sender(defaultDiv, filterDiv));
		}
		else
		{
			openRet = contentRoot.PageOpen(RES_ID_DIALOG, new Sender(defaultDiv, filterDiv), true);
		}
		if(!openRet)
		{
			AppDebug.LogError("UIPageCommon_TicketList.OpenDialog: ダイアログのオープンに失敗");
		}
		return openRet;
	}

	/// <summary>
	/// ページの初期化処理終了直前に呼ばれる処理を記述
	/// </summary>
	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	/// <summary>
	/// 更新処理を記述
	/// このメソッドはメインスレッドから定期的に呼ばれ続ける
	/// </summary>
	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	/// <summary>
	/// ボタンが押された
	/// </summary>
	/// <param name="btn"></param>
	protected override void UIButtonClicked(UIButton btn)
	{
		switch(btn.name)
		{
		case "CloseButton":
			base.ContentRoot.BackPage();
			break;
		case "ShopButton":
			if (TAB_LINK.ContainsKey(_currentTabDiv))
			{
				var targetTabDiv = TAB_LINK[_currentTabDiv].TargetTabDiv;

				ContentRoot.SwapPage("RES_ID_UIPAGEGEM", new UIPageGem.Sender() { CurrentTabDiv = targetTabDiv, LinkFilterDiv = _sender.FilterDiv });
			}
			break;
		default:
			// Any other button name is treated as a tab button; clicking the tab already shown
			// does nothing.
			foreach(var tab in _tabList)
			{
				if (tab.TabObjectName == btn.name)
				{
					TAB_DIV tabDiv = (TAB_DIV)tab.TabNumber;
					if (_currentTabDiv == tabDiv)
					{
						continue;
					}

					changeTabDiv(tabDiv);
				}
			}
			break;
		}
	}

	/// <summary>
	/// ページ終了処理
	/// </summary>
	protected override void GNaviSetting()
	{
		// Nothing to do.
	}
	#endregion

	#region Method
	private void changeTabDiv(TAB_DIV tabDiv)
	{
		this._currentTabDiv = tabDiv;
		foreach(var tabList in _tabList)
		{
			// Only the tab matching the new div stays enabled; the bar is then rebuilt and the
			// list redrawn from the cached result.
			tabList.IsEnable = (tabList.TabNumber == (int)this._currentTabDiv);
		}

		this._tabListObject.InitTabList(_tabList);
		setupListInfo(this._ticketListResult, tabDiv);
	}
	#endregion
}
