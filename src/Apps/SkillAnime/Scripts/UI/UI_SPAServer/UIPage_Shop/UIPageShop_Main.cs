/*
 * Runs the shop screen, where gacha pages are browsed and drawn and creatures can be sold. UIInit
 * fills the gacha menu from the tutorial manager's cached list, or outside tutorial from
 * preloaded-or-fetched sale and gacha lists. When returning, it restores the previously selected
 * cell and page. It also resubmits any pending store payment, queues box images for each distinct
 * page file path, and waits for both loaders before calling the menu's Entry. A draw button checks
 * ticket amounts and asks for confirmation. PlayGacha then calls the execute API, stores the
 * results on the content stack, and opens the gacha box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using WeldaNex;
using UniRx;
using com.adjust.sdk;

/// <summary>
/// ショップ画面.
/// </summary>
public class UIPageShop_Main : UIAnimatorPageAppBase {
    #region members
	private const string ITEM_BASE = "RES_ID_SHOP_ITEM_BASE";

	private const string RES_ID_UIOBJECT_GACHA_GACHA_INFO		= "RES_ID_UIOBJECTGACHA_GACHAINFO";
	private const string RES_ID_UIOBJECT_GACHA_PICKUP_SERVANT	= "RES_ID_UIOBJECTGACHA_PICKUPSERVANT";

	[SerializeField]
	private UIObjectGacha_GachaMenu _gachaMenu;

	[SerializeField]
	private UIButton _btBuy;

    [SerializeField]
    private UIButton _btSellCreature;

    /// <summary>
    /// Box image ID put on the stack for the tutorial draw, which has no gacha page to take a file
    /// path from.
    /// </summary>
    private string IMG_ID_DEFAULT_BOX = "90300002";
	/// <summary>
	/// Ticket item code whose AMOUNT is overwritten with the navigation gem count in the idle
	/// check, so ticket checks use the current gem balance.
	/// </summary>
	private int GEM_ITEM_CODE = 40500001;


	private API_gacha_getList.result _gachaListResult;
    private API_chara_getSaleList.result _saleListResult;
	/// <summary>
	/// Holds the centered gacha cell index; after a successful draw it is stored on the content
	/// stack by type so a later UIInit can recenter the menu.
	/// </summary>
	private SelectGachaInfo _selectInfo = new SelectGachaInfo ();
	private class SelectGachaInfo{
		public int _gachaInfoIndex;
	}

    #endregion

    /// <summary>
    /// Starts preloads of both lists so UIInit may find them in the preload cache; skipped in
    /// tutorial mode, where UIInit uses the tutorial manager's cached result instead.
    /// </summary>
    public  static void CallPreAPI() {
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode) {
			return;
		}
        SAManagerBase<AppWWWManager>.Instance.CallPreloadAPI<API_gacha_getList.result>();
        SAManagerBase<AppWWWManager>.Instance.CallPreloadAPI<API_chara_getSaleList.result>();
	}
    #region Base class override
    protected override IEnumerator UIInit() {
		ContentRoot.LoadRequest (RES_ID_UIOBJECT_GACHA_GACHA_INFO);
		ContentRoot.LoadRequest (RES_ID_UIOBJECT_GACHA_PICKUP_SERVANT);


		List<string> boxImageList = new List<string> ();



		// STACK_LAST_PAGE_DIV is set to the drawn page's div after a successful draw; null or a
		// negative value is treated as a fresh entry and plays the enter sound.
		object lastGachaPageDiv = ContentRoot.Stack.get ("STACK_LAST_PAGE_DIV");
		if (lastGachaPageDiv == null || (int)lastGachaPageDiv < 0) {
			// ガチャボックスを戻ってきた場合はチェストの開閉音を鳴らさない
			SAAudioManager.Play("RES_ID_SE_LWF_GACHABOX_ENTER", false, 2f);

		}
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode) {
			// At tutorial step S0210_GACHA nothing is set up here, so _gachaListResult stays null
			// and boxImageList stays empty; the idle check opens the gacha box directly for that
			// step.
			if (SAManagerBase<AppTutorialManager>.Instance.NowStep == AppTutorialManager.STEP.S0210_GACHA) {
			} else {
				API_gacha_getList.result result = SAManagerBase<AppTutorialManager>.Instance.getAPIShopResult;
				ContentRoot.Stack.set<API_gacha_getList.result> (result);
				_gachaListResult = result;
				_gachaMenu.SetUp (ContentRoot, result);
				boxImageList = getBoxImageList (result.gachaPageList);

				// ガチャボックス登場SE
				SAAudioManager.Play ("RES_ID_SE_LWF_GACHABOX_BOARD_DOWN", false, 2f);
			}

		} else {
			//API読み込み
			yield return StartCoroutine(SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCallEnumrator<API_chara_getSaleList.result>(null,(API_chara_getSaleList.result result)=>{
				_saleListResult = result;
			}));

			yield return StartCoroutine (SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCallEnumrator<API_gacha_getList.result> (null, (API_gacha_getList.result result) => {
				ContentRoot.Stack.set<API_gacha_getList.result> (result);
				_gachaListResult = result;
				_gachaMenu.SetUp (ContentRoot, result);
				// A SelectGachaInfo on the stack means a draw happened earlier, so the menu
				// recenters on its cell; otherwise a new one starts at index 0.
				_selectInfo = ContentRoot.Stack.get<SelectGachaInfo>();
				if (_selectInfo == null) {
					_selectInfo = new SelectGachaInfo ();
				} else {
					_gachaMenu.changeCenterInfo (_selectInfo._gachaInfoIndex);
				}

				// Runs after the center restore, so a non-negative last page div is applied last.
				if (lastGachaPageDiv != null && (int)lastGachaPageDiv >= 0) {
					_gachaMenu.selectWithPageDiv ((int)lastGachaPageDiv);
				}

				boxImageList = getBoxImageList (result.gachaPageList);

				// ガチャボックス登場SE
				SAAudioManager.Play ("RES_ID_SE_LWF_GACHABOX_BOARD_DOWN", false, 2f);
			}));
			//購入処理中のものがあったら処理を叩く
			var extractInfo = StoreManager.Instance.getPaymentParam (false);
			// A pending purchase found by the store is sent to the shop execute API; UIInit does
			// not wait for the reply, and on resultCode 0 a positive paymentId is finished with
			// the store and the navigation VM and gem counts are taken from the response.
			if (extractInfo != null) {
				SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_shop_execute.result> (AppWWWManager.API.SHOP_EXECUTE, extractInfo)
					.Subscribe ((API_shop_execute.result result) => {
					if (result.resultCode == 0) {
						AppDebug.Log ("[payment increment]success increment Item!");
						if (result.paymentId > 0) {
							StoreManager.Instance.finishIncrementItem (result.paymentId.ToString (), result.resultCode);
						}
						//ジェム系の設定
						AppGNaviStaticParam.Instance.VimCount = result.CurrentVm;
						AppGNaviStaticParam.Instance.GemCount = result.CurrentGem;
					} else {
						string msg = "[payment increment]failed increment Item!";
						if (result.resultMessage != null) {
							msg += result.resultMessage;
						}
						AppDebug.Log (msg);
					}

				});
				AppDebug.Log ("[payment increment]check do.");

			}

		}


		// boxImageList holds no duplicates, so each distinct file path requests its four box
		// resources once.
		boxImageList.ForEach ((string filePath) => {
			requestLoadBoxImage (filePath);
		});
        //販売クリーチャー数に依存して、販売ボタンを表示するか決める。
        bool isSaleModeEnable = _saleListResult != null && _saleListResult.saleCharaList != null && _saleListResult.saleCharaList.Count > 0;
        // The sell button shows only when the sale list has at least one creature; in tutorial
        // mode _saleListResult stays null, so the button is hidden.
        _btSellCreature.gameObject.SetActive(isSaleModeEnable);

		if(AppGNaviStaticParam.Instance.EnablePurchase){
			_btBuy.isEnabled = true;
		}else{
			_btBuy.isEnabled = false;
		}



		// Both the page loader and the content root loader must finish, the latter holding the
		// gacha UI objects and box images queued above, before the menu's Entry is called.
		while (!Loader.IsLoadEnd) {
			yield return 0;
		}
		while (!ContentRoot.IsLoadEnd) {
			yield return 0;
		}

		_gachaMenu.Entry ();

		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode) {
			// メニューボタン非表示
			setButtonActive (false, null);
		}
	}

    protected override void GNaviSetting() {
		AppGNaviStaticParam.Instance.SetDrawMode (AppGNaviStaticParam.DRAW_MODE.GENERAL);
		AppGNaviStaticParam.Instance.SetBackButton_ScreenMoveTarget ("RES_ID_UISCREENMYPAGE");

	}

	protected override void UIButtonClicked(UIButton btn) {
		switch (btn.name) {
		case "btInfo":
			// ピックアップリストWebviewを開く
			_gachaMenu.OpenGachaDetailWebView(ContentRoot);
			break;
		case "btTips":
			UIPageCommon_OkDialog.openDialog (
				ContentRoot,
				"闇商人",
				"ジェムを消費して、闇商人が仕入れてきた\n珍しいクリーチャーを獲得できます。",
				false,
				null
			);
			break;
		case "btSlideLeft":
			_gachaMenu.changeLeftInfo ();
			break;
		case "btSlideRight":
			_gachaMenu.changeRightInfo ();
			break;
		case "objThumbnail"://ピックアップ詳細
			UIObjectGacha_PickupServant pickUp = btn.transform.parent.GetComponent<UIObjectGacha_PickupServant> ();
			UIPageCommon_ServantDetail.openServantDetail_charaInfo (ContentRoot, pickUp.CharaInfo, true, false, string.Empty, true);
			break;
		case "btGachaPlay1":
		case "btGachaPlay6":
			// plusPlayCount is the index into the current page's gachaList: btGachaPlay1 uses
			// entry 0 and btGachaPlay6 uses entry 1, so entry 1 must exist for the second button.
			int plusPlayCount = (btn.name.Equals ("btGachaPlay1")) ? 0 : 1;
			UIObjectGacha_GachaInfo playGachaInfoUI = btn.transform.parent.parent.GetComponent<UIObjectGacha_GachaInfo> ();
			API_gacha_getList.gachaPage playGachaPage = _gachaListResult.gachaPageList [_gachaMenu.CurrentCellID];
			API_gacha_getList.gachaInfo currenInfo = playGachaPage.gachaList [plusPlayCount];

			// The tapped button's info object must be the centered cell; when isPlayGacha returns
			// false it has already shown the shortage dialog.
			if(playGachaInfoUI.ID == _gachaMenu.CurrentCellID && isPlayGacha(currenInfo)) {
				// ガチャを引けるならダイアログ開く
				API_gacha_getList.ticketInfo ticket = getGachaTicketInfo (currenInfo, _gachaListResult.ticketItemList);
				// Plain token replacement: the ticket name fills {0}, TICKET_NUM fills {1} (6
				// gives "6") and the ticket's unit name fills {2}.
				string message = "{0}を{1}{2}使用します。"
					.Replace ("{0}", ticket.ITEM_NAME)
					.Replace ("{1}", currenInfo.TICKET_NUM.ToString ())
					.Replace ("{2}", ticket.UNIT_NAME);

                // PlayGacha runs only on a yes answer, using the page div and box file path
                // captured when the button was tapped.
                Action<bool> a = (isYes) => {
					if (isYes == true) {
						PlayGacha (currenInfo, playGachaPage.PAGE_DIV, playGachaPage.OBJECT_FILE_PATH);
					}
				};
				UIPageCommon_YesNoDialog.openDialog (
					ContentRoot,
					"購入確認",
					message,
					string.Empty,
					a
				);
            }
			break;
		//クリーチャー管理画面
		case "btMenuSkin":
			SAUISystemManager.setScreenChange ("RES_ID_UISCREENOTHER", "RES_ID_UIPAGEOTHER_SKINLIST", new UIPageOther_SkinList.Sender () {
				BackPageResId = "RES_ID_UISCREENSHOP",
				TargetTab = UIPageOther_SkinList.TAB_LIST.SHOP_LIST
			});
			break;
		//ジェム購入画面
		case "btGemBuy":
			UIPageGem.Sender gemSender = new UIPageGem.Sender ();
			gemSender.CurrentTabDiv = UIPageGem.TAB_LIST.CASH_ITEM;
			gemSender.LinkFilterDiv = UIPageCommon_ItemList.FilterDiv.All;
			((SAUIOverFrameManager)ContentRoot).PageOpenOverFrame ("RES_ID_UIPAGEGEM", gemSender);
			break;
		//クリーチャー売却ボタン
        case "btSellCreature":
            ContentRoot.PageOpen("RES_ID_UIPAGESHOP_SELLCREATURE", new UIPageShop_SellCreature.Sender() { saleInfo = _saleListResult });//さっき取得していた値を別の画面に投げる。
            break;
        case "btnShare":
            _gachaMenu.SharePickup(ContentRoot);
			break;
		}
	}

	/// <summary>
	/// Main button sound for navigation and draw buttons, cursor sound for slides and the pickup
	/// thumbnail; names not listed, such as btnShare, get no sound from this method.
	/// </summary>
	protected override void PlaySE_ButtonPressed (UIButton btn)
	{
		switch (btn.name) {
		case "btTips":
		case "btInfo":
		case "btMenuSkin":
		case "btGemBuy":
		case "btGachaPlay1":
		case "btGachaPlay6":
        case "btSellCreature":
            SAAudioManager.Play ("RES_ID_SE_UI_Button_Main", false, 2f);
			break;
		case "btSlideLeft":
		case "btSlideRight":
		case "objThumbnail":
			SAAudioManager.Play ("RES_ID_SE_UI_TextCursor", false, 2f);
			break;

		}
	}

	protected override bool OnStateIdle_OtherPageOpenCheck() {

		// ボタン表示チェック
		updateButtonDelegate();
		//チュートリアル差し込みチェック
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode) {
			// During step S0210_GACHA the tutorial's canned draw result is put on the stack as a
			// real draw would be, with the default box image, and the gacha box opens at once;
			// returning true ends this idle check.
			if (SAManagerBase<AppTutorialManager>.Instance.NowStep == AppTutorialManager.STEP.S0210_GACHA) {
				//ガチャボックスイベント
				API_gacha_execute.result result = SAManagerBase<AppTutorialManager>.Instance.getAPIGachaResult;

				GetCreatureInfo tut_gachaInfo = new GetCreatureInfo ();
				tut_gachaInfo.SetUnitData (result.gachaResult);
				ContentRoot.Stack.set<GetCreatureInfo> (tut_gachaInfo);

				ContentRoot.Stack.set<API_gacha_execute.result> (result);

				ContentRoot.Stack.set ("STACK_BOX_IMG_FILEPATH", IMG_ID_DEFAULT_BOX);

				UIPageCommon_GachaBox.OpenLWF(ContentRoot);
				return true;
			}
		}
		// When the tutorial manager takes over the idle check, the gem sync and base handling
		// below are skipped.
		if (SAManagerBase<AppTutorialManager>.Instance.isOnStateIdle_PlayTutorial (ContentRoot)) {
			return true;
		}
		// Copies the navigation gem count into the gem ticket's AMOUNT so isPlayGacha compares
		// against the current balance.
		_gachaListResult.ticketItemList.Where (ticketInfo => ticketInfo.ITEM_CODE == GEM_ITEM_CODE).ForEach (ticketInfo => ticketInfo.AMOUNT = (int)AppGNaviStaticParam.Instance.GemCount);
		return base.OnStateIdle_OtherPageOpenCheck ();

	}
    #endregion
    #region gacha
    /// <summary>
    /// Returns false only when a ticket with the gacha's item code exists and its AMOUNT is below
    /// TICKET_NUM, e.g. AMOUNT 3 against TICKET_NUM 5; a gacha with no matching ticket entry counts
    /// as playable.
    /// </summary>
    private bool isPlayGacha(API_gacha_getList.gachaInfo gachaInfo) {
		foreach (API_gacha_getList.ticketInfo ticketInfo in _gachaListResult.ticketItemList) {
			if (ticketInfo.ITEM_CODE == gachaInfo.TICKET_ITEM_CODE) {
				if (ticketInfo.AMOUNT < gachaInfo.TICKET_NUM) {
					UIPageCommon_OkDialog.openDialog (
						ContentRoot,
						"購入失敗",
						"必要な{0}が不足しています。"
						.Replace ("{0}", ticketInfo.ITEM_NAME),
						false,
						null
					);
                    return false;
				}
				break;
			}
		}
		return true;
	}

	/// <summary>
	/// The box path is stored at once, but the API call waits until this page is current and the
	/// content root is idle.
	/// </summary>
	private void PlayGacha(API_gacha_getList.gachaInfo gachaInfo, int pageDiv, string boxImgFilePath) {
		ContentRoot.Stack.set ("STACK_BOX_IMG_FILEPATH", boxImgFilePath);

		SAUtility.waitConditionsComplete (()=>{
			return ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle;
		}
		,()=>{
			// An empty page list or ticket list ends the draw without a message.
			if(_gachaListResult.gachaPageList.Count == 0 || _gachaListResult.ticketItemList.Count == 0){return;}
			//実行
			LoadSequenceHandler seq = new LoadSequenceHandler (ContentRoot,
				new WebAPICallHandler<API_gacha_execute.result> (new Dictionary<string, string> (){
				{"gacha_code", gachaInfo.GACHA_CODE.ToString()},
				{"use_item_code", gachaInfo.TICKET_ITEM_CODE.ToString()},
				{"use_item_count", gachaInfo.TICKET_NUM.ToString()},
				{"gacha_hash", gachaInfo.GACHA_HASH},
					}, (API_gacha_execute.result result) => {
						// On success the selected cell, creature info and raw result go on the
						// stack before the gacha box opens; the VM and gem counts and
						// STACK_LAST_PAGE_DIV are set in the same callback.
						if (result.errorCode == 0) {

							//チュートリアルが終わっていたらガチャを1回引いた時点でアジャストイベントを送信する。
							if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd) {
								Adjust.saTrackEvent (Adjust.ADJUST_EVENT_GACHA);

							}

							SAAudioManager.Play("RES_ID_SE_UI_USE_GEM", false, 2f);

							// どこからでもこの位置から受け取れるように設定する
							_selectInfo._gachaInfoIndex = _gachaMenu.CurrentCellID;
							ContentRoot.Stack.set<SelectGachaInfo> (_selectInfo);

							GetCreatureInfo creatureInfo = new GetCreatureInfo ();
							creatureInfo.SetUnitData (result.gachaResult);
							ContentRoot.Stack.set<GetCreatureInfo> (creatureInfo);

							ContentRoot.Stack.set<API_gacha_execute.result> (result);
UIPageCommon_GachaBox.OpenLWF(ContentRoot);
AppGNaviStaticParam.Instance.VimCount = result.CurrentVm;
AppGNaviStaticParam.Instance.GemCount = result.CurrentGem;
ContentRoot.Stack.set ("STACK_LAST_PAGE_DIV", pageDiv);
} else {
	// Errors wait again for idle before showing a dialog; codes 1003 and 3005 have their own
	// messages, while 1001, 1002 and any other code show the generic failure message that a also
	// starts with.
	SAUtility.waitConditionsComplete (() => {
		return ContentRoot.IsStateIdle && ContentRoot.IsCurrent (this);
	}, () => {
		Action a = ()=>{
			UIPageCommon_OkDialog.openDialog (ContentRoot, "エラー", "処理に失敗しました。", false, null);
		};
		switch(result.errorCode){
		case 1001:
		case 1002:
			a = ()=>{
				UIPageCommon_OkDialog.openDialog (ContentRoot, "エラー", "処理に失敗しました。", false, null);
			};
			break;
		case 1003:
			a = ()=>{
				UIPageCommon_OkDialog.openDialog (ContentRoot, "エラー", "必要なアイテムが不足しています。", false, null);
			};
			break;
		case 3005:
			a = ()=>{
				UIPageCommon_OkDialog.openDialog (ContentRoot, "エラー", "公開期間は終了しました。", false, null);
			};
			break;
		default:
			a = ()=>{
				UIPageCommon_OkDialog.openDialog (ContentRoot, "エラー", "処理に失敗しました。", false, null);
			};
			break;

		}
		a();
	});
}
}, ContentRoot)
				);

			seq.StartSequence ();
		});
	}

	/// <summary>
	/// Linear search returning the first ticket whose ITEM_CODE equals the gacha's
	/// TICKET_ITEM_CODE, or null when none matches.
	/// </summary>
	public static API_gacha_getList.ticketInfo getGachaTicketInfo(API_gacha_getList.gachaInfo gachaInfo, List<API_gacha_getList.ticketInfo> ticketList) {
		API_gacha_getList.ticketInfo ticket = null;
		foreach (API_gacha_getList.ticketInfo ticketInfo in ticketList) {
			if (gachaInfo.TICKET_ITEM_CODE == ticketInfo.ITEM_CODE) {
				ticket = ticketInfo;
				break;
			}
		}
		return ticket;
	}
	/// <summary>
	/// ページ情報からルールを元にファイル名を捻出する
	/// </summary>
	/// <returns>The box image.</returns>
	/// <param name="gachaPageList">Page info.</param>
	private List<string> getBoxImageList(List<API_gacha_getList.gachaPage>gachaPageList){
		// Keeps the order of first appearance and skips empty paths and repeats, e.g. paths A, "",
		// A, B give [A, B].
		List<string> boxImageList = new List<string> ();


		gachaPageList.ForEach ((pageInfo) => {
			if (!string.IsNullOrEmpty (pageInfo.OBJECT_FILE_PATH)) {
				string filePath = pageInfo.OBJECT_FILE_PATH;
				if(!boxImageList.Contains(filePath)){
					boxImageList.Add(filePath);
				}

			}
		});
		return boxImageList;
	}
	/// <summary>
	/// 画像IDからガチャボックスのリクエストをリソースローダーに投げる
	/// </summary>
	/// <param name="imgID">Image I.</param>
	private void requestLoadBoxImage(string imgID){
		// Each box image ID expands to four resource IDs with the suffixes _BLUR, _BOX, _CLOSE and
		// _OPEN, e.g. 90300002 requests RES_ID_I90300002_BLUR first.
		this.ContentRoot.LoadRequest ("RES_ID_I" + imgID + "_BLUR");
		this.ContentRoot.LoadRequest ("RES_ID_I" + imgID + "_BOX");
		this.ContentRoot.LoadRequest ("RES_ID_I" + imgID + "_CLOSE");
		this.ContentRoot.LoadRequest ("RES_ID_I" + imgID + "_OPEN");
	}
    #endregion
}
