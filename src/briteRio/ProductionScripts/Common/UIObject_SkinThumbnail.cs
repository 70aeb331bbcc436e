/*
 * A scroll-list cell that shows one skin, either as an owned item or as a shop entry priced in
 * tickets. Nothing is built until ThumbnailPrefab first gets a non-null value. Then the character
 * thumbnail is created once, and the cell follows every non-null SkinInfo after that. SkinInfo can
 * be set before or after the prefab: ReactiveProperty sends its current value to new subscribers,
 * so a value set earlier is still shown. The scroll view reads and writes the data through the
 * IScrollableCell members. Clicks go out through OnClickThumbnailObservable.
 */
using System;
using UnityEngine;
using System.Linq;
using UniRx;

/// <summary>
/// メニューのスキン用のマシにセル
/// </summary>
public class UIObject_SkinThumbnail : WeldaNex.SACustomBehaviour, IScrollableCell<object>
{
    [SerializeField]
    private UIWidget _thumbnailRoot = null;  // サムネの親

    [SerializeField]
    private GameObject _ownerModeView = null;
    [SerializeField]
    private GameObject _eventOnlyMark = null; // イベント限定の旗
    [SerializeField]
    private GameObject _spColorMark = null; // スペシャルカラー実装済みの旗
    [SerializeField]
    private GameObject _originalMark = null; // 神霊絆礼装専用画像の旗

    [SerializeField]
    private GameObject _shopModeView = null;
    [SerializeField]
    private UILabel _labelLimited = null; // 「期限あり」のラベル
    [SerializeField]
    private UISprite _ticketSprite = null; // チケット用画像
    [SerializeField]
    private UILabel _ticketLabel = null; // チケット名とその個数
    [SerializeField]
    private UILabel _labelLimitDate = null; // 期限ラベル

    /// <summary>
    /// Stays null until the first non-null ThumbnailPrefab arrives, so the SkinInfo handler only
    /// runs once it exists.
    /// </summary>
    UICommonObject_CharacterThumbnail _thumbnail = null;

    private ReactiveProperty<GameObject> _thumbnailPrefab = new ReactiveProperty<GameObject>();
    public GameObject ThumbnailPrefab
    {
        get { return _thumbnailPrefab.Value; }
        set { _thumbnailPrefab.Value = value; }
    }



    private ReactiveProperty<SkinShopInfo> _skinInfo = new ReactiveProperty<SkinShopInfo>();
    public SkinShopInfo SkinInfo
    {
        get { return _skinInfo.Value; }
        set { _skinInfo.Value = value; }
    }

    /// <summary>
    /// A value that is not a SkinShopInfo becomes null, which the WhereNotNull filter in Awake
    /// skips, so the cell keeps showing its previous skin.
    /// </summary>
    void IScrollableCell<object>.SetValue(object value)
    {
        _skinInfo.Value = value as SkinShopInfo;
    }

    object IScrollableCell<object>.GetValue()
    {
        return _skinInfo.Value;
    }

    Transform IScrollableCell<object>.GetTransform()
    {
        return CacheTransform;
    }

    private UniRx.Subject<SkinShopInfo> _onClickThumbnailSubject = new UniRx.Subject<SkinShopInfo>();
    /// <summary>
    /// サムネイルを押した時に通知する
    /// </summary>
    public IObservable<SkinShopInfo> OnClickThumbnailObservable { get { return _onClickThumbnailSubject; } }


    void Awake()
    {
        // Holds the ticket-sprite subscription for the skin now shown. It is captured by the
        // lambda below and replaced on every new SkinInfo.
        CompositeDisposable disposable = null;

        // Take(1) means a later change of ThumbnailPrefab is ignored, so at most one thumbnail is
        // created per cell.
        WeldaNex.IObservableExtensions.WhereNotNull(_thumbnailPrefab)
            .Take(1)
            .Do(thumbnailPrefab =>
            {
                _thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail
                        (
                            prefab: thumbnailPrefab,
                            rootWidget: _thumbnailRoot,
                            isShowData: true,
                            buttonEnabled: true
                        );
                // The argument from the thumbnail is ignored. Subscribers get whatever SkinInfo
                // the cell holds at click time, so a recycled cell reports its current skin.
                _thumbnail.OnClick = info =>
                {
                    _onClickThumbnailSubject.OnNext(_skinInfo.Value);
                };
            })
            .SelectMany(_ => WeldaNex.IObservableExtensions.WhereNotNull(_skinInfo))
            .Subscribe(skinInfo =>
            {
                // 前回データを破棄してから
                if (disposable != null)
                {
                    // Disposing the previous skin's ticket-sprite load stops a late load from
                    // overwriting the sprite of the skin now shown.
                    disposable.Dispose();
                    disposable = null;
                }
                disposable = new CompositeDisposable();

                _thumbnail.CharacterInfo = skinInfo.ThumbnailInfo;

                // The owner view and the shop view are never both active. The three marks are used
                // only in owner mode, where at most one matches IconDiv.
                _ownerModeView.SetActive(skinInfo.HasItem);
                _shopModeView.SetActive(!skinInfo.HasItem);
                if (skinInfo.HasItem)
                {
                    _eventOnlyMark.SetActive(skinInfo.IconDiv == SkinShopInfo.SkinIconDiv.EVENT_ONLY);
                    _spColorMark.SetActive(skinInfo.IconDiv == SkinShopInfo.SkinIconDiv.SP_COLOR);
                    _originalMark.SetActive(skinInfo.IconDiv == SkinShopInfo.SkinIconDiv.ORIGINAL);
                }
                else
                {
                    _eventOnlyMark.SetActive(false);
                    _spColorMark.SetActive(false);
                    _originalMark.SetActive(false);
                    // チケット画像を読み込む
                    skinInfo.GetCacheTicketSpritePairObservable()
                            .Subscribe(spritePair => spritePair.SetSprite(_ticketSprite))
                            .AddTo(disposable);
                    // For example, item name "T", amount 3 and unit "u" give "T 3u". There is no
                    // space between the amount and the unit.
                    _ticketLabel.text = skinInfo.TicketItemName + " " + skinInfo.TicketAmount + skinInfo.TicketUnitName;
                    // SkinShopInfoMapper stores DateTime.MaxValue when the server sends no
                    // END_DATE. Only a year other than that maximum counts as a real deadline,
                    // which shows the "limited" label and the formatted date.
                    bool isInLimit = skinInfo.EndDate.Year != System.DateTime.MaxValue.Year;
                    _labelLimited.gameObject.SetActive(isInLimit);
                    _labelLimitDate.text = isInLimit ? skinInfo.EndDate.ToString("yyyy年MM月dd日\nHH:mm:ss まで") : "期限無し";
                }
            });
    }

}
