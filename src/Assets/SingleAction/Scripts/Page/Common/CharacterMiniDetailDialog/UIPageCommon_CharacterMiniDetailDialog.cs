/*
 * Dialog page that shows a character's mini detail. The static OpenDialog packs a
 * CharacterMiniDetailInfo and a thumbnail prefab into a Sender and asks the content manager to
 * open the page. OnShowStart later reads that Sender back to build the thumbnail and fill the
 * labels and sprites. The two steps share data only through the Sender, so OnShowStart depends on
 * the opener having supplied both values. The close button returns to the previous page.
 */
using System.Collections;
using WeldaNex;
using UnityEngine;

/// <summary>
/// UIPageCommon_CharacterMiniDetailDialog
/// </summary>
public class UIPageCommon_CharacterMiniDetailDialog : UIAnimatorPageAppBase
{
    /// <summary>
    /// キャラサムネイルの追加オブジェクトを配置するルート
    /// </summary>
    [SerializeField]
    public UIWidget _thumbnailRootWidget;
    /// <summary>
    /// キャラ名ラベル
    /// </summary>
    [SerializeField]
    public UILabel _nameLabel;
    /// <summary>
    /// チャージスキル
    /// </summary>
    [SerializeField]
    public UILabel _chargeSkillLabel;
    /// <summary>
    /// 特技１
    /// </summary>
    [SerializeField]
    public UILabel _ability1Label;
    /// <summary>
    /// 特技２
    /// </summary>
    [SerializeField]
    public UILabel _ability2Label;
    /// <summary>
    /// ステータス異常
    /// </summary>
    [SerializeField]
    public UILabel _statusLabel;
    /// <summary>
    /// ATK
    /// </summary>
    [SerializeField]
    public UILabel _atkLabel;
    /// <summary>
    /// SPD
    /// </summary>
    [SerializeField]
    public UILabel _spdLabel;
    /// <summary>
    /// HP
    /// </summary>
    [SerializeField]
    public UILabel _hpLabel;
    /// <summary>
    /// コスト
    /// </summary>
    [SerializeField]
    public UILabel _costLabel;
    /// <summary>
    /// コストタイプ
    /// </summary>
    [SerializeField]
    public UILabel _costTypeLabel;
    /// <summary>
    /// 種族
    /// </summary>
    [SerializeField]
    public UILabel _characterRaceLabel;
    /// <summary>
    /// 属性アイコン
    /// </summary>
    [SerializeField]
    public UISprite _spriteAttribute;
    /// <summary>
    /// Skinアイコン
    /// </summary>
    [SerializeField]
    public UISprite _spriteSkin;
    /// <summary>
    /// キャラサムネイル
    /// </summary>
    private UICommonObject_CharacterThumbnail _thumbnail;
    /// <summary>
    /// Arguments handed over by the opener. OnShowStart sets this before reading any of it.
    /// </summary>
    private UIPageCommon_CharacterMiniDetailDialog.Sender _sender;

