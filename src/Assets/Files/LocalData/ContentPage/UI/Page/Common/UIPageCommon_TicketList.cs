/*
 * Lists the tickets the player holds, optionally narrowed to one ticket kind, as either a
 * scrolling list or an empty-state view. UIInit loads the cell prefab and scroll decoration, sets
 * the title from the filter, then starts a load sequence around the ticket-list web call. That
 * call's result callback fills _ticketInfoList and the footer text, and InitBehaviour then builds
 * the view from that list. OpenDialog is the static entry point and passes the filter in through a
 * Sender.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UnityEngine;

public class UIPageCommon_TicketList : UIAnimatorPageAppBase
{
	public enum FilterDiv
	{
		All,
		ExpeditionOnly,
		PvPOnly
	}

	public class Sender : SAUIContentBase.SenderBase
	{
		/// <summary>
		/// The private setter means the filter is fixed once the Sender is constructed.
		/// </summary>
		public FilterDiv FilterDiv { get; private set; }

		public Sender(FilterDiv filterDiv)
		{
			FilterDiv = filterDiv;
		}
	}

	private const string RES_ID_UIOBJECTCOMMON_TICKETCELL = "RES_ID_UIOBJECTCOMMON_TICKETCELL";

	private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";

	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_TICKETLIST";

	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _otherTextLabel;

	[SerializeField]
	private UITemplate_ScrollViewGenerator _scrollRoot;

	[SerializeField]
	private GameObject _emptyView;

	private Sender _sender;

	private List<TicketViewCellInfo> _ticketInfoList = new List<TicketViewCellInfo>();

	/// <summary>
	/// Has an entry for each FilterDiv value, so the lookup in UIInit finds a title for every
	/// filter.
	/// </summary>
	private static readonly Dictionary<FilterDiv, string> TitleTextDic = new Dictionary<FilterDiv, string>
	{
		{
			FilterDiv.All,
			"所持チケット"
		},
		{
			FilterDiv.ExpeditionOnly,
			"所持遠征チケット"
		},
		{
			FilterDiv.PvPOnly,
			"所持対戦チケット"
		}
	};

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		Loader.Request<GameObject>("RES_ID_UIOBJECTCOMMON_TICKETCELL");
		ContentRoot.LoadRequest<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");
		// Waits until the loader reports completion, so the cell prefab is ready when
		// InitBehaviour fetches it.
		yield return new WaitWhile(() => !Loader.IsLoadEnd);
		// Falls back to All when the page is opened without a Sender.
		FilterDiv filterDiv = FilterDiv.All;
		if (_sender != null)
		{
			filterDiv = _sender.FilterDiv;
		}
		_titleLabel.text = TitleTextDic[filterDiv];
		// The filter goes to the server as its enum number, e.g. PvPOnly is sent as "2".
		LoadSequenceHandler loadSequenceHandler = new LoadSequenceHandler(ContentRoot, InitBehaviour, new WebAPICallHandler<API_user_getTicketList.result>(new Dictionary<string, string>
		{
			{
				"filter_div",
				((int)filterDiv).ToString()
			}
		}, delegate(API_user_getTicketList.result result)
		{
			// A null list from the server becomes an empty list, which InitBehaviour then shows as
			// the empty view.
			_ticketInfoList = ((result.ticketInfoList != null) ? result.ticketInfoList.Select((API_user_getTicketList.ticketInfo info) => TicketViewCellInfoMapper.ToTicketViewCellInfo(info, Loader)).ToList() : new TicketViewCellInfo[0].ToList());
			_otherTextLabel.text = result.otherText;
		}, ContentRoot));
		loadSequenceHandler.StartSequence();
		yield return null;
	}

	private void InitBehaviour()
	{
		// Reads the list filled by the web callback, so this method relies on running after that
		// callback.
		bool flag = _ticketInfoList == null || _ticketInfoList.Count == 0;
		_emptyView.SetActive(flag);
		_scrollRoot.CacheGameObject.SetActive(!flag);
		if (!flag)
		{
			// The cell data is cast to object because the generator takes an untyped list.
			_scrollRoot.SetUp(Loader.Get<GameObject>("RES_ID_UIOBJECTCOMMON_TICKETCELL"), _ticketInfoList.Cast<object>().ToList(), ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));
		}
	}

	public static bool OpenDialog(SAUIContentManager contentRoot, FilterDiv filterDiv)
	{
		SAUIOverFrameManager sAUIOverFrameManager = contentRoot as SAUIOverFrameManager;
		bool flag = false;
		// Opens over the current frame when the root supports that, otherwise as a normal page;
		// both paths get the same Sender.
		flag = ((!(sAUIOverFrameManager != null)) ? contentRoot.PageOpen("RES_ID_UIPAGECOMMON_TICKETLIST", new Sender(filterDiv)) : sAUIOverFrameManager.PageOpenOverFrame("RES_ID_UIPAGECOMMON_TICKETLIST", new Sender(filterDiv)));
		if (!flag)
		{
			AppDebug.LogError("UIPageCommon_TicketList.OpenDialog: ダイアログのオープンに失敗");
		}
		return flag;
	}

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "CloseButton":
			ContentRoot.BackPage();
			break;
		case "ShopButton":
			SAUIOverFrameManager overFrameManager = ContentRoot as SAUIOverFrameManager;
			// Opens the gem page on its GOLD tab, choosing between over-frame and plain page the
			// same way OpenDialog does.
			UIPageGem.Sender gemSender = new UIPageGem.Sender
			{
				CurrentTabDiv = UIPageGem.TAB_LIST.GOLD
			};
			if (overFrameManager != null)
			{
				overFrameManager.PageOpenOverFrame("RES_ID_UIPAGEGEM", gemSender);
			}
			else
			{
				ContentRoot.PageOpen("RES_ID_UIPAGEGEM", gemSender);
			}
			break;
		}
	}

	protected override void GNaviSetting()
	{
	}
}
