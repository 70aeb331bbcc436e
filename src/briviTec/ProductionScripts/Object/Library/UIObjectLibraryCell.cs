/*
 * A scroll cell for one entry in a library list. It shows a padded entry number, or the cost, or
 * the speed, according to DrawMode, and shows a character thumbnail tinted by whether the
 * character was acquired or only discovered. The thumbnail is created once, when ThumbnailPrefab
 * first becomes non-null. From then on every non-null LibInfo updates the labels and the
 * thumbnail. Click handling is passed in from outside through SetButtonAction.
 */
using UnityEngine;
using System;
using UniRx;


/// <summary>
/// コメントセルを重複して出路する都合でUI系オブジェクトは持てないしコンポーネントで登録させたくないので単体指すスクリプト。
/// Parameter的な
/// </summary>
public class UIObjectLibraryCell : WeldaNex.SACustomBehaviour, IScrollableCell<object>
{

    // モード毎にView変更
    public enum DrowMode
    {
        Number,
        Cost,
        Spd,
    }

    private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";


    [SerializeField]
    private UILabel _numberLabel = null;

    [SerializeField]
    private UILabel _costLabel = null;

    [SerializeField]
    private UILabel _spdLabel = null;

    [SerializeField]
    private GameObject _numberView = null;

    [SerializeField]
    private GameObject _costView = null;

    [SerializeField]
    private GameObject _spdView = null;

    [SerializeField]
    private UISprite _undiscoverPanel = null;

    private ReactiveProperty<GameObject> _thumbnailPrefab = new ReactiveProperty<GameObject>();
    public GameObject ThumbnailPrefab
    {
        get { return _thumbnailPrefab.Value; }
        set { _thumbnailPrefab.Value = value; }
    }
    private ReactiveProperty<LibraryInfo> _libInfo = new ReactiveProperty<LibraryInfo>();
    public LibraryInfo LibInfo
    {
        get { return _libInfo.Value; }
        set { _libInfo.Value = value; }
    }

    /// <summary>
    /// The default is Number. The subscription in Awake gets this current value at once, so the
    /// views are set even if DrawMode is never assigned.
    /// </summary>
    private ReactiveProperty<DrowMode> _drawModeProperty = new ReactiveProperty<DrowMode>(DrowMode.Number);
    public DrowMode DrawMode
    {
        get { return _drawModeProperty.Value; }
        set { _drawModeProperty.Value = value; }
    }

    static readonly Color COL_ENABLE = Color.white;
    /// <summary>
    /// A dark grey with full alpha, used to show discovered but not acquired characters.
    /// </summary>
    static readonly Color COL_DISNABLE = new Color(0.3f,0.3f,0.3f);

    void IScrollableCell<object>.SetValue(object value)
    {
        _libInfo.Value = value as LibraryInfo;
    }

    object IScrollableCell<object>.GetValue()
    {
        return _libInfo.Value;
    }

    Transform IScrollableCell<object>.GetTransform()
    {
        return CacheTransform;
    }

    
    UICommonObject_CharacterThumbnail _thumbnail = null;

    void Awake()
    {
        // For each mode exactly one of the three views is active.
        _drawModeProperty.Subscribe(state =>
        {
            _numberView.SetActive(state == DrowMode.Number);
            _costView.SetActive(state == DrowMode.Cost);
            _spdView.SetActive(state == DrowMode.Spd);
        });

        // Take(1) means only the first non-null prefab builds a thumbnail. It is placed under
        // _undiscoverPanel.
        WeldaNex.IObservableExtensions.WhereNotNull(_thumbnailPrefab)
                .Take(1)
                .Do(thumbnailPrefab => 
                {
                    _thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail
                            (
                                prefab: thumbnailPrefab,
                                rootWidget: _undiscoverPanel,
                                isShowData: true,
                                buttonEnabled: true
                            );
                })
                .SelectMany(_ => WeldaNex.IObservableExtensions.WhereNotNull(_libInfo))
                .Subscribe(libInfo => 
                {
                    // Both functions ignore their argument and return a fixed color. Switching
                    // between them is what tints the whole character and frame.
                    Func<CharacterThumbnailInfo, Color> serantcol = (info) =>
                    {
                        return COL_ENABLE;
                    };
                    Func<CharacterThumbnailInfo, Color> serantblack = (info) =>
                    {
                        return COL_DISNABLE;
                    };

                    // A width of 4 with zero padding turns 7 into "0007", while 12345 stays
                    // "12345".
                    _numberLabel.text = libInfo.LibNumber.ToString().PadLeft(4,'0');
                    _costLabel.text = (libInfo.ServantData!=null)?libInfo.ServantData.COST.ToString():"--";
                    // SPD holds tenths. For example, 123 shows as "12.3" and 50 as "5.0". A
                    // missing ServantData shows "--", the same as the cost label.
                    _spdLabel.text = (libInfo.ServantData!=null)?(libInfo.ServantData.SPD/10).ToString() + "." + (libInfo.ServantData.SPD%10):"--";
                    _thumbnail.gameObject.SetActive(true);
                    switch(libInfo.GetDiv)
                    {
                        case UIPageOther_Library.GET_DIV.ACQUISITION:
                            _thumbnail.ChangeCharacterColorFunction = serantcol;
                            _thumbnail.ChangeFrameColorFunction = serantcol;
                            _thumbnail.CharacterInfo = libInfo.ServantData.ThumbnailInfo;
                            break;
                        case UIPageOther_Library.GET_DIV.DISCOVERY:
                            _thumbnail.ChangeCharacterColorFunction = serantblack;
                            _thumbnail.ChangeFrameColorFunction = serantblack;
                            _thumbnail.CharacterInfo = libInfo.ServantData.ThumbnailInfo;
                            break;
                        // Any GetDiv other than the two handled values hides the thumbnail and
                        // leaves its previous CharacterInfo unchanged.
                        default:
                            _thumbnail.gameObject.SetActive(false);
                            break;
                    }
                });

    }
    /// <summary>
    /// This has an effect only after the thumbnail exists, that is after ThumbnailPrefab has been
    /// set. An earlier call is silently dropped, and nothing reapplies it.
    /// </summary>
    public void SetButtonAction(System.Action<CharacterThumbnailInfo> buttonAction)
    {
        if(_thumbnail != null)
        {
            _thumbnail.OnClick = buttonAction;
        }
    }


}