    /// <summary>
    /// OnShowStart
    /// </summary>
    protected override void OnShowStart()
    {
        base.OnShowStart();

        this._sender = GetSenderObject<UIPageCommon_CharacterMiniDetailDialog.Sender>();

        // The thumbnail is created under _thumbnailRootWidget from the prefab in the Sender. It
        // then gets the same thumbnail info the mapper was given.
        this._thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(this._sender.ThumbnailPrefab, this._thumbnailRootWidget, false, false, false, false, false, true);
        this._thumbnail.CharacterInfo = this._sender.CharacterMiniDetailInfo.CharacterThumbnailInfo;

        this._nameLabel.text = this._sender.CharacterMiniDetailInfo.CharacterThumbnailInfo.CharaName;
        // The name moves right when the skin icon is shown: x is -78 with a skin and -120 without,
        // and y stays at 180.
        Vector2 nameLabelPosition = new Vector2(this._sender.CharacterMiniDetailInfo.IsSkin ? -78f : -120f, 180f);
        this._nameLabel.transform.localPosition = nameLabelPosition;
        this._chargeSkillLabel.text = this._sender.CharacterMiniDetailInfo.ChargeSkillText;
        this._ability1Label.text = this._sender.CharacterMiniDetailInfo.Ability1Text;
        this._ability2Label.text = this._sender.CharacterMiniDetailInfo.Ability2Text;
        this._statusLabel.text = this._sender.CharacterMiniDetailInfo.StatusErrorText;
        this._atkLabel.text = this._sender.CharacterMiniDetailInfo.CharacterThumbnailInfo.Atk.ToString();
        // Spd is held in tenths, so integer division and remainder turn 123 into "12.3" and 40
        // into "4.0".
        this._spdLabel.text = string.Concat((this._sender.CharacterMiniDetailInfo.Spd / 10), ".", (this._sender.CharacterMiniDetailInfo.Spd % 10));
        this._hpLabel.text = this._sender.CharacterMiniDetailInfo.CharacterThumbnailInfo.HP.ToString();
        this._costLabel.text = this._sender.CharacterMiniDetailInfo.Cost.ToString();
        this._characterRaceLabel.text = this._sender.CharacterMiniDetailInfo.CharacterRaceText;
        this._costTypeLabel.text = this._sender.CharacterMiniDetailInfo.CostTypeText;
        // The attribute code is zero-padded to two digits to pick the sprite, so attribute 3
        // selects the name ending in "_03".
        this._spriteAttribute.spriteName = string.Concat("MaingameScreen_ico_attribute_", string.Format("{0:D2}", this._sender.CharacterMiniDetailInfo.Attribute));
        // The skin icon is shown only when the mapper saw a SKIN_ITEM_CODE above zero, which
        // matches the name offset chosen above.
        this._spriteSkin.gameObject.SetActive(this._sender.CharacterMiniDetailInfo.IsSkin);
    }

    /// <summary>
    /// UIの初期化
    /// </summary>
    protected override IEnumerator UIInit()
    {
        // Nothing to prepare here, because the content is filled in OnShowStart.
        yield return null;
    }

    /// <summary>
    /// Gナビ設定
    /// </summary>
    protected override void GNaviSetting ()
    {
    }

    /// <summary>
    /// ボタン押下時のコールバック.
    /// </summary>
    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            // 閉じる
            case "CloseButton":
                // Returns to the page that was open before this dialog.
                this.ContentRoot.BackPage();
                break;
        }
    }

    /// <summary>
    /// ダイアログを開く
    /// </summary>
    public static bool OpenDialog (SAUIContentManager mng, CharacterMiniDetailInfo characterInfo, GameObject thumbnailPrefab)
    {
        // A manager that is an SAUIOverFrameManager opens the dialog over the current frame. Any
        // other manager uses a plain PageOpen. The returned flag reports whether the page opened.
        var overFrameManager = mng as SAUIOverFrameManager;
        bool isSuccessPageOpen = false;

        var sender = new UIPageCommon_CharacterMiniDetailDialog.Sender
        {
            CharacterMiniDetailInfo = characterInfo,
            ThumbnailPrefab = thumbnailPrefab
        };

        if(overFrameManager != null) {
            isSuccessPageOpen = overFrameManager.PageOpenOverFrame("RES_ID_UIPAGECOMMON_CHARACTERMINIDETAILDIALOG", sender);
        } else {
            isSuccessPageOpen = mng.PageOpen("RES_ID_UIPAGECOMMON_CHARACTERMINIDETAILDIALOG", sender, true);
        }


        return isSuccessPageOpen;
    }

    /// <summary>
    /// 画面表示引数クラス
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        /// <summary>
        /// キャラクターオブジェクト
        /// </summary>
        public CharacterMiniDetailInfo CharacterMiniDetailInfo {
            set;
            get;
        }
        /// <summary>
        /// サムネイル
        /// </summary>
        public GameObject ThumbnailPrefab {
            set;
            get;
        }
    }
}
