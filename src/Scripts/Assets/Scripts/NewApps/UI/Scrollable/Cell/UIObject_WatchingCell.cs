/*
 * Displays one spectating entry in a scrollable list: owner and challenger info, handclap count,
 * battle ID and arena name, with the cell button enabled per entry. Data arrives through SetValue
 * or the WatchingInfo property and is held in reactive properties. Start waits for a thumbnail
 * prefab before rendering, then redraws on every new non-null entry. Cell clicks and thumbnail
 * clicks from either player view are re-published through two subjects.
 */
using System;
using UniRx;
using UnityEngine;
using WeldaNex;

/// <summary>
/// 観戦機能出る用Gridのセルクラス
/// </summary>
public class UIObject_WatchingCell: AppCustomBehaviour, IScrollableCell<object>
{
  #region Constants
  /// <summary>拍手上限数</summary>
  private const int MAX_APPLAUSE_COUNT = 999999;
  #endregion

  #region Serialize fields.
  [SerializeField] private UIButton _cellButton;
  [SerializeField] private UIObject_WatchingUserInfoView _ownerView;
  [SerializeField] private UIObject_WatchingUserInfoView _challengerView;
  [SerializeField] private UILabel _viewerNumLabel;
  [SerializeField] private UILabel _battleIDLabel;
  [SerializeField] private UILabel _arenaNameLabel;
  #endregion

  #region Private variables.
  /// <summary>
  /// Only its first non-null value is used; later prefabs are not pushed to the player views.
  /// </summary>
  private readonly ReactiveProperty<GameObject> _thumbnailPrefabProperty = new ReactiveProperty<GameObject>();
  private readonly ReactiveProperty<WatchingInfo> _watchingInfoProperty = new ReactiveProperty<WatchingInfo>();

  /// <summary>
  /// Emits the current entry on each cell click, and never when the entry is null.
  /// </summary>
  private readonly Subject<WatchingInfo> _onClickCellButtonSubject = new Subject<WatchingInfo>();
  private readonly Subject<CharacterThumbnailInfo> _onClickThumbnailSubject = new Subject<CharacterThumbnailInfo>();
  #endregion

  #region Public properties
  /// <summary>
  /// プレハブアイコンリソースのラッパー
  /// </summary>
  public GameObject ThumbnailPrefab
  {
    set { _thumbnailPrefabProperty.Value = value; }
    get { return _thumbnailPrefabProperty.Value; }
  }

  /// <summary>
  /// 観戦情報クラスのラッパー
  /// </summary>
  public WatchingInfo WatchingInfo
  {
    set
    {
      _watchingInfoProperty.Value = value;
    }
    get
    {
      return _watchingInfoProperty.Value;
    }
  }

  /// <summary>セルがクリックされた時のObservableプロパティ</summary>
  public IObservable<WatchingInfo> OnClickCellButtonObservable
  {
    get
    {
      return _onClickCellButtonSubject;
    }
  }

  /// <summary>オーナーもしくはチャレンジャーのサムネイルがクリックされた時のObservableプロパティ</summary>
  public IObservable<CharacterThumbnailInfo> OnClickThumbnailObservable
  {
    get
    {
      return _onClickThumbnailSubject;
    }
  }
  #endregion

  #region SAMonoBehaviour overrides
  /// <summary>
  /// Rendering waits for the first non-null prefab, which is handed to both views once. From then
  /// on each non-null entry, including one set before the prefab arrived, updates the labels, so a
  /// null entry leaves the previous display in place.
  /// </summary>
  private void Start()
  {
    //セルボタン初期化
    _cellButton.onClick.Clear();
    _cellButton.onClick.Add(new EventDelegate(() =>
    {
      if (_watchingInfoProperty == null) return;
      if (_watchingInfoProperty.Value == null) return;

      _onClickCellButtonSubject.OnNext(_watchingInfoProperty.Value);
    }));

    //プレハブ情報を取り出して、各情報を更新
    _thumbnailPrefabProperty
      .WhereNotNull()
      .Take(1)
      .Do(thumbnailPrefab =>
      {
        _ownerView.ThumbnailPrefab = thumbnailPrefab;
        _challengerView.ThumbnailPrefab = thumbnailPrefab;
      })
      .SelectMany(_watchingInfoProperty.WhereNotNull())
      .Subscribe(watchingInfo =>
      {
        _ownerView.PlayerInfo = watchingInfo.OwnerInfo;
        _challengerView.PlayerInfo = watchingInfo.ChallengerInfo;
        var handclapCount = watchingInfo.HandclapCount;
        var handclapCountStr = handclapCount.ToString();
        // Counts up to 1000 show as plain numbers. Larger ones are capped at 999999 and shown in
        // thousands, floored to one decimal: 12345 gives floor(123.45) / 10 = 12.3, shown as
        // "12.3k", and any count above the cap shows as "999.9k".
        if (handclapCount > 1000)
        {
          handclapCount = (handclapCount <= MAX_APPLAUSE_COUNT) ? handclapCount : MAX_APPLAUSE_COUNT;
          var handclapCountDouble = Math.Floor(handclapCount / 1000.0f * 10.0f) / 10.0;
          handclapCountStr = handclapCountDouble + "k";
        }
        _viewerNumLabel.text = handclapCountStr;
        _battleIDLabel.text = watchingInfo.BattleID.ToString();
        _arenaNameLabel.text = watchingInfo.ArenaName;
        _cellButton.isEnabled = watchingInfo.IsEnableView;
      });

      //どっちかのサムネイルアイコンが押された時
    Observable.Merge(_ownerView.OnClickThumbnailObservable, _challengerView.OnClickThumbnailObservable)
      .Subscribe(cInfo =>
      {
        // Clicks from either player view are forwarded, and the subscription is tied to this
        // object's lifetime.
        _onClickThumbnailSubject.OnNext(cInfo);
      }).AddTo(this);
  }
  #endregion

  #region IScrollableCell implementations

  /// <summary>
  /// セルが保有しているTransformを取得する
  /// </summary>
  /// <returns>Transform</returns>
  public Transform GetTransform()
  {
    return CacheTransform;
  }

  /// <summary>
  /// セルが保有しているデータを取得する
  /// </summary>
  /// <returns>object</returns>
  public object GetValue()
  {
    return _watchingInfoProperty.Value;
  }

  /// <summary>
  /// セルにデータを設定する
  /// </summary>
  /// <param name="value">セルに設定するデータ</param>
  public void SetValue(object value)
  {
    // A value that is not a WatchingInfo becomes null, which the render chain ignores and the cell
    // click skips.
    _watchingInfoProperty.Value = value as WatchingInfo;
  }

  #endregion
}
