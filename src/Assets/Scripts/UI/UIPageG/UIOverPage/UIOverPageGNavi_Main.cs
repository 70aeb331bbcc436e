/*
 * Hosts the global navigation overlay and coordinates a header and a footer object. UIInit
 * subscribes to global info and base-parameter changes, copies numeric base values into the shared
 * param, loads the thumbnail prefab and hands the loader to the footer. UIInitEnd then follows the
 * shared draw mode. Every mode change goes through changeDrawMode, which remembers the last
 * non-menu mode so that closing the menu can restore it. Button clicks are routed by button name,
 * sometimes behind a yes/no dialog, to screen changes, page opens, slider toggles and sounds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Linq;
using WeldaNex;
using UniRx;

public class UIOverPageGNavi_Main : SAUIOverFrameBase
{
    /// <summary>
    /// Same key the footer waits on; requesting it here is what lets the footer's pending setData
    /// finish.
    /// </summary>
    private const string RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

	#region Serialize
	//-------------------------------------------------------------------------------

	[SerializeField]
	UIObjectGNavi_Header _upperMenu;
	[SerializeField]
	UIObjectGNavi_Footer _footerMenu;

	//-------------------------------------------------------------------------------

	#endregion
	#region member
	//-------------------------------------------------------------------------------
	
	[SerializeField, Disable]
	AppGNaviStaticParam.DRAW_MODE	_currentDrawMode = AppGNaviStaticParam.DRAW_MODE.HIDE;
	/// <summary>
	/// True while MENU is shown; it decides whether btUpperMenu opens or closes the menu.
	/// </summary>
	bool	_isMenuOpen = false;

	//-------------------------------------------------------------------------------

    // ID名とページのリスト
    private Dictionary<string, string>  _mainLinkList = new Dictionary<string, string>
    {
        { "btMenuMain", "RES_ID_UISCREENMYPAGE" },
        { "btMenuFormation", "RES_ID_UISCREENFORMATION" },
        { "btMenuGacha", "RES_ID_UISCREENSHOP" },
        { "btMenuQuest", "RES_ID_UISCREENQUESTSELECT" },
        { "btMenuEmblem", "RES_ID_UISCREENEMBLEMEDITOR" },
        { "btMenuRival", "RES_ID_UISCREENRIVAL" },
        { "btMenuPvP", "RES_ID_UISCREENARENA" },
        { "btMenuTeamBattle", "RES_ID_UISCREENFREEBATTLE" },
        { "btMenuWatch", "RES_ID_UISCREENWATCHING" },
    };

    /// <summary>
    /// Screens listed here have a default sub page, so pressing the link to the current screen
    /// still navigates, to the mapped page.
    /// </summary>
    private Dictionary<string, string>  _screenPageLinkList = new Dictionary<string, string>
    {
        { "RES_ID_UISCREENMYPAGE", "RES_ID_UIPAGEMYPAGE_MAIN" },
    };
	#endregion

	//-------------------------------------------------------------------------------

	#region from SAUIOverFrameBase

	protected override IEnumerator UIInit()
	{
        // グローバルパラメーターの変更を監視
        AppGNaviStaticParam.Instance.OnChangeGlobalInfo
                                    .Subscribe(grobalInfo => {
                                        // Redraws with the remembered non-menu mode, which also
                                        // closes an open menu and refreshes the footer.
                                        changeDrawMode(_currentDrawMode);
                                    })
                                    .AddTo(this);

        // BaseParamの変更を監視
        // BaseParamが作られるのはログイン周り
        while(AppGNaviStaticParam.Instance.BaseParam.Value == null) { yield return null; }

        // Each key is copied only if it is present and parses as an int; a missing or non-numeric
        // value leaves the previous shared value unchanged. num is reused across keys and read
        // only after a successful parse.
        AppGNaviStaticParam.Instance.BaseParam
            .Subscribe(baseParam => {

                int num = 0;

                if(baseParam.ContainsKey("CurrentGem")
                   && int.TryParse(baseParam["CurrentGem"], out num)) {

                    AppGNaviStaticParam.Instance.GemCount = num;
                }

                if(baseParam.ContainsKey("CurrentLibraryCount")
                   && int.TryParse(baseParam["CurrentLibraryCount"], out num)) {

                    AppGNaviStaticParam.Instance.LibraryCount = num;
                }

                if(baseParam.ContainsKey("CurrentVm")
                   && int.TryParse(baseParam["CurrentVm"], out num)) {

                    AppGNaviStaticParam.Instance.VimCount = num;
                }

                if(baseParam.ContainsKey("CompensationGem")
                   && int.TryParse(baseParam["CompensationGem"], out num)) {

                    AppGNaviStaticParam.Instance.CompensationGem = num;
                }

                if(baseParam.ContainsKey("EnablePurchaseFlg")) {

                    // Only the exact integer 1 enables purchase; 0, other numbers and unparsable
                    // text all disable it.
                    bool val = int.TryParse(baseParam["EnablePurchaseFlg"], out num) && num == 1;

                    AppGNaviStaticParam.Instance.EnablePurchase = val;
                    
                    // Outside tutorial mode the gem button follows the purchase flag, while the
                    // gold button is always enabled.
                    if(!AppTutorialManager.Instance.IsTutorialMode) {

                        setButtonActive("btGem", val);
                        setButtonActive("btVm", true);
                    }
                
                }

            })
            .AddTo(this);

		yield return 0;

        //行動pt（ジェム）のボタンは押せないようにしておく
        if(AppTutorialManager.Instance.IsSameStep(AppTutorialManager.STEP.S0070_QUEST, AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL)) {
            setButtonActive(false, null);
        }

        //シーンログインにingからリソースカウント取得と連動する
		Loader.Request(RES_ID_UICOMMONOBJECT_CHARACTER_THUMBNAIL);

        // The footer receives the loader only after the load finishes; until then its setData
        // keeps waiting.
        while(!Loader.IsLoadEnd) {
            yield return 0;
        }

		_footerMenu.SetLoader(this.Loader);

		yield return 0;
	}

	//-------------------------------------------------------------------------------

	protected override void UIInitEnd()
	{
		base.UIInitEnd();

        // Subscribing before the explicit call below means later mode changes redraw, while the
        // explicit call covers the value already set.
        AppGNaviStaticParam.Instance.DrawModeProperty
            .Subscribe(mode => {

				changeDrawMode(mode);
			})
            .AddTo(this);
        
		// 描画モード設定
		changeDrawMode(AppGNaviStaticParam.Instance.DrawModeProperty.Value);
	}

	#endregion

	#region from UIEventObserver
	//-------------------------------------------------------------------------------

	protected override void UIButtonClicked(UIButton btn)
	{
		// ユーザーに対して確認ダイアログが必要か
		bool isConfirm = false;
		// The first group of names asks for confirmation and the next group goes straight to the
		// handler; any other name is looked up in _mainLinkList.
		switch(btn.name)
		{
		case "btMain":
		case "btBack":
		case "icEmblem": 
		case "btFormation": 
		case "btMenuBook":
		case "btMenuOption":
		case "btGem":
		case "btMenuItem":
		case "icLibrary":
		case "btVm":
		case "btMenuSkin":
			isConfirm = true;
			break;
		
		// ヘルプはダイアログ確認出ないように
		case "btMenuFAQ":

		case "btUpperMenu":
		case "btRight":
		case "btLeft":

        // コミュニティも外部WEBビューなので除外
        case "btMenuCommunity":
		case "PromotionButton":
			break;
				
		// Example: pressing btMenuQuest on the quest screen skips confirmation, but pressing
		// btMenuMain on the my-page screen still asks because that screen is in
		// _screenPageLinkList.
		default:

			// 同じ画面なのに押した場合、確認画面を表示しないように
			if(SAUISystemManager.Instance.CurrentSceneName != _mainLinkList[btn.name]) {
				isConfirm = true;
			}
			else {
				// 同じ画面でも、別のタブとかに行く場合は処理を通す
				if(_screenPageLinkList.ContainsKey(SAUISystemManager.Instance.CurrentSceneName)) {
					isConfirm = true;
				}
			}
			break;
		}

		// Confirmation also needs IsConfirmDialog set on the shared param; otherwise the action
		// runs at once.
		if(isConfirm) {
        	var globalStore = AppGNaviStaticParam.Instance;

            // ダイアログ
            if(globalStore.IsConfirmDialog) {

                UIPageCommon_YesNoDialog.openDialog(ContentRoot,
                    globalStore.ConfirmDlgTitle,
                    globalStore.ConfirmDlgMsg, string.Empty,
                    (flg) => {
                        if(flg) {

                            // The action waits until the content root is idle, so it starts after
                            // the dialog's own close has settled.
                            SAUtility.waitConditionsComplete(
                                () => { return ContentRoot.IsStateIdle; },
                                () => { ButtonClickedMain(btn); });
                        }
                    });
                // Returning here keeps the action from also running below; a No answer does
                // nothing.
                return;
            }
        }

		ButtonClickedMain(btn);
	}
	#endregion

    //-------------------------------------------------------------------------------

    private void ButtonClickedMain(UIButton btn)
    {
        var globalStore = AppGNaviStaticParam.Instance;

        // Names with no case of their own and no entry in _mainLinkList do nothing here.
        switch(btn.name) {
            //BACKボタン
            case "btBack": {

                //ステータスがダイアログの場合はダイアログを閉じる処理を可能にしたほうがいい
                switch(globalStore.BackModeProperty.Value) {

                    //マイページへ
                    case AppGNaviStaticParam.BACK_MODE.TO_MYPAGE: {

                        changeScreen("RES_ID_UISCREENMYPAGE");
                        break;
                    }

                    //指定した画面へ
                    case AppGNaviStaticParam.BACK_MODE.TO_SCREEN: {

                        changeScreen(globalStore.BackTargetResourceID);
                        break;
                    }

                    //指定したページへ
                    case AppGNaviStaticParam.BACK_MODE.TO_PAGE: {

                        ContentRoot.PageOpen(globalStore.BackTargetResourceID, globalStore.SenderObject);
                        break;
                    }

                    //特定の条件は何もしない
                    case AppGNaviStaticParam.BACK_MODE.NONE: {
                        break;
                    }

                    //通常は直前の画面
                    default: {

                        // A plain back goes to the previous page and hides the navigation.
                        ContentRoot.BackPage();
                        globalStore.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
                        break;
                    }
                }

                // The back sound plays for every back mode, including NONE.
                AppSound.PlaySE(AppSound.SEID.BUTTON_NO);
            }
            break;

            //メニューボタン
            case "btUpperMenu": {

                // changeDrawMode(MENU) leaves _currentDrawMode untouched, so the else branch
                // restores the mode that was active before the menu opened.
                if(!_isMenuOpen) {

                    changeDrawMode(AppGNaviStaticParam.DRAW_MODE.MENU);
                    AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);

                } else {

                    changeDrawMode(_currentDrawMode);
                    AppSound.PlaySE(AppSound.SEID.DIALOG_CLOSE);
                }

                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
            }
            break;

            case "btMain": {

                changeScreen("RES_ID_UISCREENMYPAGE", null, "", true);
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }

            //フォーメーションにジャンプする
            case "btFormation": {

                // First requires a HERO entry in the main deck and throws otherwise; its item code
                // selects the hero on the formation screen.
                changeScreen("RES_ID_UISCREENFORMATION",
                            new UIPageFormation_Main.Sender {
                                TargetHeroItemCode = AppGNaviStaticParam.Instance.GlobalInfo.mainDeckInfo.First(charaInfo => charaInfo.ITEM_DIV_CODE == System.Convert.ToInt32(API_item_div.HERO)).ITEM_CODE,
                            });
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }

            //フッターの出し入れ
            case "btRight": {
                // true plays the slider's Open clip and false its Close clip.
                _footerMenu.SetSliderMode(true);
                AppSound.PlaySE(AppSound.SEID.SELECT);
                AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
                break;
            }
            case "btLeft": {
                _footerMenu.SetSliderMode(false);
                AppSound.PlaySE(AppSound.SEID.SELECT);
                AppSound.PlaySE(AppSound.SEID.DIALOG_OPEN);
                break;
            }
            //アイテム/スキル
            case "btMenuBook": {

                changeScreen("RES_ID_UISCREENOTHER",
                            null,
                            "RES_ID_UIPAGEOTHER_LIBRARY");
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //設定
            case "btMenuOption": {

                changeScreen("RES_ID_UISCREENOTHER",
                            null,
                            "", true);
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //よくある質問
            case "btMenuFAQ": {

                UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.HELP));
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //ジェム/アイテム
            case "btGem":
            case "btMenuItem": {

                // The cast yields null unless ContentRoot is an over-frame manager, so this path
                // requires one.
                var overFrame = ContentRoot as SAUIOverFrameManager;
                overFrame.PageOpenOverFrame("RES_ID_UIPAGEGEM",
                                            new UIPageGem.Sender {
                                                CurrentTabDiv = UIPageGem.TAB_LIST.CASH_ITEM,
                                                LinkFilterDiv = UIPageCommon_ItemList.FilterDiv.All,
                                            });
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //ゴールド
            case "btVm": {

                var overFrame = ContentRoot as SAUIOverFrameManager;
                overFrame.PageOpenOverFrame("RES_ID_UIPAGEGEM",
                                            new UIPageGem.Sender {
                                                CurrentTabDiv = UIPageGem.TAB_LIST.GOLD,
                                                LinkFilterDiv = UIPageCommon_ItemList.FilterDiv.All,
                                            });
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //コミュニティ
            case "btMenuCommunity": {

                // Opens the community link without a button sound, unlike the other cases.
                CommunityBridge.officialCommunityHandler();
                break;
            }
            //スキン
            case "btMenuSkin": {

                changeScreen("RES_ID_UISCREENOTHER",
                            null,
                            "RES_ID_UIPAGEOTHER_SKINLIST");
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //メダル編集画面
            case "icEmblem": {

                changeScreen("RES_ID_UISCREENEMBLEMEDITOR");
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }
            //レベルアップ／プロモーション
            case "PromotionButton": {

                // Same hero lookup as btFormation, with the formation page opened in level-up
                // request mode.
                changeScreen("RES_ID_UISCREENFORMATION",
                    new UIPageFormation_Main.Sender {
                        TargetHeroItemCode = AppGNaviStaticParam.Instance.GlobalInfo.mainDeckInfo.First(charaInfo => charaInfo.ITEM_DIV_CODE == System.Convert.ToInt32(API_item_div.HERO)).ITEM_CODE,
                        OpenMode = UIPageFormation_Main.OPEN_MODE.REQUEST_LEVELUP,
                    });
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                break;
            }

            default: {

                if(_mainLinkList.ContainsKey(btn.name)) {

                    //リクエストボタンが押下されたのが現在の実行メッシュと同じかどうか
                    if(SAUISystemManager.Instance.CurrentSceneName != _mainLinkList[btn.name]) {

                        //同じでなければシーン遷移を行う
                        changeScreen(_mainLinkList[btn.name]);

                    } else {

                        //リクエストの親画面が実行された場合でも
                        //同じ親画面内でサブ画面のジャンプも監視する
                        if(_screenPageLinkList.ContainsKey(SAUISystemManager.Instance.CurrentSceneName)) {

                            // Forced change to the same screen with its mapped sub page, e.g.
                            // btMenuMain on my-page reopens RES_ID_UIPAGEMYPAGE_MAIN.
                            changeScreen(_mainLinkList[btn.name],null,
                                        _screenPageLinkList[SAUISystemManager.Instance.CurrentSceneName], true);

                        } else {

                            // Same screen with no sub page: only reapply the remembered mode,
                            // which closes the menu.
                            changeDrawMode(_currentDrawMode);
                        }
                    }
                    AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                }
            }
            break;
        }
    }

	//-------------------------------------------------------------------------------

	#region Private method
	//-------------------------------------------------------------------------------

	private void changeDrawMode(AppGNaviStaticParam.DRAW_MODE drawMode)
	{
		// MENU is not stored, so the menu can be closed back to the previous mode.
		if(drawMode != AppGNaviStaticParam.DRAW_MODE.MENU)
		{
			_currentDrawMode = drawMode;
			_isMenuOpen = false;
		}
		else
		{
			_isMenuOpen = true;
		}
		// Header and footer always receive the same mode, and the footer's ChangeStatus also
		// refreshes its deck panel.
		_upperMenu.ChangeStatus(drawMode);
		_footerMenu.ChangeStatus(drawMode);
	}


	private void changeScreen(string resID, SAUIContentBase.SenderBase sender = null, string subPage = "", bool isForce = false)
	{
		// Note the argument order: subPage is passed before sender.
		SAUISystemManager.setScreenChange(resID, subPage, sender, isForce);
	}

	//-------------------------------------------------------------------------------
	#endregion
}
