/*
 * Shop page listing creatures from a sale list handed over by the opening page, letting the user
 * open an owned creature's detail view to sell it and keeping the crystal total and icon labels
 * current. UIInit waits for resources, then setUpSpoilList builds the scroll cells and hooks each
 * cell's in-screen event to cellIsInScreen, which draws remaining count and deadline labels. Sell
 * results come back in a callback built in openServantDetail; it patches the cached entry, reloads
 * the list, or sets a flag that OnStateIdle_OtherPageOpenCheck turns into a return to the shop
 * main page. A toggle switches every icon between cost and speed display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using WeldaNex;
using UniRx;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class UIPageShop_SellCreature : UIPageAppBase
{
	private const string RES_ID_BACK_PAGE_TARGET = "RES_ID_UIPAGESHOP_MAIN";

	private const string RES_ID_UIOBJECTCOMMON_SERVANTICON = "RES_ID_UIOBJECTCOMMON_SERVANTICON";

	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	/// <summary>
	/// Plays the show and close animation states.
	/// </summary>
	private Tweener _tweener;

	[SerializeField]
	private UITable _tableCurrentCrystalUI;

	[SerializeField]
	private UILabel _labelCurrentCrystalNum;

	[SerializeField]
	private UILabel _labelInfoDisplay;

	[SerializeField]
	private UITemplate_ScrollViewGenerator _servantListScrollGen;

	private Transform _scrollRoot;

	/// <summary>
	/// Cached sale list; the in-screen handler, click handling and sell callback all search it by
	/// item code, and the sell callback edits or replaces it.
	/// </summary>
	private API_chara_getSaleList.result _saleInfo;

	private ScrollCellGenerator<ParsedData_ServantUniq> _scrollCellGenerator;

	private UIPageShop_SellCreature.Sender _sender;

	private bool isPageChangeSort;

	/// <summary>
	/// Header label text for each display type; NONE has no entry.
	/// </summary>
	private Dictionary<UIPageShop_SellCreature.DISPLAY_INFO_TYPE, string> DISPLAY_INFO_NAMES = new Dictionary<UIPageShop_SellCreature.DISPLAY_INFO_TYPE, string>
	{
		{
			UIPageShop_SellCreature.DISPLAY_INFO_TYPE.COST,
			"コスト"
		},
		{
			UIPageShop_SellCreature.DISPLAY_INFO_TYPE.SPEED,
			"スピード"
		}
	};

	/// <summary>
	/// Starts on the first toggle entry, COST.
	/// </summary>
	private UIPageShop_SellCreature.DISPLAY_INFO_TYPE _displayInfoType = UIPageShop_SellCreature.DISPLAY_INFO_TOGGLE_LIST[0];

	/// <summary>
	/// Current crystal total, shown in _labelCurrentCrystalNum and passed into the detail view when
	/// it opens.
	/// </summary>
	private int _totalDustPoint;

	private bool _isServantFooterCost = true;

	/// <summary>
	/// Set inside sell callbacks and acted on at the next idle check rather than at once.
	/// </summary>
	private bool _isRequesBackPage;

	/// <summary>
	/// Order of the display toggle; getNextInfoType cycles through it.
	/// </summary>
	private static List<UIPageShop_SellCreature.DISPLAY_INFO_TYPE> DISPLAY_INFO_TOGGLE_LIST = new List<UIPageShop_SellCreature.DISPLAY_INFO_TYPE>
	{
		UIPageShop_SellCreature.DISPLAY_INFO_TYPE.COST,
		UIPageShop_SellCreature.DISPLAY_INFO_TYPE.SPEED
	};

	private IEnumerator _tweenerEndWait(string stateName)
	{
		yield return base.StartCoroutine(this._tweener.PlayEndWait(stateName));
		yield break;
	}

	protected override IEnumerator UIInit()
	{
		this._tweener = base.GetComponent<Tweener>();
		this._sender = base.GetSenderObject<UIPageShop_SellCreature.Sender>();
		base.ContentRoot.LoadRequest("RES_ID_UIOBJECTCOMMON_SERVANTICON");
		base.ContentRoot.LoadRequest("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		base.ContentRoot.LoadRequest<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");
		// Polls once per frame until the three requested resources are loaded, since
		// setUpSpoilList reads them with GetResource.
		while (!base.ContentRoot.IsLoadEnd)
		{
			yield return 0;
		}
		this._saleInfo = this._sender.saleInfo;
		// Must run before switchDisplayInfo, because it sets the _scrollRoot searched there.
		this.setUpSpoilList();
		this.switchDisplayInfo(this._displayInfoType, this._scrollRoot);
		yield break;
	}

	/// <summary>
	/// Handler for a cell entering the screen, also called directly after a sale to redraw one
	/// icon. It finds the sale entry with the icon's item code and writes the label text and button
	/// state from it.
	/// </summary>
	private void cellIsInScreen(object sender, EventArgs e)
	{
		UIObjectCommon_ServantIcon serventIcon = (UIObjectCommon_ServantIcon)sender;
		API_chara_getSaleList.SaleCharaInfo saleCharaInfo = this._saleInfo.saleCharaList.Find((API_chara_getSaleList.SaleCharaInfo saleInfo) => saleInfo.charaInfo.ITEM_CODE == serventIcon.ServantUniq.ChrInfo.ITEM_CODE);
		string text = string.Empty;
		// The remaining-count line appears only for entries with a sale limit, in red once none
		// remain, e.g. remain 0 of limit 3.
		if (saleCharaInfo.saleLimitCount > 0)
		{
			bool hasRemainingSales = saleCharaInfo.remainSaleCount > 0;
			string color = (!hasRemainingSales) ? "FF0000" : "FFFFFF";
			text = string.Concat(new object[]
			{
				text,
				"[",
				color,
				"]残り回数 : ",
				saleCharaInfo.remainSaleCount,
				" / ",
				saleCharaInfo.saleLimitCount,
				"[-]\n"
			});
		}
		// Deadline text in gold; spaces become line breaks so date and time sit on separate lines,
		// and no end date gives an empty deadline.
		text = text + "[EEA902FF]" + this.getLimitDateTExt(saleCharaInfo.endDate).Replace(" ", "\n") + "[-]";
		serventIcon.setLimitDateText(text);
		// CHARA_ID 0 marks a creature the user does not own; such icons show the "未所持" label and
		// have their button turned off.
		bool isOwned = saleCharaInfo.charaInfo.CHARA_ID != 0;
		if (!isOwned)
		{
			serventIcon.SetOtherLabelText = "未所持";
		}
		serventIcon.ShowOtherLabel = !isOwned;
		serventIcon.setButtonActive(isOwned);
	}

	/// <summary>
	/// The back button leads to the shop main page.
	/// </summary>
	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
		UIPageFormation_PartyConstraction.Sender backPageSender = new UIPageFormation_PartyConstraction.Sender();
		SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_PageMoveTarget(UIPageShop_SellCreature.RES_ID_BACK_PAGE_TARGET, backPageSender);
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		FormationInfo formationInfo = base.ContentRoot.Stack.get<FormationInfo>();
		string name = btn.name;
		switch (name)
		{
		case "objThumbnail":
		{
			// The clicked button is a child of the icon, so the icon component is read from its
			// parent.
			GameObject gameObject = btn.transform.parent.gameObject;
			UIObjectCommon_ServantIcon servantIcon = gameObject.GetComponent<UIObjectCommon_ServantIcon>();
			API_chara_getSaleList.SaleCharaInfo saleCharaInfo = this._saleInfo.saleCharaList.Find((API_chara_getSaleList.SaleCharaInfo saleInfo) => saleInfo.charaInfo.ITEM_CODE == servantIcon.ServantUniq.ChrInfo.ITEM_CODE);
			// Only owned creatures open the detail view, matching the button state cellIsInScreen
			// sets.
			if (saleCharaInfo.charaInfo.CHARA_ID != 0)
			{
				SAAudioManager.Play("RES_ID_SE_UI_TextCursor", false, 2f);
				this.openServantDetail(servantIcon, saleCharaInfo, this.getLimitDateTExt(saleCharaInfo.endDate));
			}
			break;
		}
		case "btInfoSelector":
			// Moves COST to SPEED and SPEED back to COST.
			this.switchDisplayInfo(this.getNextInfoType(), this._scrollRoot);
			break;
		case "btInfo":
			UIPageCommon_OkDialog.openDialog(base.ContentRoot, "魂結晶スポイル", "解放値が1以上の特定のクリ―チャーを\n魂結晶に還元することができます。\n\nスポイルは期間限定で行うことができます。", false, null, string.Empty);
			break;
		case "btShop":
			base.ContentRoot.PageOpen(UIPageShop_SellCreature.RES_ID_BACK_PAGE_TARGET, null, false);
			break;
		}
	}

	/// <summary>
	/// Picks the sound by button name; names not listed play nothing.
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		string name = btn.name;
		switch (name)
		{
		case "btSpeed":
		case "btCost":
		case "btInfoSelector":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
			break;
		case "btInfo":
		case "btShop":
		case "btSort":
		case "btConfirm":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
			break;
		case "btCancel":
		case "btClear":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
			break;
		}
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// Cleared before opening so the page open is requested only once.
		if (this._isRequesBackPage)
		{
			this._isRequesBackPage = false;
			base.ContentRoot.PageOpen(UIPageShop_SellCreature.RES_ID_BACK_PAGE_TARGET, null, false);
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override IEnumerator ShowUI()
	{
		yield return base.StartCoroutine(this._tweener.PlayAndEndWait("State0"));
		yield break;
	}

	protected override IEnumerator CloseUI()
	{
		yield return base.StartCoroutine(this._tweener.PlayAndEndWait("State99"));
		yield break;
	}

	private void openServantDetail(UIObjectCommon_ServantIcon servantIcon, API_chara_getSaleList.SaleCharaInfo sellCharaInfo, string endDate)
	{
		ParsedData_ServantUniq servantUniq = servantIcon.ServantUniq;
		// An icon without creature data opens nothing.
		if (servantUniq == null)
		{
			return;
		}
		// Carries deadline text, counts, price, the result callback and the current crystal total
		// into the detail view.
		UIPageCommon_ServantDetail.SellModeInfo sellInfo = new UIPageCommon_ServantDetail.SellModeInfo(endDate, sellCharaInfo.remainSaleCount, sellCharaInfo.saleLimitCount, sellCharaInfo.sellingPrice, delegate(API_chara_sellChara.result sellResult, int limitCountResult)
		{
			AppDebug.Log("sellResult.errorCd = " + sellResult.errorCd);
			switch (sellResult.errorCd)
			{
			// On success, take the crystal total from the reply, redraw the icon with the returned
			// creature data and patch the cached sale entry.
			case 0:
			{
				this._totalDustPoint = sellResult.afterDustPoint;
				this._labelCurrentCrystalNum.text = this._totalDustPoint.ToString();
				servantIcon.SetUpServant(new ParsedData_ServantUniq(sellResult.charaInfo, null), true, true);
				API_chara_getSaleList.SaleCharaInfo soldCharaInfo = this._saleInfo.saleCharaList.Find((API_chara_getSaleList.SaleCharaInfo saleInfo) => saleInfo.charaInfo.ITEM_CODE == servantIcon.ServantUniq.ChrInfo.ITEM_CODE);
				soldCharaInfo.charaInfo = sellResult.charaInfo;
				// Price 0 and sale flag 0 mark the entry as sold; the remaining count comes from
				// the callback's second argument.
				soldCharaInfo.sellingPrice = 0;
				soldCharaInfo.enableSaleFlg = 0;
				soldCharaInfo.remainSaleCount = limitCountResult;
				// Redraws the icon's labels and button state from the patched entry.
				this.cellIsInScreen(servantIcon, null);
				UIPageCommon_OkDialog.openDialog(base.ContentRoot, "スポイル結果", "解放値をスポイルし、\n魂結晶に還元しました。", false, null, string.Empty);
				break;
			}
			// Error 3005 reloads the list from the server; an empty list sends the page back to
			// shop main.
			case 3005:
			{
				AppDebug.Log("-------------");
				SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_chara_getSaleList.result>(AppWWWManager.API.CHARA_SELLCHARA, new Dictionary<string, string>()).Subscribe(delegate(API_chara_getSaleList.result result)
				{
					AppDebug.Log("result = " + result);
					this._saleInfo = result;
					AppDebug.Log("_saleInfo.saleCharaList.Count = " + this._saleInfo.saleCharaList.Count);
					if (this._saleInfo.saleCharaList.Count > 0)
					{
						this.setUpSpoilList();
					}
					else
					{
						this._isRequesBackPage = true;
					}
				});
				break;
			}
			// Any other error returns to shop main at the next idle check.
			default:
				this._isRequesBackPage = true;
				break;
			}
		}, this._totalDustPoint);
		UIPageCommon_ServantDetail.openServantDetail(base.ContentRoot, servantUniq, string.Empty, null, null, sellInfo, false, true, true);
	}

	/// <summary>
	/// Turns a "year-month-day time" string into Japanese date text. Splitting on '-' and ' ' must
	/// give at least four parts. Month and day lose leading zeros through int.Parse, so "05"
	/// becomes "5", and the time is cut at its last colon, so "hh:mm:ss" becomes "hh:mm". Null or
	/// empty input gives an empty string.
	/// </summary>
	private string getLimitDateTExt(string limitDate)
	{
		if (SAUtility.IsNullOrEmpty(limitDate))
		{
			return string.Empty;
		}
		string[] array = limitDate.Split(new char[]
		{
			'-',
			'-',
			' '
		});
		array[1] = int.Parse(array[1]).ToString();
		array[2] = int.Parse(array[2]).ToString();
		array[3] = array[3].Substring(0, array[3].LastIndexOf(":"));
		return string.Format("{0}年{1}月{2}日 {3}まで", new object[]
		{
			string.Format("{0}", array[0]),
			string.Format("{0}", array[1]),
			string.Format("{0}", array[2]),
			string.Format("{0}", array[3])
		});
	}

	private UIPageShop_SellCreature.DISPLAY_INFO_TYPE getNextInfoType()
	{
		// Wraps to index 0 after the last entry; a type not in the list gives IndexOf -1, which
		// also yields index 0, COST.
		int index = (UIPageShop_SellCreature.DISPLAY_INFO_TOGGLE_LIST.IndexOf(this._displayInfoType) + 1) % UIPageShop_SellCreature.DISPLAY_INFO_TOGGLE_LIST.Count;
		return UIPageShop_SellCreature.DISPLAY_INFO_TOGGLE_LIST[index];
	}

	private void switchDisplayInfo(UIPageShop_SellCreature.DISPLAY_INFO_TYPE type, Transform scrollRoot)
	{
		// The type needs an entry in DISPLAY_INFO_NAMES, so only COST or SPEED can be passed.
		this._labelInfoDisplay.text = this.DISPLAY_INFO_NAMES[type];
		// Only icons currently under the scroll root are changed.
		UIObjectCommon_ServantIcon[] componentsInChildren = scrollRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();
		switch (type)
		{
		case UIPageShop_SellCreature.DISPLAY_INFO_TYPE.COST:
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].ChangeCostInfo();
			}
			break;
		case UIPageShop_SellCreature.DISPLAY_INFO_TYPE.SPEED:
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				componentsInChildren[j].ChangeSpeedInfo();
			}
			break;
		}
		// Stored after applying so getNextInfoType continues from it.
		this._displayInfoType = type;
	}

	/// <summary>
	/// Rebuilds the scroll list from _saleInfo, one ParsedData_ServantUniq per sale entry in list
	/// order, then refreshes the crystal total.
	/// </summary>
	private void setUpSpoilList()
	{
		AppDebug.Log("setUpSpoilList()");
		List<ParsedData_ServantUniq> servantUniqList = new List<ParsedData_ServantUniq>();
		this._saleInfo.saleCharaList.ForEach(delegate(API_chara_getSaleList.SaleCharaInfo info)
		{
			servantUniqList.Add(new ParsedData_ServantUniq(info.charaInfo, null));
		});
		GameObject pfScroll_ServantCell = base.ContentRoot.GetResource<GameObject>("RES_ID_UIOBJECTCOMMON_SERVANTICON");
		this._servantListScrollGen.SetUp(pfScroll_ServantCell, (from s in servantUniqList
		select s).Cast<object>().ToList<object>(), base.ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"), null);
		GameObject objThumbnailPrefab = base.ContentRoot.GetResource<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		(from cell in this._servantListScrollGen.ScrollCellGenerator.CellList
		select cell as UIObjectCommon_ServantIcon).ForEach(delegate(UIObjectCommon_ServantIcon cell)
		{
			cell.Loader = this.Loader;
			cell.CellPrefab = objThumbnailPrefab;
			cell.inScreenEvent += new EventHandler(this.cellIsInScreen);
		});
		// Taken after SetUp, since switchDisplayInfo searches this transform for icons.
		this._scrollRoot = this._servantListScrollGen.ScrollViewObject.transform;
		this._totalDustPoint = this._saleInfo.dustPoint;
		this._labelCurrentCrystalNum.text = this._totalDustPoint.ToString();
		// Repositions the crystal table after the label text changes.
		this._tableCurrentCrystalUI.repositionNow = true;
		this.updateButtonDelegate();
		AppDebug.Log("setUpSpoilList()_");
	}

	/// <summary>
	/// The opening page passes the sale list through this sender, and UIInit copies it into
	/// _saleInfo.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public API_chara_getSaleList.result saleInfo;
	}

	public enum DISPLAY_INFO_TYPE
	{
		COST,
		SPEED,
		NONE
	}
}
