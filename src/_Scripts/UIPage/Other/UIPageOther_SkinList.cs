/*
 * Runs a skin list page with two tabs: skins the player owns and skins on sale. UIInit requests
 * thumbnail and scroll bar resources, fetches the unit list setting into the content stack, then
 * runs LoadSkinList. LoadSkinList fetches the skin list page by page with offset/limit requests,
 * merges the pages in offset order and splits the skins by HasItem into the two scroll views.
 * Tapping a thumbnail opens the servant detail dialog, whose callback sets isUpdate. The next idle
 * check then clears and reloads both lists. Tab changes are ignored while a load stream is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using P31RestKit;
using SA.AppGame.UI;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageOther_SkinList : UIPageAppBase
{
    #region Sender

    /// <summary>
    /// Optional data passed in when the page opens: TargetTab picks the first tab and BackPageResId
    /// overrides the global navigation back target.
    /// </summary>
    public new class Sender : SAUIContentBase.SenderBase
    {
        public TAB_LIST TargetTab { get; set; }
        public string   BackPageResId { get; set; }
    }

    #endregion

    public enum TAB_LIST
    {
        HAS_LIST,
        SHOP_LIST
    }

    [SerializeField] private UICommonObject_TabList4   _tabListObject;
    [SerializeField] private UITemplate_ScrollViewGenerator  _hasListScrollRoot;
    [SerializeField] private UITemplate_ScrollViewGenerator  _shopListScrollRoot;
    [SerializeField] private UILabel                              _listDisableTextLabel;

    const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
    const string RES_ID_UIOBJECT_SKINTHUMBNAIL = "RES_ID_UIOBJECT_SKINTHUMBNAIL";
    const string RES_ID_SCROLL_BAR        = "RES_ID_COMMONUI_DECO_SCROLL_01";


    /// <summary>
    /// Holds the merged result of all pages from the latest load; _skinList is its flattened list
    /// of skin entries.
    /// </summary>
    private API_chara_getSkinList.result margedResult;
    private List<SkinShopInfo> _skinList;

    private Dictionary<TAB_LIST, string>
        _tabLabelList = new Dictionary<TAB_LIST, string>(){
            { TAB_LIST.HAS_LIST,  "所持" },
            { TAB_LIST.SHOP_LIST, "販売" },
        };

    private List<UICommonObject_TabList4.TabObject>
        _tabList = new List<UICommonObject_TabList4.TabObject> ();

    /// <summary>
    /// isUpdate is set by the servant detail callback and consumed by the idle check. isUpdating is
    /// true from subscription to completion of the LoadSkinList stream, and while it is true
    /// changeTabDiv returns at once.
    /// </summary>
    private bool isUpdate = false;
    private bool isUpdating = false;
    private TAB_LIST currentTab;
    private Sender _sender;

    #region UIPageAppBase Routines

    /// <summary>
    /// 非同期内部初期化関数.
    /// </summary>
    protected override IEnumerator UIInit()
    {
        // Without a sender the page opens on the owned tab and uses the default back target.
        _sender = GetSenderObject<Sender>();
        TAB_LIST firstTab = TAB_LIST.HAS_LIST;
        if (_sender != null) {
            firstTab = _sender.TargetTab;
        }
        _listDisableTextLabel.cachedGameObject.SetActive(false);
        // These requests are queued on the loader; the Loader.Get calls in LoadSkinList run after
        // the awaited web calls.
        this.Loader.Request<UnityEngine.GameObject>(RES_ID_UIOBJECT_SKINTHUMBNAIL);
        this.Loader.Request<UnityEngine.GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
        this.Loader.Request<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);

        // The unit list setting is requested first, retried on error and stored on the content
        // stack. Concat subscribes to LoadSkinList only after that, so the yield below waits for
        // both steps.
        var task =
            // キャラ一覧設定
            AppWWWManager.Instance.callWebAPIAsObservable<API_unit_getListSetting.result>( 
                 new Dictionary<string, string>{ { "PostTime", DateTime.UtcNow.ToString() } })
                 // OnError ステータス異常、リクエスト失敗時の再試行
                .OnErrorRetry()
                .ForEachAsync( (API_unit_getListSetting.result result) => {
                   ContentRoot.Stack.set( result );
                }).Concat(
                    LoadSkinList()
                ).
                ToAwaitableEnumerator();

        yield return task;
        // The tab matching firstTab is built with isEnable false, which marks it as the selected
        // tab; every other tab stays clickable.
        foreach (var tab in _tabLabelList) {
            bool isEnable = true;
            if (tab.Key == firstTab) {
                isEnable = false;
            }
            _tabList.Add( new UICommonObject_TabList4.TabObject( _tabListObject.GetTab( ((int)tab.Key)), tab.Value, (int)tab.Key, isEnable) );
        }
        _tabList.ForEach( (tab) => {
            // Every tab gets the same disabled text color, an orange of RGB 255, 180, 0.
            tab.Tab4._dsableTextColor = new Color( 255/255f, 180/255f, 0/255f );
        });
        _tabListObject.InitTabList ( _tabList );
        // This runs after the awaited task has completed, when isUpdating is already false again,
        // so the tab change is not skipped.
        changeTabDiv( firstTab );

    }

    /// <summary>
    /// Returns a cold observable: no request is sent until the caller subscribes. UIInit subscribes
    /// through Concat, and the idle check subscribes directly.
    /// </summary>
    private IObservable<Unit> LoadSkinList()
    {
        var asyncObservable =
            // キャラ一覧設定
            AppWWWManager.Instance.callWebAPIAsObservable<API_chara_getSkinListSetting.result>( 
                new Dictionary<string, string>{ { "PostTime", DateTime.UtcNow.ToString() } })
                // OnError ステータス異常、リクエスト失敗時の再試行
                .OnErrorRetry();
        
        IObservable<Unit> requestList = 
            // キャラ一覧取得
            asyncObservable.SelectMany((API_chara_getSkinListSetting.result setting) => { 
                // The numbers from Range(1, total) are cut into groups of getNum, and each group's
                // first number becomes an offset. For example, if Range yields 1 to 250 and getNum
                // is 100, the offsets are 1, 101 and 201, each requested with limit 100.
                if (setting.total > 0) {
                    return EnumerableGenerator.Range( 1 , setting.total)
                        // 一覧取得方法はoffset/limit指定で取得なので
                        // getNum ずつFirstを取得しオフセット値として使ってoffset指定のリストを生成する
                        .Buffer(setting.getNum).Select((IEnumerable<int> bufferedNum) => {
                             int bufferOffset = bufferedNum.First();
                             return AppWWWManager.Instance
                             // サーバーから一覧取得
                             .callWebAPIAsObservable<API_chara_getSkinList.result>(
                                new Dictionary<string, string>{ 
                                     { "offset", bufferOffset.ToString() }, 
                                     { "limit", setting.getNum.ToString() } })
                            // OnError ステータス異常、リクエスト失敗時の再試行
                                .OnErrorRetry().Select(bufferResult => new { result = bufferResult, startNum = bufferOffset});
                        }).ToArray().Merge().ToArray().Select((arr) => {
                            // サーバーへのオフセットなしの一覧取得のSTARTNUMが0スタート(0,100,200,…)なので
                            // それを念頭に置いて順番整列して結合する
                            return arr.OrderBy(info => info.startNum).Select(info => info.result);
                        }).Select((resultList) => {
                               // 一覧取得してきたIEnumerable<API_chara_getSkinList.result>を
                               // まとめて一つのAPI_chara_getSkinList.resultにしたIObservable<API_chara_getSkinList.result>を返す
                               return 
                                    new API_chara_getSkinList.result { 
                                           aryCharaInfo = resultList.Select(result => result.aryCharaInfo).Aggregate( ( l1,l2 ) => l1.Concat(l2).ToList() )
                                    };
                        });
                } else {
                    // When total is zero, an empty result is returned so that the scroll views are
                    // still set up, with no cells.
                    return Observable.Return<API_chara_getSkinList.result>( new API_chara_getSkinList.result{ aryCharaInfo = new List<API_common.charaInfo>()});                    
                }
            }).
            // リストになったらメモリ上にキャッシュ、UI更新
            ForEachAsync((API_chara_getSkinList.result result) => {
                margedResult = result;
                // Each character entry can map to several skin entries; Concat flattens them into
                // one list.
                _skinList = result.aryCharaInfo.Select((API_common.charaInfo i) => 
                    SkinShopInfoMapper.ToSkinShopInfoList(i, Loader)
                    ).Concat().ToList();
                // Owned skins go to the owned view and all others go to the shop view, so each
                // skin appears in exactly one view.
                _hasListScrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_SKINTHUMBNAIL),
                                         _skinList.Where(i => i.HasItem).Cast<object>().ToList(),                                         
                                         Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));
                _shopListScrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_SKINTHUMBNAIL),
                                          _skinList.Where(i => !i.HasItem).Cast<object>().ToList(),                                          
                                          Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));
                // Click handlers are attached to the cells of both views. A tap plays a sound and
                // opens the servant detail. Its callback only sets isUpdate, and the reload
                // happens at the next idle check.
                _hasListScrollRoot.ScrollCellGenerator.CellList.Concat(_shopListScrollRoot.ScrollCellGenerator.CellList).
                    Cast<UIObject_SkinThumbnail>().ForEach(skinThumbnail => {
                        skinThumbnail.ThumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
                        skinThumbnail.OnClickThumbnailObservable.Subscribe(skinInfo => {
                            SAAudioManager.Play( "RES_ID_SE_UI_Button_Main",false,2.0f);
                            Action callback = () => {
                                // セットしたあとの呼び出し　通貨などが変更になっているのでライフのダウンロードからやり直しにしておく
                                isUpdate = true;
                            };
                            UIPageCommon_ServantDetail.openServantDetail( 
                                this.ContentRoot, 
                                skinInfo.ParentServantData,
                                string.Empty,
                                null,
                                callback,
                                null,
                                true, true, true);
                        });
                    });
            }).
            // まとめたリストページング処理ストリームをサブスクライブ
            DoOnSubscribe(() => isUpdating = true).DoOnCompleted(() => isUpdating = false);
        return requestList;
    }


    /// <summary>
    /// UIRefleshState 起動時チェックから遷移した場合の復帰処理
    /// </summary>
    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        // The flag is cleared first so this reload runs once per callback. Both views are emptied
        // and made active before reloading, and the completion handler then hides the view of the
        // tab that is not current.
        if (isUpdate) {
            isUpdate = false;
            _hasListScrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_SKINTHUMBNAIL),
                                     EnumerableGenerator.Empty<object>().ToList(),
                                     Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));
            _shopListScrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_SKINTHUMBNAIL),
                                      EnumerableGenerator.Empty<object>().ToList(),
                                      Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));
            _hasListScrollRoot.CacheGameObject.SetActive(true);
            _shopListScrollRoot.CacheGameObject.SetActive(true);
            // キャラ一覧取得
            LoadSkinList().DoOnCompleted( () => {
                // API 叩いてデータ更新なので再生成
                // スキンのサムネイル表示されなくなる対策
                // これ\"所持\"も\"販売\"も両方ロードし直すのがベスト
                changeTabDiv( currentTab );
            }).Subscribe();
        }
        return base.OnStateIdle_OtherPageOpenCheck ();
    }

    /// <summary>
    /// GNavigationセットアップ
    /// </summary>
    protected override void GNaviSetting ()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode( AppGNaviStaticParam.DRAW_MODE.GENERAL);
        // This is the default back target when the sender is missing or its BackPageResId is null
        // or empty.
        var backPageResId = "RES_ID_UISCREENMYPAGE";
        if (_sender != null && !string.IsNullOrEmpty(_sender.BackPageResId)) {
            backPageResId = _sender.BackPageResId;
        }
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget(backPageResId);
    }

    protected override void UIInitEnd ()
    {
        base.UIInitEnd ();
    }
    
    protected override void UIUpdate ()
    {
        base.UIUpdate();
    }
    
    protected override void UIButtonClicked (UIButton btn)
    {
        // A tab is matched by object name. Clicking the current tab still plays the sound and
        // reapplies it.
        foreach(UICommonObject_TabList4.TabObject tab in _tabList){
            if (tab.TabObjectName == btn.name) {
                SAAudioManager.Play( "RES_ID_SE_UI_Button_Selecting",false,2.0f);
                changeTabDiv( (TAB_LIST)tab.TabNumber );
            }
        }
    }

    private void changeTabDiv (TAB_LIST tabDiv)
    {
        // While a load is running the request is dropped, and currentTab keeps its previous value.
        if (isUpdating) return;
        currentTab = tabDiv;

        foreach (var tab in _tabList) {
            // The chosen tab is disabled to show it as selected, and the tab list is rebuilt from
            // the updated flags.
            if (tab.TabNumber == ((int)tabDiv)) {
                tab.IsEnable = false;
            } else {
                tab.IsEnable = true;
            }
        }
        _tabListObject.InitTabList( _tabList );
        
        switch (tabDiv) {
        case TAB_LIST.HAS_LIST:
            _listDisableTextLabel.text = "所持しているスキンはありません";
            // The empty message shows only when the visible view has no cells; its text is set for
            // each tab before the view is shown.
            _listDisableTextLabel.cachedGameObject.SetActive(_hasListScrollRoot.ScrollCellGenerator.CellList.Count == 0);
            _hasListScrollRoot.CacheGameObject.SetActive(true);
            _shopListScrollRoot.CacheGameObject.SetActive(false);
            break;
        case TAB_LIST.SHOP_LIST:
            _listDisableTextLabel.text = "販売中のスキンはありません";
            _listDisableTextLabel.cachedGameObject.SetActive(_shopListScrollRoot.ScrollCellGenerator.CellList.Count == 0);
            _hasListScrollRoot.CacheGameObject.SetActive(false);
            _shopListScrollRoot.CacheGameObject.SetActive(true);
            break;
        } 
    }

    #endregion
}
