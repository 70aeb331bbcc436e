/*
 * Shows a dialog that lists the mastery rewards for one hero and scrolls it to the hero's current
 * level. OpenDialog packs the hero item code into a Sender and opens the page, either over the
 * frame or as a normal page. UIInit reads that Sender back, loads the cell prefab, scroll bar
 * sprite and thumbnail prefab, and fetches the hero's level-up list from the web API. Once both
 * are done, it turns each entry into a MasteryRewardInfo, builds the scroll view cells and sets
 * the starting scroll offset. The close button goes back a page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UnityEngine;

/// =====================================================================================================================
/// <summary>
/// マスター報酬一覧ダイアログ
/// </summary>
/// =====================================================================================================================
public class UIPageFormation_MasteryRewardListDialog : UIAnimatorPageAppBase
{
    //==================================================================================================================
    // 定数メンバ定義
    //==================================================================================================================

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>キャラクター立ち絵サムネイル</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>ダイアログリソースのID(prefab名)</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    private const string RES_ID_DIALOG = "RES_ID_UIPAGEFORMATION_MASTERYREWARDLISTDIALOG";

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>マスタ報酬一覧セルのリソースのID(prefab名)</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    private const string RES_ID_UIOBJECT_MASTERYREWARDCELL = "RES_ID_UIOBJECT_MASTERYREWARDCELL";

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>スクロールヴューバーのリソースID</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    private const string RES_ID_SCROLLBAR = "RES_ID_COMMONUI_DECO_SCROLL_01";


    //==================================================================================================================
    // プライベートメンバ定義
    //==================================================================================================================

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>ダイアログを開く際に渡すデータ</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    public class Sender : SAUIContentBase.SenderBase
    {
        /// ----------------------------------------------------------------------------------
        /// <summary>キャラクターコード</summary>
        /// ----------------------------------------------------------------------------------
        public int _heroItemCode;
    }

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>ダイアログを開く際に渡すデータ</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    private Sender _sender;

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>スクロールビュージェネレーター</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    [SerializeField]
    private UITemplate_ScrollViewGenerator _scrollViewGenerator;

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>マスター報酬情報一覧</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    private List<MasteryRewardInfo> _masteryRewardInfoList;

	//==================================================================================================================
	// メソッド
    //==================================================================================================================

    /// ------------------------------------------------------------------------------------------------------------------
    /// <summary>ダイアログを開く</summary>
    /// ------------------------------------------------------------------------------------------------------------------
    public static bool OpenDialog(SAUIContentManager mng, int heroItemCode)
    {
        // The cast yields null when the manager is not an over-frame manager, and that null picks
        // the branch below.
        var oMng = mng as SAUIOverFrameManager;
        var bRet = false;
        // The Sender is the only channel carrying the hero code into the page; UIInit reads it
        // back through GetSenderObject.
        var sender = new Sender { _heroItemCode = heroItemCode };

        if (oMng != null) {
            bRet = oMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
        } else {
            // Fallback for any other manager type: the dialog opens as an ordinary page instead of
            // over the current frame.
            bRet = mng.PageOpen(RES_ID_DIALOG, sender);
        }
        // A failed open is only logged; the caller still gets false and decides what to do.
        if (!bRet) {
            AppDebug.LogError("UIPageFormation_MasteryRewardListDialog.OpenDialog: ダイアログのオープンに失敗");
        }

        return bRet;
    }

    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// シーケンス取得
    /// </summary>
    //------------------------------------------------------------------------------------------------------------------
    protected override IEnumerator UIInit()
    {
        // Must run before the API call below, which reads _sender._heroItemCode for its request
        // parameter.
        _sender = GetSenderObject<Sender>();
        //パスを取得し、リソースのロードを実行する


        //ロード
        Loader.Request<GameObject>(RES_ID_UIOBJECT_MASTERYREWARDCELL);
        // The three requests are queued together and run alongside the API call; Loader.IsLoadEnd
        // below reports when all of them are finished.
        Loader.Request<SAResourceManager.SpritePair>(RES_ID_SCROLLBAR);
        Loader.Request<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

        // Stays null until the API callback runs, so the WaitWhile below treats null as "response
        // not yet received".
        API_unit_getHeroLevelUpList.result apiResult = null;
        // Wraps a web API call with the hero item code as its "hero_item_code" parameter in a load
        // sequence tied to ContentRoot; the callback only stores the result.
        var loadSequence = new LoadSequenceHandler(ContentRoot,
            new WebAPICallHandler< API_unit_getHeroLevelUpList.result > (
                new Dictionary<string, string> { {"hero_item_code" , _sender._heroItemCode.ToString() } },
                    result => {
                        apiResult = result;
                    },
                    ContentRoot));
        // Only starts the sequence; control returns at once and the wait below does the blocking.
        loadSequence.StartSequence();
        //取得リトライはないのでないので、確認しない

        yield return new WaitWhile(() => !Loader.IsLoadEnd || apiResult == null);

        // Every Loader.Get call comes after the wait, once the requested resources have finished
        // loading.
        var thumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

        // Each level-up entry is mapped together with the hero's current level and the loader, so
        // every reward info can be compared against that level later.
        _masteryRewardInfoList = apiResult.heroLevelUpList.Select(info => MasteryRewardInfoMapper.ToMasteryRewardInfo(info, apiResult.heroLevel, Loader)).ToList();

        // SetUp takes a list of object, hence the Cast<object>() copy of the typed info list.
        _scrollViewGenerator.SetUp(
            Loader.Get<GameObject>(RES_ID_UIOBJECT_MASTERYREWARDCELL),
            _masteryRewardInfoList.Cast<object>().ToList(),
            Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLLBAR));

        // Assumes each cell built from the cell prefab is a UIObject_MasteryRewardCell; each cell
        // gets the shared thumbnail prefab after creation.
        _scrollViewGenerator.ScrollCellGenerator.CellList.Cast<UIObject_MasteryRewardCell>()
            .ForEach(cell => cell.ThumbnailPrefab = thumbnailPrefab );

        //自動でスクロールしてほしいので
        SAUtility.chain(_scrollViewGenerator.ScrollViewObject.GetComponent<UIScrollView>(), scrollView =>
        {
            // The vertical offset is cell size × (index of the entry whose MasteryLv equals the
            // current hero level + 1) + the panel's soft clip height. For example, with a cell
            // size of 100, a match at index 2 and a softness of 4, the offset is 100 × 3 + 4 =
            // 304. First requires that some entry matches the current level.
            scrollView.transform.localPosition = new Vector2(scrollView.transform.localPosition.x, _scrollViewGenerator.ColmnCellSize * (_masteryRewardInfoList .Indexed().First(info => info.Value.MasteryLv == apiResult.heroLevel).Index + 1) + scrollView.panel.clipSoftness.y  );
            // Offsets the clip region by the opposite of the moved position, so the visible window
            // lines up with the scrolled content.
            scrollView.panel.clipOffset = -scrollView.transform.localPosition;
            // Marks the panel for redraw so the new clip offset takes effect.
            scrollView.panel.SetDirty();
        });

        // Waits one more frame before the framework treats initialization as finished.
        yield return null;
    }

    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
	/// UIの初期化が終わった後にコールされる
    /// </summary>
    //------------------------------------------------------------------------------------------------------------------
    protected override void UIInitEnd()
    {
        base.UIInitEnd();
    }

    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// UIの更新が行われている最中にコールされる
    /// </summary>
    //------------------------------------------------------------------------------------------------------------------
    protected override void UIUpdate()
    {
        base.UIUpdate();
    }

    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Button等にバインドして呼ばれるボタン限定なコールバック
    /// </summary>
    //------------------------------------------------------------------------------------------------------------------
    protected override void UIButtonClicked(UIButton btn)
    {
        // Buttons are told apart by their GameObject name, so renaming a button in the prefab
        // silently stops its case from matching.
        switch(btn.name)
		{
		case "btClose":
            // Closing returns to the previous page through ContentRoot; any other button name is
            // ignored.
            ContentRoot.BackPage();
			break;
		}
    }

    //------------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// ナビゲーションの設定
    /// </summary>
    //------------------------------------------------------------------------------------------------------------------
    protected override void GNaviSetting()
    {
    }
}
