/*
 * Builds and runs the horizontal gacha carousel. SetUp clones one UIObjectGacha_GachaInfo per page
 * at fixed spacing, builds one page dot per cell, centers the first cell, and subscribes a
 * per-frame handler. That handler scales and offsets each cell's box by its distance from the
 * panel center and detects when a different cell becomes centered. Slide buttons, page-div
 * selection and centering changes all end in changeCenterInfo, which stores the current cell ID,
 * asks the popit to animate, and swaps the dot sprites. The share and detail actions read the
 * currently centered cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;
using UniRx.Triggers;

/// <summary>
/// ガチャメニュー
/// </summary>
public class UIObjectGacha_GachaMenu : SACustomBehaviour
{

    /// <summary>
    /// Horizontal spacing between cells: cell i sits at x = 640 * i, so the third cell (i = 2) is
    /// at 1280.
    /// </summary>
    private const int INTERVAL_GACHAINFO = 640;

    // ガチャ情報をつらねるルート
    [SerializeField]
    private UIWrapContent _parentWrapContent = null;
    [SerializeField]
    private UICenterOnChild _centerOnChild = null;

    [SerializeField]
    private UIButton _slideLeft = null;
    [SerializeField]
    private UIButton _slideRight = null;


    [SerializeField]
    private UIPanel _parentPanel = null;

    // ガチャ情報表示テンプレ
    [SerializeField]
    private UIObjectGacha_GachaInfo _gachaCell = null;

    // ガチャ一覧
    private List<UIObjectGacha_GachaInfo> _cellList;

    // 現在のガチャ情報ID
    private int _currentCellID;
    public int CurrentCellID
    {
        get
        {
            return _currentCellID;
        }
    }

    // popIt
    [SerializeField]
    private UIObjectGacha_Popit _objPopit = null;

    [SerializeField]
    private UIGrid _pageMarkGrid = null;
    [SerializeField]
    private int _pageMarkDepth = 0;
    /// <summary>
    /// One dot per cell; the sprite name is assigned later by changeCenterInfo, not when the dot is
    /// created.
    /// </summary>
    private List<UISprite> dotSpriteList = new List<UISprite>();

    /// <summary>
    /// Holds the two dot sprites, the highlighted and the plain one, requested in SetUp.
    /// </summary>
    private SAResourceLoadHelper _loader = new SAResourceLoadHelper();

    void Start()
    {
    }

    /// <summary>
    /// Exit, Entry and IsPlayAnimation do nothing (or return false) until SetUp has created
    /// _cellList.
    /// </summary>
    public void Exit()
    {
        if (this._cellList == null)
        {
            return;
        }
        this._cellList.ForEach((c) =>
        {
            c.Exit();
        });
    }

    public void Entry()
    {
        if (this._cellList == null)
        {
            return;
        }
        this._cellList.ForEach((c) =>
        {
            c.Entry();
        });
    }

    public bool IsPlayAnimation()
    {
        if (this._cellList == null)
        {
            return false;
        }
        return this._cellList.Any((c) =>
        {
            return c.IsPlayAnimation();
        });
    }

    // 初期化処理
    public void SetUp(SAUIContentManager contentMng, API_gacha_getList.result gachaResult)
    {
        this._cellList = new List<UIObjectGacha_GachaInfo>();

        for (int i = 0; i < gachaResult.gachaPageList.Count; ++i)
        {
            var pageInfo = gachaResult.gachaPageList[i];

            var cell = CreateWork(_gachaCell.gameObject, _parentWrapContent.gameObject.transform).GetComponent<UIObjectGacha_GachaInfo>();
            this._cellList.Add(cell);
            // Ticket infos for the first and second gacha entries, or null where the entry is
            // missing; the loop index becomes the cell's ID, so IDs match positions in _cellList.
            cell.SetUp(contentMng,
                pageInfo,
                0 < pageInfo.gachaList.Count ? UIPageShop_Main.getGachaTicketInfo(pageInfo.gachaList[0], gachaResult.ticketItemList) : null,
                1 < pageInfo.gachaList.Count ? UIPageShop_Main.getGachaTicketInfo(pageInfo.gachaList[1], gachaResult.ticketItemList) : null,
                i);
            cell.transform.localPosition = new Vector3(INTERVAL_GACHAINFO * i, 0f, 0f);
        }

        this._loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_02");
        this._loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_03");

        // Removes dots from an earlier SetUp so the dot count keeps matching the cell count.
        this.dotSpriteList.ForEach((dotSprite) =>
        {
            GameObject.Destroy(dotSprite.cachedGameObject);
        });
        this.dotSpriteList.Clear();
        this._cellList.ForEach((cell) =>
        {
            var go = new GameObject("PageDot");
            var sprite = go.AddComponent<UISprite>();
            // Dots take this menu's layer and a fixed depth so they render with the rest of the
            // UI.
            sprite.cachedGameObject.layer = this.CacheGameObject.layer;
            sprite.transform.parent = this._pageMarkGrid.transform;
            sprite.transform.localScale = Vector3.one;
            sprite.depth = this._pageMarkDepth;
            dotSpriteList.Add(sprite);
        });
        this._pageMarkGrid.Reposition();

        //スライドメニューによる左右移動に合わせた表示調整
        this.UpdateAsObservable().Subscribe((_) =>
        {
            this._cellList.ForEach((cell) =>
            {
                // Distance of the cell from the panel's clip center, measured in item widths. For
                // example, wrap content at x -640, cell at 1280, clip offset 0 and itemSize 640
                // give |(-640 + 1280 - 0) / 640| = 1, so the box is scaled to 0.88 and its local y
                // becomes 30.
                var relativePosition = Mathf.Abs((this._parentWrapContent.transform.localPosition.x + cell.CacheTransform.localPosition.x
                    - this._parentPanel.clipOffset.x) / this._parentWrapContent.itemSize);
                float rScale = 1f - relativePosition * 0.12f;
                float rRot = relativePosition * 30f;
                Vector3 imgPos = cell.ObjGachaBox.transform.localPosition;
                cell.ObjGachaBox.transform.localScale = Vector3.one * rScale;
                // rRot is applied as the box's local y position, not as a rotation; z is reset to
                // 0 by the two-argument constructor.
                cell.ObjGachaBox.transform.localPosition = new Vector3(imgPos.x, rRot);
            });
            //自動スクロール処理による左右移動に合わせた表示調整
            GameObject nearestObj = _centerOnChild.centeredObject;
            // A drag that settles on a different cell is caught here: the sound plays and the dots
            // update only when the centered cell's ID differs from the stored one.
            if (nearestObj != null)
            {
                UIObjectGacha_GachaInfo info = nearestObj.GetComponent<UIObjectGacha_GachaInfo>();
                if (this._currentCellID != info.ID)
                {
                    SAAudioManager.Play("RES_ID_SE_UI_Window", false, 2f);
                    changeCenterInfo(info);
                }
            }
        });

        if (0 < this._cellList.Count)
        {
            this._centerOnChild.CenterOn(this._cellList[0].transform);
            this.changeCenterInfo(this._cellList[0]);
            // With a single cell, both slide buttons are disabled, since there is nothing to slide
            // to.
            this._slideLeft.isEnabled = this._cellList.Count != 1;
            this._slideRight.isEnabled = this._cellList.Count != 1;
        }
        else
        {
            this._slideLeft.isEnabled = false;
            this._slideRight.isEnabled = false;
        }

        this._objPopit.gameObject.SetActive(true);
    }

    public void OpenGachaDetailWebView(SAUIContentManager contentRoot)
    {
        // Requires a centered cell; the page's PAGE_DIV is appended as the pdiv query value, e.g.
        // 3 gives "?pdiv=3".
        var pageInfo = this._centerOnChild.centeredObject.GetComponent<UIObjectGacha_GachaInfo>().PageInfo;
        var url = URL_LIST.GetURL(URL_DEF.GACHA_DETAIL) + "?pdiv=" + pageInfo.PAGE_DIV.ToString();
        UIPageCommon_WebViewDialog.openDialog(contentRoot, url, null);
    }

    //左スライドメニューをおされた場合ののガチャ情報変更
    public void changeLeftInfo()
    {

        // The child array is indexed by _currentCellID, so this relies on the child order matching
        // the IDs given in SetUp; GetComponentsInChildren skips inactive children by default.
        UIObjectGacha_GachaInfo[] createList = this._centerOnChild.GetComponentsInChildren<UIObjectGacha_GachaInfo>();

        int changeIndex = this._currentCellID;

        // Wraps around: with 4 cells, moving left from ID 0 goes to index 3.
        if (this._currentCellID - 1 < 0)
        {
            changeIndex = createList.Length - 1;
        }
        else
        {
            changeIndex = this._currentCellID - 1;
        }

        var nextGacha = createList[changeIndex];
        SAAudioManager.Play("RES_ID_SE_UI_Window", false, 2f);
        _centerOnChild.CenterOn(nextGacha.transform);
        changeCenterInfo(nextGacha);
    }

    //右スライドメニューをおされた場合ののガチャ情報変更
    public void changeRightInfo()
    {

        UIObjectGacha_GachaInfo[] createList = this._centerOnChild.GetComponentsInChildren<UIObjectGacha_GachaInfo>();

        int changeIndex = this._currentCellID;

        // Wraps around: with 4 cells, moving right from ID 3 goes to index 0.
        if (this._currentCellID + 1 >= createList.Length)
        {
            changeIndex = 0;
        }
        else
        {
            changeIndex = this._currentCellID + 1;
        }
        var nextGacha = createList[changeIndex];
        SAAudioManager.Play("RES_ID_SE_UI_Window", false, 2f);
        _centerOnChild.CenterOn(nextGacha.transform);
        changeCenterInfo(nextGacha);

    }


    /// <summary>
    /// <para> ガチャの詳細へのリンクで使用した。 </para>
    /// <para>インデックスではなくサーバーに送るpidをもらい、該当する中央配置すべきガチャを開き直す</para>
    /// </summary>
    public void selectWithPageDiv(int pageDiv)
    {
        UIObjectGacha_GachaInfo[] infos = this._centerOnChild.GetComponentsInChildren<UIObjectGacha_GachaInfo>();
        // Every cell whose PAGE_DIV matches is centered in turn, so with duplicates the last match
        // wins; with no match, nothing changes.
        infos.ForEach((UIObjectGacha_GachaInfo info) =>
        {
            if (info.PageInfo.PAGE_DIV == pageDiv)
            {
                SAAudioManager.Play("RES_ID_SE_UI_Window", false, 2f);
                _centerOnChild.CenterOn(info.transform);
                changeCenterInfo(info);
            }
        });
    }

    /// <summary>
    /// ガチャ情報変更処理
    /// </summary>
    private void changeCenterInfo(UIObjectGacha_GachaInfo info)
    {
        this.changeCenterInfo(info.ID);
    }
    public void changeCenterInfo(int centerIndex)
    {

        //現在の配置済みガチャ情報を取得し、次のガチャと変更


        _currentCellID = centerIndex;
        // The popit ignores this while its entry or scroll animation is still running.
        this._objPopit.PlayScrollAnime();

        this.dotSpriteList.Indexed().ForEach((indexedSprite) =>
        {
            // The dot whose index equals the current ID gets DECO_02 and all others get DECO_03.
            string spriteName = indexedSprite.Index == _currentCellID
            ? "RES_ID_COMMONUI_DECO_02"
            : "RES_ID_COMMONUI_DECO_03";

            // Each dot waits until its sprite is loaded, so calls made before the loader finishes
            // still apply once it does.
            SAUtility.waitConditionsCompleteObservable(() => this._loader.IsLoaded(spriteName))
                .Select((_) => this._loader.Get<SAResourceManager.SpritePair>(spriteName))
                .Subscribe((spritePair) =>
                {
                    spritePair.SetSprite(indexedSprite.Value);
                    indexedSprite.Value.MakePixelPerfect();
                });
        });
    }


    public void SharePickup(SAUIContentManager contentRoot)
    {
        // The share dialog is anchored at the centered cell's share button, and its text comes
        // from getShareWord.
        var detailsBtn = this._centerOnChild.centeredObject.GetComponent<UIObjectGacha_GachaInfo>().BtnShare;
        UIPageCommon_ShareDialog.openDialog(contentRoot, detailsBtn, getShareWord(), null);
    }

    private String getShareWord()
    {
        var pageInfo = this._centerOnChild.centeredObject.GetComponent<UIObjectGacha_GachaInfo>().PageInfo;
        // Only the first gacha entry's pickups are counted and named, which matches the Take(1)
        // below.
        var cnt = 0 < pageInfo.gachaList.Count ? pageInfo.gachaList[0].pickupList.Count : 0;
        var nameList = new List<string>();
        foreach (var chara in pageInfo.gachaList.Take(1).SelectMany((gacha) => gacha.pickupList))
        {
            var charaName = chara.ITEM_NAME;
            // Drops everything up to and including the first '】', e.g. "【A】B" becomes "B"; without
            // that character IndexOf returns -1 and the whole name is kept.
            var nameStarterPos = charaName.IndexOf('】');
            charaName = charaName.Substring(nameStarterPos + 1);
            nameList.Add(charaName);
        }

        var variationList = new List<string>();
        // The template is picked by pickup count, and names fill {0}, {1} and {2} in pickup order;
        // Random.Range with ints excludes the upper bound, so any list entry can be chosen. A
        // count of 0 or 4 and above falls to the fixed default text.
        switch (cnt)
        {
            case 1:
                //１人
                variationList = new List<string>()
                {
                    "{0}が落ち込んでいます。\n何が起きた？\n\nA．\n\n#ライバルアリーナ #ピックアップ大喜利\n",
                    "{0}と結婚することになりました。\n\n一番の決め手となったのは？\n\nA．\n\n#ライバルアリーナ #ピックアップ大喜利\n"
                };
                return string.Format(variationList[UnityEngine.Random.Range(0, variationList.Count)], nameList[0]);
            case 2:
                //２人
                variationList = new List<string>()
                {
                    "セリフを入れて下さい。\n\n{0}:「」\n{1}:「」\n{0}:「」\n{1}:「」\n２人：「わかる～～ｗ」\n\n#ライバルアリーナ #ピックアップ大喜利\n",
                    "{0}は{1}に重大な隠し事をしています。\n\nその隠し事とは？\n\nA．\n\n#ライバルアリーナ #ピックアップ大喜利\n"
                };
                return string.Format(variationList[UnityEngine.Random.Range(0, variationList.Count)], nameList[0], nameList[1]);
            case 3:
                //３人
                variationList = new List<string>()
                {
                    "セリフを入れてください。\n\n{0}：「」\n{2}：「」\n{0}：「」\n{2}：「」\n{1}：「んなバカな。」\n\n#ライバルアリーナ #ピックアップ大喜利\n",
                    "{0}と{2}が{1}についてどうしても許せないこととは？\n\nA．\n\n#ライバルアリーナ #ピックアップ大喜利\n",
                    "{0}は{1}に勝つ。\n{1}は{2}に勝つ。\n{2}は{0}に勝つ。\n\nこれ、なーーんだ？\n\nA．\n\n#ライバルアリーナ #ピックアップ大喜利\n"
                };
                return string.Format(variationList[UnityEngine.Random.Range(0, variationList.Count)], nameList[0], nameList[1], nameList[2]);
            default:
                //ピックアップ無
                return "返事がない・・ただのピックアップ無しBOXのようだ・・・\n\n#ライバルアリーナ\n";
        }

    }


}
