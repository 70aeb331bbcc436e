/*
 * Shows one servant as a reusable scroll cell: a lazily built character thumbnail, a footer with
 * cost or speed (or a count in count mode), and selected, cost-over, remove, other and limit-date
 * marks. SetUp, SetUpServant, SetUpServantCount and SetValue all store the servant in
 * _servantProperty. The subscription made in Start reacts to each change: it builds the thumbnail
 * once CellPrefab is set, rewrites the footer, reapplies the remembered cost or speed view and
 * raises inScreenEvent. Until CellPrefab and a servant are both set the thumbnail is null, so
 * members that use it do nothing or, in SetDrawParameter, require it.
 */
using UnityEngine;
using System;
using WeldaNex;
using UniRx;

/// <summary>
/// 武将まわりの情報
/// </summary>
public class UIObjectCommon_ServantIcon : SACustomBehaviour, IScrollableCell<object>
{
    /* Interface */
    void IScrollableCell<object>.SetValue(object value)
    {
        // Any non-null value that is not a ParsedData_ServantUniq throws InvalidCastException;
        // null passes and shows the placeholder frame.
        SetUpServant((ParsedData_ServantUniq)value);
    }

    object IScrollableCell<object>.GetValue()
    {
        return _servantProperty.Value;
    }

    Transform IScrollableCell<object>.GetTransform()
    {
        return this.CacheTransform;
    }

    /* MonoBehaviourなど */

    [SerializeField]
    private GameObject _footerInfo;   //武将情報
    [SerializeField]
    private UILabel    _costLabel;    //武将短縮コスト
    [SerializeField]
    private UILabel    _speedLabel;   //武将短縮速度
    [SerializeField]
    private UILabel    _countLabel;   //数え上げる用

    [SerializeField]
    private GameObject _ObjCostInfo; //Objectを非アクティブにすることで調整する。本来はListのリファクタリングすればいい話

    [SerializeField]
    private GameObject _ObjSpdInfo;

    [SerializeField]
    private GameObject _ObjUnderBar;

    [SerializeField]
    private GameObject _ObjCountInfo;

    [SerializeField]
    private GameObject _costInfoRoot;

    [SerializeField]
    private UISprite _iconSelected;

    [SerializeField]
    private UISprite _iconCostOver;

    [SerializeField]
    private GameObject _objThumbnail; //CharacterThumbnailを表示するObject
    [SerializeField]
    private GameObject _objFrame; //Objectなしの場合にCharacterThumbnailの代わりに表示するFrame
    [SerializeField]
    private UILabel _labelRemove; //Removeという文字
    [SerializeField]
    private UILabel _labelOther; //Otherという文字列
    [SerializeField]
    private UILabel _labelLimitDate; //LimitDateの文字列

    //定額キャラのテキストカラー
    private static readonly Color COL_ENABLE = Color.white;
    /// <summary>
    /// setButtonActive(false) applies this gray to character and frame alike; white restores the
    /// normal look.
    /// </summary>
    private static readonly Color COL_DESNABLE = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// ReactiveProperty replays its current value to a new subscriber, so a servant set before
    /// Start is still drawn once Start runs.
    /// </summary>
    private void Start()
    {
        IDisposable loadSpriteDisposable = null;
        _servantProperty.Subscribe(zipedValue =>
            {
                //値が変わったら再描画する
                if(zipedValue != null)
                {
                    if(loadSpriteDisposable != null)
                    {
                        loadSpriteDisposable.Dispose();
                    }

                    // _cell is filtered to non-null, so the thumbnail appears as soon as
                    // CellPrefab is assigned, before or after the servant; the _thumbnail check
                    // keeps it to one instance.
                    _cell.WhereNotNull().Subscribe(zipedValue2 =>
                    {
                        //Thumbnailの生成
                        if(_thumbnail == null)
                        {
                            // The first thumbnail takes ChrInfo of the servant captured here;
                            // later servants reach it through ThumbnailInfo in SetUpServant.
                            UIWidget placeHolder = _objThumbnail.GetComponent<UIWidget>();
                            //ここではじめて生成する
                            _thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(zipedValue2, placeHolder, false, false, true, false, false, true);

                            //コストダウン情報情報確認画面でだけ描画する必要がある情報
                            _thumbnail.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(zipedValue.ChrInfo);
                        }
                    });

                    _footerInfo.SetActive(true);

                    setFooterInfo(zipedValue);
                    // Count mode keeps its own layout, so the cost/speed toggle is reapplied only
                    // outside it, restoring whichever view was last chosen.
                    if(!_isCountView)
                    {
                        if(_isCostView)
                        {
                            ChangeCostInfo();
                        }
                        else
                        {
                            ChangeSpeedInfo();
                        }
                    }
                }

                // Raised after every value change, null included.
                if(inScreenEvent != null)
                    inScreenEvent(this, System.EventArgs.Empty);
            
            });
    }
    public event System.EventHandler inScreenEvent;

