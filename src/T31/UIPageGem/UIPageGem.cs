/*
 * Shop page that shows purchasable items under three tabs and runs the purchase flows for them.
 * UIInit starts a load sequence that fetches the shop list. Its callback stores the items, builds
 * the shared _sender, updates gem counts, may open the age check page, and draws the current tab.
 * A tapped cell leads to a premium dialog, a package dialog or a confirmation dialog. Cash items
 * then pass age limits, a purchase-count API check and the StoreManager buy, while other items go
 * to the server execute API. On completion the same load sequence is restarted, which refetches
 * the list and redraws the current tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

public class UIPageGem : UIAnimatorPageAppBase {
    // リソース関係
    private const string RES_ID_GEM_CELL        = "RES_ID_UIOBJECTGEMCELL";
    private const string RES_ID_PAGE_AGE_CHECK  = "RES_ID_UIPAGEGEM_CHECKAGE";

    // 年齢制限定数
    private const int BUY_MAX_16 = 5000;
    private const int BUY_MAX_16_19 = 20000;

    // UIコンポーネント関係
    [SerializeField]
    private UITemplate_ScrollViewGenerator _textEnableScrollRoot;
    [SerializeField]
    private UITemplate_ScrollViewGenerator _textDisableScrollRoot;
    [SerializeField]
    private UICommonObject_TabList4 _tabListObject;
    [SerializeField]
    private UILabel                 _labelGemSum;
	[SerializeField]
	private UILabel                 _labelGemFree;
    [SerializeField]
    private UILabel                 _labelInfo;
    [SerializeField]
    private UIButton                _btItemList;
    [SerializeField]
    private UILabel                 _labelItemList;
	[SerializeField]
	private GameObject              _labelGemPeriodInfo;

    public enum LOAD_DATA_DIV {
		START,
		SHOP_GET_LIST,				// ショップリスト取得
		BUY,
		NOTHING
	}
	private LOAD_DATA_DIV _nawLoadDataDiv;
	/// <summary>
	/// Built once in UIInit and started again by PurchaseCompleteClose, so every restart repeats
	/// the same list request and callback.
	/// </summary>
	private LoadSequenceHandler _loadSequenceHandler;

	public enum TAB_LIST {
		CASH_ITEM,
		GOLD,
		OTHER_ITEM,
	}
	/// <summary>
	/// Full list from the last list response; changeTabDiv filters it per tab and does nothing
	/// while it is still null.
	/// </summary>
	private List<API_shop_getList.shopItemInfo> _itemList;
	/// <summary>
	/// Starts as CASH_ITEM, the first enum value, unless the caller's Sender names another tab.
	/// </summary>
	private TAB_LIST _currentTabDiv;
    private UIPageCommon_ItemList.FilterDiv _linkFilterDiv;		// ボタンからリンクするフィルター

	/// <summary>
	/// Recreated on each list response; carries the age list to the age check page and is read by
	/// ItemPurchase, so it is null until the first response arrives.
	/// </summary>
	private Sender _sender;

	/// <summary>
	/// Only tabs listed here show the item-list button and can navigate from it; CASH_ITEM has no
	/// entry, so the button is hidden on that tab.
	/// </summary>
	public Dictionary<TAB_LIST, TabLinkInfo> TAB_LINK = new Dictionary<TAB_LIST, TabLinkInfo>()
    {
		{ TAB_LIST.GOLD       , new TabLinkInfo(UIPageCommon_ItemList.TAB_DIV.TICKET, "所持\nアイテム") },
		{ TAB_LIST.OTHER_ITEM , new TabLinkInfo(UIPageCommon_ItemList.TAB_DIV.MEDAL, "所持\nアイテム") },
	};

	public class TabLinkInfo
    {
		public UIPageCommon_ItemList.TAB_DIV TargetTabDiv;
		public string ButtonLabel;

		public TabLinkInfo(UIPageCommon_ItemList.TAB_DIV targetTabDiv, string buttonLabel)
        {
			this.TargetTabDiv = targetTabDiv;
			this.ButtonLabel = buttonLabel;
		}
	}

	/// <summary>
	/// The enum value of each key serves as both the tab slot passed to GetTab and the TabNumber
	/// later matched in changeTabDiv.
	/// </summary>
	private Dictionary<TAB_LIST, string> _tabLabelList = new Dictionary<TAB_LIST, string>()
    {
		{ TAB_LIST.CASH_ITEM, "ジェム購入" },
		{ TAB_LIST.GOLD     , "アイテム交換"               },
		{ TAB_LIST.OTHER_ITEM, "メダル交換"               },
	};
	List<UICommonObject_TabList4.TabObject> _tabList = new List<UICommonObject_TabList4.TabObject>();

	/// <summary>
	/// Set by OnClickButton; buyConfirmation, openBuyConfirmationDialog and the tracking call in
	/// shopExecute all read it, so they act on the last tapped item.
	/// </summary>
	API_shop_getList.shopItemInfo _selectShopItemInfo = new API_shop_getList.shopItemInfo();

    /// <summary>
    /// Filled by a caller to choose the opening tab and filter, and built by this page to hand the
    /// age list to the age check page.
    /// </summary>
    public class Sender : SenderBase {
		public TAB_LIST                     CurrentTabDiv;                       // 選択タブ
        public UIPageCommon_ItemList.FilterDiv LinkFilterDiv;  // ボタンからリンクするフィルター
		public List<API_shop_getList.shopItemInfo> ShopItemInfo     = new List<API_shop_getList.shopItemInfo>();
        public API_shop_execute.result executeResult                = new API_shop_execute.result();
        public List<API_shop_getList.AgeInfo> AgeInfoList           = new List<API_shop_getList.AgeInfo>();
	}

	// 決済系API 利用時に指定
	private string _paymentDiv = "1";

	/// <summary>
	/// 購入上限金額
	/// </summary>
	private int _purchaseLimit = -1;

	private Dictionary<AppDefine.SPECIAL_ITEM_CODE, int> _ownerInfo = null;

	// ダイアログ表示用
	private UIPageMypage_Main _main  = null;

    /// <summary>
    /// UTC time of the last list response, handed to the package dialog.
    /// </summary>
    private DateTime callAPITime;

	// --------------------------------------------------------------
	// 初期化
	// --------------------------------------------------------------
	protected override IEnumerator UIInit() {
		//ボードまとめのため常に非表示に
		_labelGemPeriodInfo.SetActive(false);

        // StoreManagerのイベント設定
        StoreManager.Instance._onSuccessEvent        += OnPurchaseSuccess;
        // Handlers are added before any purchase can start and removed in UIOnDelete, so the
        // singleton's events don't keep calling a deleted page.
        StoreManager.Instance._onFailedEvent         += OnPurchaseFailed;
        StoreManager.Instance._onCompletePaymentLog  += CompletePurchase;

        // Apple証明書のためにStoreManagerを初期化しておく
        StoreManager.Instance.getShopItemInfo();

        // リソースを読み込んでおく
        ContentRoot.LoadRequest(RES_ID_GEM_CELL);
        // These resources are requested here because setShopItem reads them through GetResource;
        // the wait loop below holds the coroutine until loading ends.
        ContentRoot.LoadRequest<WeldaNex.SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");

        // 呼び出しもとからタブの指定がある場合該当場所を開く
        Sender sender = this.GetSenderObject<Sender>();
        // With no sender the defaults stay: CASH_ITEM tab and the default filter.
        if (sender != null) {
			this._currentTabDiv    = sender.CurrentTabDiv;
			this._linkFilterDiv    = sender.LinkFilterDiv;
		}

		_main = ContentRoot.Stack.get<UIPageMypage_Main>();

        while (ContentRoot.IsLoadEnd == false) yield return 0;

		foreach (KeyValuePair<TAB_LIST, string> tab in _tabLabelList) {
			// Only the CASH_ITEM tab starts enabled; changeTabDiv later resets IsEnable to match
			// the current tab.
			_tabList.Add(new UICommonObject_TabList4.TabObject(_tabListObject.GetTab((int)tab.Key), tab.Value, (int)tab.Key, (tab.Key == TAB_LIST.CASH_ITEM)));
		}

		// タブリストを初期化
		_tabListObject.InitTabList(_tabList);

        // 決済系API 利用時に指定
        _paymentDiv = "2";

        // The list request uses platform_div "2", set just above; the field's initial "1" is never
        // sent from here.
        _loadSequenceHandler = new LoadSequenceHandler(ContentRoot, new List<ILoadSequenceHandler>{
            new WebAPICallHandler <API_shop_getList.result>(
				new Dictionary<string, string>{ {"platform_div", _paymentDiv} }, (result) => {
				callAPITime = DateTime.UtcNow;
				_itemList = result.shopItem;
                _labelInfo.text = result.PREMIUM_CATCH_COPY;

				_sender = new Sender();
				_sender.ShopItemInfo = result.shopItem;
				_sender.AgeInfoList = result.CheckAgeList;
				UpdateGemCount(result.VM, result.GEM, result.CompensationGem);

				if(result.PREMIUM_DATE != null)
				{
					// The label text must be final before changeTabDiv runs, because setShopItem
					// picks the scroll template by whether this label is empty.
					_labelInfo.text += "\n期間：" + result.PREMIUM_DATE + "まで";
				}

				//年齢確認
				if(SAManagerBase<AppGNaviStaticParam>.Instance.EnablePurchase && (result.CheckAgeFlg == 0 || AccountManager.UserAgeDiv == 0))
				{
					AppDebug.Log("年齢確認ダイアログを表示");
					WeldaNex.SAUtility.waitConditionsComplete(
						() => { return ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle; },
						() => { ContentRoot.PageOpen(RES_ID_PAGE_AGE_CHECK, _sender, true); }
					);
				}
				else
				{
					SAManagerBase<AppGNaviStaticParam>.Instance.PurchaseLimit = result.PurchaseLimit;
				}

				this._ownerInfo = new Dictionary<AppDefine.SPECIAL_ITEM_CODE, int>(){
					{ AppDefine.SPECIAL_ITEM_CODE.VM,                   result.VM },
					{ AppDefine.SPECIAL_ITEM_CODE.FREE_GEM,             result.GEM },
                    { AppDefine.SPECIAL_ITEM_CODE.COMPENSATION_GEM,     result.CompensationGem },
				};

				// Draws the remembered tab from the fresh list, both on first load and on every
				// reload after a purchase.
				changeTabDiv(this._currentTabDiv);
			}, ContentRoot)
		});

        _loadSequenceHandler.StartSequence();
	
		yield return 0;
	}

    protected override void UIOnDelete() {
        base.UIOnDelete();

        StoreManager.Instance._onSuccessEvent -= OnPurchaseSuccess;
        StoreManager.Instance._onFailedEvent -= OnPurchaseFailed;
        StoreManager.Instance._onCompletePaymentLog -= CompletePurchase;
    }

	// --------------------------------------------------------------
	// ボタンが押されたとき
	// --------------------------------------------------------------
	protected override void UIButtonClicked(UIButton btn) {
		switch(btn.name) {

		// 閉じる
		case "btnClose":
			ContentRoot.BackPage();
			break;

		// 決算
		case "btnSettlement":
			UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.SETTLEMENT_ACT), null);
			break;

		// 交換所
		case "btnExchangeAct":
			UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.EXCHANGE_ACT), null);
			break;

		case "btItemList":
            // Swaps to the item list on the tab mapped for the current tab, passing the filter
            // received from the caller.
            if (this.TAB_LINK.ContainsKey(this._currentTabDiv)) {
				ContentRoot.SwapPage("RES_ID_UIPAGECOMMON_ITEMLIST", new UIPageCommon_ItemList.Sender(this.TAB_LINK[this._currentTabDiv].TargetTabDiv, this._linkFilterDiv));
			}
			break;

        default:
            // タブ
            foreach (UICommonObject_TabList4.TabObject item in this._tabList) {
				if (item.TabObjectName == btn.name) {
					TAB_LIST tabNumber = (TAB_LIST)item.TabNumber;
					if (this._currentTabDiv == tabNumber) {
						continue;
					}

					changeTabDiv(tabNumber);
				}
			}
            break;

		}
	}

    protected override void PlaySE_ButtonPressed(UIButton btn) {
        switch (btn.name) {
            case "Tab1":
            case "Tab2":
                AppSound.PlaySE(AppSound.SEID.SELECT);
                break;

            case "btnSettlement":
            case "btnExchangeAct":
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;

            default: base.PlaySE_ButtonPressed(btn); break;
        }
    }

    /// <summary>
	/// スクロールの時ボタンを押したとき
	/// </summary>
	public void OnClickButton(API_shop_getList.shopItemInfo shopItemInfo)
    {
        // Stored before branching so that later callbacks reading _selectShopItemInfo see this
        // item.
        _selectShopItemInfo = shopItemInfo;
		//プレミアムコンテンツ加入
		if (shopItemInfo.IS_PREMIUM_CONTRACT == 1)
        {
            UIPageGem_Premium.OpenDialog(ContentRoot, _selectShopItemInfo.SHOP_ITEM_CODE, true);
		}
		//パッケージの時は購入可能リストを表示し、パッケージ未指定の時はそのまま購入
		else
		{
			// An item with no set list goes straight to the confirmation dialog; a package shows
			// its contents first.
			if(shopItemInfo.SET_ITEM_LIST == null || shopItemInfo.SET_ITEM_LIST.Count == 0)
			{
				openBuyConfirmationDialog(_selectShopItemInfo);
			}
			else
			{
				UIPageGem_PackageDialog.openDialog(ContentRoot, shopItemInfo, () =>
				{
					SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, 	() => {
						// After the package dialog, cash items skip the confirmation dialog and go
						// directly to ItemPurchase.
						if(shopItemInfo.SHOP_DIV_CODE == (int)AppDefine.SHOP_DIV_CODE.CASH)
						{
							ItemPurchase(shopItemInfo);
						}
						else
						{
							openBuyConfirmationDialog(shopItemInfo);
						}
					});
				}, callAPITime);
			}
		}
    }

	/// <summary>
	/// 商品購入の選択
	/// </summary>
	/// <param name="shopItemInfo">購入する商品</param>
	public void ItemPurchase(API_shop_getList.shopItemInfo shopItemInfo)
    {
        // 通信中だったらダイアログを表示し、reutrn
        if (!StoreManager.Instance.canPurchase()) {
            // While StoreManager reports that it cannot purchase, the buy stops here with a
            // notice.
            UIPageCommon_OkDialog.openDialog(ContentRoot, "注意", "通信処理を行っている為、購入できません。\n時間をおいて再度お試しください。", false, null);
            return;
        }

        // Age division 3 bypasses all limits. For others, the first AgeInfo with a matching
        // AGE_DIV decides: a price above its PurchaseMaxAmount, or above a non-negative global
        // PurchaseLimit, blocks the buy. Example: max 5000, limit -1, price 6000 is blocked, price
        // 3000 passes. With no matching entry no limit applies.
        if(AccountManager.UserAgeDiv != 3)
        {
			foreach (API_shop_getList.AgeInfo ageInfo in _sender.AgeInfoList)
			{
				if(ageInfo.AGE_DIV == AccountManager.UserAgeDiv)
				{
					if(shopItemInfo.PRICE > ageInfo.PurchaseMaxAmount ||
                       (SAManagerBase<AppGNaviStaticParam>.Instance.PurchaseLimit >= 0 && shopItemInfo.PRICE > SAManagerBase<AppGNaviStaticParam>.Instance.PurchaseLimit))
					{
						UIPageCommon_OkDialog.openDialog(ContentRoot, "注意", "今月の購入金額が" + ageInfo.PurchaseMaxAmount + "円を超えているため\n購入できません");
						return;
					}
					break;
				}
			}
		}

        // 実際に購入
		BuyExecute(shopItemInfo);
	}

    public void PurchaseCheck(API_shop_getList.shopItemInfo shopItemInfo, Action onComplete)
    {
        // A MAX_TOTAL_BUY_COUNT of 0 or less means no count limit, so onComplete runs at once.
        if(shopItemInfo.MAX_TOTAL_BUY_COUNT > 0)
        {
            // 購入回数が上限以上の場合は購入を行わない
            if(shopItemInfo.TOTAL_BUY_COUNT >= shopItemInfo.MAX_TOTAL_BUY_COUNT)
            {
                // Example: max 3 with 3 bought is refused here without any API call; with 2 bought
                // the server check below runs.
                Action onOkDialogClicked = () =>
                {
                    SAUtility.waitConditionsComplete(
                        () => ContentRoot.IsStateIdle ,
                        () => ContentRoot.BackPage()
                        );
                };
                // onComplete is not called on this path, so the store buy never starts; pressing
                // OK goes back a page once idle.
                UIPageCommon_OkDialog.openDialog(ContentRoot, "購入失敗", "購入可能上限を超えています", false, onOkDialogClicked);
            }
            else
            {
                // 購入可能数チェックAPI
                SAManagerBase<AppWWWManager>.
                    Instance.
                    callWebAPIAsObservable<API_shop_checkPurchase.result>(
                        new Dictionary<string, string>{
                            {"shop_item_code", shopItemInfo.SHOP_ITEM_CODE.ToString()},
                        }).
                    DoOnErrorRetryDialog(ContentRoot, "通信エラーが発生しました。リトライしますか？").
                    Subscribe((result) => {
                        // 別の決済を行っている場合は処理を行わない
                        if(result.errorCode == 3012)
                        {
                            // Error code 3012 means another payment is in progress; any other code
                            // lets the buy proceed, and network errors offer a retry dialog.
                            Action onOkDialogClicked = () =>
                            {
                                SAUtility.waitConditionsComplete(
                                    () => ContentRoot.IsStateIdle,
                                    () => ContentRoot.BackPage());
                            };
                            UIPageCommon_OkDialog.openDialog(ContentRoot, "購入失敗", "現在別の決済中です", false, onOkDialogClicked);
                        }
                        else
                        {
                            onComplete();
                        }
                    });
            }
        }
        else
        {
            onComplete();
        }
    }

	/// <summary>
	/// Waits for idle, opens the loading page (as an over-frame page when ContentRoot is an
	/// SAUIOverFrameManager), waits for idle again, then runs PurchaseCheck before
	/// StoreManager.buy. The outcome arrives through the StoreManager event handlers.
	/// </summary>
	private void BuyExecute(API_shop_getList.shopItemInfo shopItemInfo) {
        string buyPuroduct = shopItemInfo.PLATFORM_ITEM_CODE.ToString();
        AppDebug.LogWarning(shopItemInfo.PLATFORM_ITEM_CODE);
        AppDebug.Log(buyPuroduct);

        SAUtility.waitConditionsComplete(
            () => ContentRoot.IsStateIdle,
            () => {
                if (ContentRoot as SAUIOverFrameManager == null) {
                    ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_LOADSEQUENCE", true);
                }
                else {
                    (ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGECOMMON_LOADSEQUENCE");
                }

                SAUtility.waitConditionsComplete(
                    () => ContentRoot.IsStateIdle,
                    () => {
                        PurchaseCheck(shopItemInfo, () => {
                            StoreManager.Instance.buy(buyPuroduct, shopItemInfo.PRICE, shopItemInfo);
                        });
                });
            }
        );
    }


	/// <summary>
	/// ①、課金前に、APIを実行して、購入しようとしている商品をサーバー側に登録する。
	/// ②、サーバ側に登録されに購入商品のユーザ情報を送信する
	/// </summary>
	/// <param name="shopItemCode">購入する商品のコード</param>
	private void shopExecute(int shopItemCode) {

        // Sends the item with a buy count of 1; the callback waits until this page is current and
        // idle before showing a result.
        var loadsequence = new LoadSequenceHandler(ContentRoot, new List<ILoadSequenceHandler>{
            new WebAPICallHandler <API_shop_execute.result>(
				new Dictionary<string, string>{ {"shop_item_id", shopItemCode.ToString()},{ "shop_item_buy_count", "1"}}, (result) => {
                SAUtility.waitConditionsComplete(
                    () => ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle,
                    () => { // APIを叩いて、返事が返ってこないと、以降の処理に進まない

                    // A resultCode of 0 is success; any other value shows the server's message as
                    // a failure.
                    if (result.resultCode == 0) {
                        AppDebug.Log("shopExecute(" + shopItemCode + ")");
                        // adjustイベント送信
                        try {
                            // The tracking event is wrapped in try/catch so an exception there is
                            // only logged and the completion dialog still opens.
                            API_shop_getList.shopItemInfo itemInfo = this._selectShopItemInfo;
                            AppDebug.Log("itemInfo = " + itemInfo);
                            AppDebug.Log("itemInfo.ITEM_NAME = " + itemInfo.ITEM_NAME + " : " + itemInfo.ITEM_CODE);

                            com.adjust.sdk.Adjust.saTrackEventWithItemCode(itemInfo.ITEM_CODE);
                        }
                        catch (Exception e) {
                            AppDebug.LogError("shopExecute(" + shopItemCode + ") : " + e);
                        }

                        // メッセージダイアログで購入完了メッセージとメインのゴールド数の表示
                        UIPageCommon_OkDialog.openDialog(ContentRoot, "購入完了", result.resultMessage, false, this.PurchaseCompleteClose);
                        UpdateGemCount(result.CurrentVm, result.CurrentGem, result.CompensationGem);

                        // メインのアイテム一覧を更新する
                        if (this._main != null) {
                            if (result.deliveryInfo != null) this._main.updateGladeView(result.deliveryInfo);
                        }
                    }
                    else {
                        UIPageCommon_OkDialog.openDialog(ContentRoot, "購入失敗", result.resultMessage);
                    }
                    // Global counts are taken from the result on both success and failure.
                    SAManagerBase<AppGNaviStaticParam>.Instance.GemCount = result.CurrentGem;
                    SAManagerBase<AppGNaviStaticParam>.Instance.VimCount = result.CurrentVm;
                });
			}, ContentRoot)
		});

        loadsequence.StartSequence();
	}

	/// <summary>
	/// 購入完了時に画面を閉じる
	/// </summary>
	public void PurchaseCompleteClose() {
        // Clears the scroll view with an empty list, then restarts the list load, whose callback
        // redraws the remembered tab.
        SAUtility.waitConditionsComplete(
            () => ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle,
            () => {
                this.setShopItem(null);
                _loadSequenceHandler.StartSequence();
            }
        );
	}
	
	/// <summary>
	/// ダイアログで ゴールド/ジェム
	/// </summary>
	/// <param name="shopItemInfo">本数・料金などが含まれた情報</param>
	public void openBuyConfirmationDialog(API_shop_getList.shopItemInfo shopItemInfo)
    {
        // When CheckShopItem returns true nothing is shown; otherwise a Yes/No dialog calls
        // buyConfirmation, passing whether IS_ENABLE is 1.
        if (UIPageGem_CheckData.CheckShopItem(this._selectShopItemInfo) == true)
        {
            // 現時点で購入可能なアイテムではない
        }
        else {
            UIPageGem_PurchaseYesNoDialog.openDialog(ContentRoot, shopItemInfo, this.buyConfirmation, shopItemInfo.IS_ENABLE == 1);
        }
	}

	/// <summary>
	/// Tabの切り替え/探し出し
	/// </summary>
	/// <param name="tabDiv">Tab,Div</param>
	private void changeTabDiv(TAB_LIST tabDiv) {

		// Maps the tab to a SHOP_DIV_CODE and keeps the items with that code; example: GOLD keeps
		// items whose code is ITEM. Before the list loads nothing changes, not even the stored
		// tab.
		List<API_shop_getList.shopItemInfo> resultList = new List<API_shop_getList.shopItemInfo>();
		var tabDivBefore = 0;

		if(_itemList != null) {

			// SHOP_DIV_CODE に一致する データを集めます
			switch(tabDiv)	{

                // ジェム
                case TAB_LIST.CASH_ITEM:
					tabDivBefore = (int)AppDefine.SHOP_DIV_CODE.CASH;				// 1;
					break;

				// アイテム
				case TAB_LIST.GOLD:
					tabDivBefore = (int)AppDefine.SHOP_DIV_CODE.ITEM;				// 3;
					break;

				// メダル
				case TAB_LIST.OTHER_ITEM:
					tabDivBefore = (int)AppDefine.SHOP_DIV_CODE.MEDAL;				// 4;
					break;
			}

			foreach(API_shop_getList.shopItemInfo item in this._itemList) {
                if (item.SHOP_DIV_CODE == tabDivBefore) {
                    resultList.Add(item);
				}
			}

            // 商品名を表示
            setShopItem(resultList);

            // The item-list button is shown only for tabs in TAB_LINK, with that entry's label.
            var isUseItemListButton = TAB_LINK.ContainsKey(tabDiv);

			_btItemList.gameObject.SetActive(isUseItemListButton);
			if (isUseItemListButton) {
				_labelItemList.text = TAB_LINK[tabDiv].ButtonLabel;
			}

			this._currentTabDiv = tabDiv;
			// Exactly the tab matching _currentTabDiv is enabled, and InitTabList redraws all tabs
			// with that state.
			foreach (UICommonObject_TabList4.TabObject item in this._tabList) {
				if (item.TabNumber != (int)_currentTabDiv) {
					item.IsEnable = false;
				}
				else {
					item.IsEnable = true;
				}
			}
			this._tabListObject.InitTabList(this._tabList);
		}
	}
	
	/// <summary>
	/// 購入の確認
	/// </summary>
	/// <param name="callback">Yes/No</param>
	private void buyConfirmation(bool callback) {
		// A No answer does nothing; Yes waits until this page is current and idle, then sends cash
		// items through the store flow and every other item through shopExecute.
		if (callback) {
            SAUtility.waitConditionsComplete(
                () => ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle,
                () => {
                    // 購入する。(ゴールド、ジェムなし)
                    if (_selectShopItemInfo.SHOP_DIV_CODE == (int)AppDefine.SHOP_DIV_CODE.CASH) {
                        ItemPurchase(_selectShopItemInfo);
                    }
                    else {
                        shopExecute(_selectShopItemInfo.SHOP_ITEM_CODE);
                    }
                }
            );
		}
	}

	/// <summary>
	/// Dataから Cell を作ります
	/// </summary>
	private void setShopItem(List<API_shop_getList.shopItemInfo> list)
    {
        // デフォルトの文字列の場合はテンプレートを切り替えて使用する
        UITemplate_ScrollViewGenerator scrollRoot = SAUtility.IsNullOrEmpty(_labelInfo.text) ?
            _textDisableScrollRoot : _textEnableScrollRoot;

        // 文字表示部分の切り替え
        _textDisableScrollRoot.CacheGameObject.SetActive(SAUtility.IsNullOrEmpty(_labelInfo.text));
        // Both templates are toggled so only the one chosen above is visible.
        _textEnableScrollRoot.CacheGameObject.SetActive(!SAUtility.IsNullOrEmpty(_labelInfo.text));

        // Each generated cell gets the page loader and OnClickButton as its click handler; a null
        // or empty list sets up an empty view, clearing old cells.
        if (list != null && 0 < list.Count)
        {
            scrollRoot.SetUp (
                ContentRoot.GetResource<GameObject>(RES_ID_GEM_CELL),
                list.Cast<object>().ToList(),
                ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"),
                ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01")
            );

            scrollRoot.ScrollCellGenerator.CellList
                .Select(cell => cell as UIObjectGemCell)
                .ForEach(cell => {
                    cell._loader = Loader;
                    cell.OnClick = this.OnClickButton;
                });
        }
        else
        {
            scrollRoot.SetUp(
                ContentRoot.GetResource<GameObject>(RES_ID_GEM_CELL),
                new List<object>(),
                ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"),
                ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01")
            );
        }

        // Runs after the cells have been built.
        updateButtonDelegate ();
	}
	
	// --------------------------------------------
	// エラー
	// --------------------------------------------
	protected void Error() {
		// Start and list errors log and switch to the my-page screen; a buy error only logs the
		// item code.
		switch(_nawLoadDataDiv) {
			case LOAD_DATA_DIV.START :
			case LOAD_DATA_DIV.SHOP_GET_LIST:
				AppDebug.LogError("エラー : " + _nawLoadDataDiv);
				SAUISystemManager.setScreenChange(AppUIScreenManager.RES_ID_UIScreenMypage);
				break;

			case LOAD_DATA_DIV.BUY:
				AppDebug.LogError("エラー (" + _nawLoadDataDiv + ") : SHOP_ITEM_CODE=" + _selectShopItemInfo.SHOP_ITEM_CODE);
				break;
		}
	}

  public void UpdateGemCount(int vm, int gem, int compensationGem) {
        // The second label shows the compensation gems; the vm value is not displayed, only stored
        // globally.
        _labelGemSum.text = gem + "個";
        _labelGemFree.text = compensationGem + "個";

        SAManagerBase<AppGNaviStaticParam>.Instance.VimCount = vm;
        SAManagerBase<AppGNaviStaticParam>.Instance.GemCount = gem;
    }

	protected override void GNaviSetting() { }

    void OnPurchaseSuccess() {
        SAUtility.waitConditionsComplete(
            ()=>ContentRoot.IsStateIdle,
            () =>
            {
                // After a successful store buy, once idle, goes back one page if another page is
                // on top of this one.
                if (!ContentRoot.IsCurrent(this))
                {
                    ContentRoot.BackPage();
                }
            });
    }

    void OnPurchaseFailed()
    {
        // 本来はサーバからのコールバックで行いたいが、Apple側が
        // どんな理由で失敗しても購入キャンセルが帰ってくるので
        // やむなくクライアントからの通信にしている
        SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_shop_cancelPurchase.result>(new Dictionary<string, string>())
            .DoOnErrorRetryDialog(ContentRoot, "通信エラーが発生しました。リトライしますか？")
            .Subscribe(result => {
                SAUtility.waitConditionsComplete(
                    () => ContentRoot.IsStateIdle,
                    () => {
                        if (!ContentRoot.IsCurrent(this))
                        {
                            ContentRoot.BackPage();
                        }
                    });
            });
    }

    public void CompletePurchase() {
        // Takes the counts that StoreManager holds after payment, then reloads the list through
        // PurchaseCompleteClose.
        UpdateGemCount(StoreManager.Instance.ResultVm, StoreManager.Instance.ResultGem, StoreManager.Instance.ResultCompensationGem);

        PurchaseCompleteClose();
    }
}
