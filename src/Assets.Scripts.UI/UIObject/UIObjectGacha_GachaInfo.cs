/*
 * Fills one gacha page cell of the menu. SetUp stores the page and its two ticket infos, sets the
 * title, detail, period and button labels at once, and queues texture, icon and thumbnail-prefab
 * loads. A deferred callback runs once both the content manager and this cell's own loader finish;
 * it clones one pickup servant per pickup of the first gacha entry, assigns the box textures and
 * sets the ticket icons. Entry, Exit and IsPlayAnimation forward to the info board, and the menu
 * reads ID, PageInfo, ObjGachaBox and BtnShare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;

public class UIObjectGacha_GachaInfo : SACustomBehaviour
{
    [SerializeField]
    private UILabel _labelGachaTitle = null;

    [SerializeField]
    private UILabel _labelGachaInfo = null;

    [SerializeField]
    private UILabel _labelGachaPeriod = null;


    [SerializeField]
    private UIObjectGacha_PickupServant _pickup = null;

    [SerializeField]
    private GameObject _pickupeRoot = null;

    [SerializeField]
    private UIGrid _pickupCreatureRoot = null;

    [SerializeField]
    private UITexture _texGachaTop = null;

    [SerializeField]
    private UITexture _texGachaBottom = null;

    [SerializeField]
    private GameObject _objGachaBox = null;

    [SerializeField]
    private UIObjectGacha_GachaInfoBoard _infoBoard = null;


    [SerializeField]
    private UILabel _labelButtonPlay1 = null;
    [SerializeField]
    private UILabel _labelTicketPlay1 = null;
    [SerializeField]
    private UISprite _ticketSpritePlay1 = null;

    [SerializeField]
    private UILabel _labelButtonPlay6 = null;
    [SerializeField]
    private UILabel _labelTicketPlay6 = null;
    [SerializeField]
    private UISprite _ticketSpritePlay6 = null;

    [SerializeField]
    private UILabel _labelButtonPlay1_Once = null;
    [SerializeField]
    private UILabel _labelTicketPlay1_Once = null;
    [SerializeField]
    private UISprite _ticketSpritePlay1_Once = null;

    [SerializeField]
    private GameObject _btSetRoot = null;
    [SerializeField]
    private GameObject _btSetOnceRoot = null;
    [SerializeField]
    private GameObject _requireItemViewRoot = null;
    [SerializeField]
    private UISprite _requireItemSprite = null;
    [SerializeField]
    private UILabel _requireItemNumLabel = null;

    [SerializeField]
    private GameObject _btnShare = null;

    private API_gacha_getList.gachaPage _pageInfo;
    /// <summary>
    /// Ticket info for gachaList[0], which drives the play-1 and single-button labels and icons;
    /// _ticketInfo6 belongs to gachaList[1].
    /// </summary>
    private API_gacha_getList.ticketInfo _ticketInfo1;
    private API_gacha_getList.ticketInfo _ticketInfo6;
    private bool _isActiceShareButton;

    private SAResourceLoadHelper _loader;

    public GameObject ObjGachaBox
    {
        get { return _objGachaBox; }
    }

    public API_gacha_getList.gachaPage PageInfo
    {
        get { return _pageInfo; }
    }

    private List<UIObjectGacha_PickupServant> _pickupList = new List<UIObjectGacha_PickupServant>();
    /// <summary>
    /// Index this cell was given by the menu's SetUp; the menu compares it with its current cell ID
    /// and uses it as the page-dot index.
    /// </summary>
    private int _id;

    public int ID
    {
        get { return _id; }
    }

    public GameObject BtnShare
    {
        get
        {
            return _btnShare;
        }
    }

    //初期値設定処理
    public void SetUp(SAUIContentManager contentMng, API_gacha_getList.gachaPage pageInfo, API_gacha_getList.ticketInfo ticketInfo1, API_gacha_getList.ticketInfo ticketInfo6, int id)
    {
        // A fresh loader per SetUp holds only the thumbnail prefab, which is read back in the
        // deferred callback and handed to every pickup clone.
        this._loader = new SAResourceLoadHelper();
        this._loader.Request<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");


        _pageInfo = pageInfo;
        _ticketInfo1 = ticketInfo1;
        _ticketInfo6 = ticketInfo6;

        // Both dates come from the first gacha entry only and stay null when the page has no
        // entries, which sends the period label to the no-limit text.
        var startDate = 0 < _pageInfo.gachaList.Count ? _pageInfo.gachaList[0].START_DATE : null;
        var endDate = 0 < _pageInfo.gachaList.Count ? _pageInfo.gachaList[0].END_DATE : null;

        _id = id;

        _labelGachaTitle.text = _pageInfo.GACHA_NAME;
        _labelGachaInfo.text = _pageInfo.DETAIL;

        string boxImgID = _pageInfo.OBJECT_FILE_PATH;
        // The key suffix picks the image: "_CLOSE" later becomes the top texture and "_BOX" the
        // bottom one.
        contentMng.LoadRequest<Texture2D>("RES_ID_I" + boxImgID + "_CLOSE");
        contentMng.LoadRequest<Texture2D>("RES_ID_I" + boxImgID + "_BOX");


        // A second ticket info means a second gacha entry exists, so the two-button set is shown;
        // otherwise only the single-button set is shown.
        _btSetRoot.SetActive(_ticketInfo6 != null);
        _btSetOnceRoot.SetActive(_ticketInfo6 == null);

        _isActiceShareButton = true;
        _btnShare.SetActive(_isActiceShareButton);


        if (_ticketInfo1 != null)
        {
            contentMng.LoadRequest<SAResourceManager.SpritePair>("RES_ID_I" + _ticketInfo1.FILE_PATH + "_ICON");
        }
        if (_ticketInfo6 != null)
        {
            contentMng.LoadRequest<SAResourceManager.SpritePair>("RES_ID_I" + _ticketInfo6.FILE_PATH + "_ICON");
        }


        //終了日時が設定されていなかったらずっと使えるガチャ
        if (startDate != null && endDate != null)
        {
            // Takes characters 5–6 and 8–15 of each date string, so each string must be at least
            // 16 characters long or Substring throws.
            _labelGachaPeriod.text = "期間 " + startDate.Substring(5, 2) + "/" + startDate.Substring(8, 8) + "～" + endDate.Substring(5, 2) + "/" + endDate.Substring(8, 8);
        }
        else
        {
            _labelGachaPeriod.text = "無期限";
        }

        // ピックアップサーバントがいない場合はPickupのルートを非表示にして下の官位を無理やり上に埋める
        if (_pageInfo.gachaList.Count == 0 || _pageInfo.gachaList[0].pickupList.Count == 0)
        {
            _pickupeRoot.gameObject.SetActive(false);
        }

        // Everything below needs loaded resources, so it waits until the helper's prefab request
        // and the content manager's texture and icon requests all report load end.
        SAUtility.waitConditionsComplete(() =>
        {
            return this._loader.IsLoadEnd && contentMng.IsLoadEnd;
        }, () =>
        {
            // The count check sits in the loop condition, so a page with no gacha entries runs
            // zero iterations instead of indexing gachaList[0].
            for (int i = 0; 0 < _pageInfo.gachaList.Count && i < _pageInfo.gachaList[0].pickupList.Count; ++i)
            {
                // Each clone gets the prefab and character info; the servant builds its thumbnail
                // only once both are set.
                var pickup = CreateWork(_pickup.gameObject, _pickupCreatureRoot.gameObject.transform).GetComponent<UIObjectGacha_PickupServant>();

                pickup.CellPrefab = _loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
                pickup.CharaInfo = _pageInfo.gachaList[0].pickupList[i];
            }
            // Lays out the grid after all clones are added so they line up.
            _pickupCreatureRoot.Reposition();

            // ガチャ画像設定
            _texGachaTop.mainTexture = contentMng.GetResource<Texture2D>("RES_ID_I" + boxImgID + "_CLOSE");
            _texGachaBottom.mainTexture = contentMng.GetResource<Texture2D>("RES_ID_I" + boxImgID + "_BOX");


            if (ticketInfo1 != null)
            {
                // When the first ticket's file path equals this specific value, the required-item
                // view is hidden; its icon is still assigned below.
                if (ticketInfo1.FILE_PATH == "40500001")
                {
                    _requireItemViewRoot.SetActive(false);
                }


                // One icon is applied to three sprites: the inner chain passes it to the
                // single-button sprite, the outer chain to the required-item sprite, and the final
                // SetSprite call on the outer chain's result applies it to the play-1 sprite.
                SAUtility.chain(
                    SAUtility.chain(
                        contentMng.GetResource<SAResourceManager.SpritePair>("RES_ID_I" + ticketInfo1.FILE_PATH + "_ICON"),
                        (SAResourceManager.SpritePair spritePair) =>
                        {
                            spritePair.SetSprite(this._ticketSpritePlay1_Once);
                        }),
                    (SAResourceManager.SpritePair spritePair) =>
                    {
                        spritePair.SetSprite(this._requireItemSprite);
                    })
                    .SetSprite(this._ticketSpritePlay1);
            }
            if (ticketInfo6 != null)
            {
                contentMng.GetResource<SAResourceManager.SpritePair>("RES_ID_I" + ticketInfo6.FILE_PATH + "_ICON")
                    .SetSprite(this._ticketSpritePlay6);
            }
        });

        // These labels are set synchronously, before the deferred callback runs, and rely on
        // _ticketInfo1 being non-null whenever the page has a first gacha entry.
        if (0 < pageInfo.gachaList.Count)
        {
            _labelTicketPlay1.text = pageInfo.gachaList[0].TICKET_NUM + _ticketInfo1.UNIT_NAME;
            _labelButtonPlay1.text = pageInfo.gachaList[0].BUTTON_TITLE;

            _labelTicketPlay1_Once.text = pageInfo.gachaList[0].TICKET_NUM + _ticketInfo1.UNIT_NAME;
            _labelButtonPlay1_Once.text = pageInfo.gachaList[0].BUTTON_TITLE;
            _requireItemNumLabel.text = _ticketInfo1.AMOUNT + _ticketInfo1.UNIT_NAME;
        }
        // A second entry labels the six-play button from _ticketInfo6; pages with one entry leave
        // those labels untouched.
        if (1 < pageInfo.gachaList.Count)
        {
            _labelTicketPlay6.text = pageInfo.gachaList[1].TICKET_NUM + _ticketInfo6.UNIT_NAME;
            _labelButtonPlay6.text = pageInfo.gachaList[1].BUTTON_TITLE;
        }
    }

    public void Comeback()
    {
    }

    public void Entry()
    {
        _infoBoard.Entry();
    }

    public void Exit()
    {
        _infoBoard.Exit();
    }

    /// <summary>
    /// The menu polls this through its own IsPlayAnimation.
    /// </summary>
    public bool IsPlayAnimation()
    {
        return _infoBoard.IsPlayAnimation();
    }
}