    /// <summary>
    /// A null servant shows "-" for both values. Speed is stored in tenths: SPD 125 gives "12.5",
    /// SPD 7 gives "0.7". Cost is rewritten only when TargetHeroID is positive; otherwise the label
    /// keeps its previous text.
    /// </summary>
    private void setFooterInfo(ParsedData_ServantUniq zipedValue)
    {
        if(zipedValue == null)
        {
            _costLabel.text  = "-";
            _speedLabel.text = "-";
            return;
        }

        //武将の表示
        if(zipedValue.TargetHeroID > 0)
        {
            //コストの表示
            switch(zipedValue.AffinityType)
            {
            // NGUI color markup: the affinity cost is tinted and marked ◎ or ◯, with [-] closing
            // the color.
            case AppDefine.FORMATION.GREAT_AFFINITY:
                _costLabel.text = "[ffb400]" + zipedValue.AffinityCost + " ◎[-]";
                break;
            case AppDefine.FORMATION.GOOD_AFFINITY:
                _costLabel.text = "[ff8c8c]" + zipedValue.AffinityCost + " ◯[-]";
                break;
            default:
                _costLabel.text = zipedValue.COST.ToString();
                break;
            }
        }

        //速さの表示
        _speedLabel.text = (zipedValue.SPD / 10) + "." + zipedValue.SPD % 10;

        // Reactivated for any non-null servant, even when its text was not rewritten.
        _costLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// ボタンを非活性にする
    /// </summary>
    public void setButtonActive(bool flag)
    {
        System.Func<CharacterThumbnailInfo, Color> changeColorFunc = info =>
        {
            return flag ? COL_ENABLE : COL_DESNABLE;
        };
        // Without a thumbnail the call has no effect and the state is not remembered, so a
        // thumbnail created later does not get these color functions.
        if(_thumbnail != null)
        {
            _thumbnail.ChangeCharacterColorFunction = changeColorFunc;
            _thumbnail.ChangeFrameColorFunction = changeColorFunc;
            _thumbnail.UpdateColor();
        }
    }

    public UIDataServantCellInfo CellInfo
    {
        get			
        {
            return _cellInfo.Value;
        }
        
    }

    public ParsedData_ServantUniq ServantUniq
    {
        get			
        {
            return _servantProperty.Value;
        }
    }

    public bool IsSelected
	{
        get			
        {
            return _isSelected;
        }
    }

	private bool _isSelected = false;

	public void SetSelectedIcon(bool isSelected)
	{
		_isSelected = isSelected;
		_iconSelected.gameObject.SetActive(isSelected);
	}

	public void SetCostOverIcon(bool isCostOver)
	{
		_iconCostOver.gameObject.SetActive(isCostOver);
	}

	#region Property
    /// <summary>
    /// Feeding _cell triggers thumbnail creation in the Start subscription for the current non-null
    /// servant.
    /// </summary>
    public GameObject CellPrefab
    {
        set
        {
            _cell.Value = value;
        }
    }

    public SAResourceLoadHelper Loader
    {
        set
        {
            _loader = value;
        }
        get			
        {
            return _loader;
        }
    }

    public UICommonObject_CharacterThumbnail CharaThumbnail
    {
        get			
        {
            return _thumbnail;
        }
    }

    public GameObject ObjThumbnail
    {
        get			
        {
            return _objThumbnail;
        }
    }

    public bool ShowRemoveLabel
    {
        set			
        {
            _labelRemove.gameObject.SetActive(value);
        }
        get
        {
            return _labelRemove.gameObject.activeSelf;
        }
    }

    public bool ShowOtherLabel
    {
        set			
        {
            _labelOther.gameObject.SetActive(value);
        }
        get			
        {
            return _labelOther.gameObject.activeSelf;
        }
    }

    public string SetOtherLabelText
    {
        set			
        {
            _labelOther.text = value;
        }
        get			
        {
            return _labelOther.text;
        }
    }

	#endregion

    #region UIDataSetter

    /// <summary>
    /// cellInfo must be non-null, since its Servant is read right after it is stored.
    /// </summary>
    public void SetUp(UIDataServantCellInfo cellInfo, bool dispCostInfo = true, bool dispParameterInfo = true)
    {
        _cellInfo.Value = cellInfo;
        SetUpServant(cellInfo.Servant, dispCostInfo, dispParameterInfo);
    }

    /// <summary>
    /// The servant is stored first so the Start subscription redraws, then the thumbnail is updated
    /// directly. A null servant hides the thumbnail, shows the placeholder frame and forces the
    /// cost root visible, so dispCostInfo only applies to a real servant.
    /// </summary>
    public void SetUpServant(ParsedData_ServantUniq servantUniq, bool dispCostInfo = true, bool dispParameterInfo = true)
    {
        _servantProperty.Value = servantUniq;

        if(_thumbnail != null)
        {
            if(servantUniq != null)
            {
                _objThumbnail.SetActive(true);

                _thumbnail.CharacterInfo = servantUniq.ThumbnailInfo;
            }
            else
            {
                _objThumbnail.SetActive(false);
            }
        }

        if(servantUniq != null)
        {
            _objFrame.SetActive(false);
            _costInfoRoot.SetActive(dispCostInfo);
            _ObjUnderBar.SetActive(true);
        }
        else
        {
            //ダミーの枠を表示
            _objFrame.SetActive(true);
            _costInfoRoot.SetActive(true);
            _ObjUnderBar.SetActive(true);
        }

        setFooterInfo(servantUniq);
    }

    /// <summary>
    /// The value is set before the flag, so the synchronous redraw may still turn on the cost or
    /// speed object; the SetActive calls below then hide both. Nothing in this class clears
    /// _isCountView. servantUniq must be non-null.
    /// </summary>
    public void SetUpServantCount(ParsedData_ServantUniq servantUniq)
    {
        _servantProperty.Value = servantUniq;
        _isCountView = true;

        _ObjCostInfo.SetActive(false);
        _ObjSpdInfo.SetActive(false);
        _ObjCountInfo.SetActive(true);
        _countLabel.text = this.ServantUniq.LAYOUT_COUNT.ToString();
    }

    public void RefreshServantCount()
    {
        _countLabel.text = this.ServantUniq.LAYOUT_COUNT.ToString();
    }

    public int LimitCount
    {
        get			
        {
            return _servantProperty.Value.LAYOUT_COUNT;
        }
    }

    public void ChangeSpeedInfo()
    {
        // The flag lets the Start subscription reapply this view after each new servant; the null
        // checks allow layouts without these objects.
        _isCostView = false;
        if(_ObjSpdInfo != null)
        {
            _ObjSpdInfo.gameObject.SetActive(true);
        }
        if(_ObjCostInfo != null)
        {
            _ObjCostInfo.gameObject.SetActive(false);
        }
    }

    public void ChangeCostInfo()
    {
        _isCostView = true;
        if(_ObjSpdInfo != null)
        {
            _ObjSpdInfo.gameObject.SetActive(false);
        }
        if(_ObjCostInfo != null)
        {
            _ObjCostInfo.gameObject.SetActive(true);
        }
    }

    public void SetDrawParameter(bool isDraw)
    {
        // Requires the thumbnail, which exists only after both CellPrefab and a non-null servant
        // were set.
        _thumbnail.IsShowData = isDraw;
    }

    /// <summary>
    /// 定額キャラの制限日数を設定
    /// </summary>
    public void setLimitDateText(string limitDate)
    {
        _labelLimitDate.text = limitDate;
        // A null or empty limitDate hides the label; any other text shows it.
        _labelLimitDate.gameObject.SetActive(!string.IsNullOrEmpty(_labelLimitDate.text));
    }

    private ReactiveProperty<GameObject> _cell = new ReactiveProperty<GameObject>();
    private ReactiveProperty<UIDataServantCellInfo> _cellInfo = new ReactiveProperty<UIDataServantCellInfo>();
    private ReactiveProperty<ParsedData_ServantUniq> _servantProperty = new ReactiveProperty<ParsedData_ServantUniq>();
    private UICommonObject_CharacterThumbnail _thumbnail = null;
    /// <summary>
    /// _isCostView picks cost (true) or speed; once SetUpServantCount sets _isCountView, that
    /// choice is no longer reapplied.
    /// </summary>
    bool _isCostView = true;
    bool _isCountView = false;

    SAResourceLoadHelper _loader;
    #endregion UIDataSetter
}
