/*
 * Shows one entry of the mastery reward list inside a scroll view. The scroll view passes entries
 * in through SetValue, which stores them in a reactive property. Start waits for the first
 * non-null thumbnail prefab and creates the character thumbnail once. From then on it redraws the
 * labels, marks and sprites for each non-null entry, collecting that entry's sprite subscriptions
 * so they can be dropped when the next entry arrives.
 */
using System;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

/// <summary>
/// 熟練度報酬リストの要素。
/// <see cref="SAVerticalScrollView"/>に格納して使う。
/// </summary>
public class UIObject_MasteryRewardCell : SACustomBehaviour, IScrollableCell<object> {
    [SerializeField] GameObject _nextLvMark           = null;
    [SerializeField] GameObject _receivedMark         = null;
    [SerializeField] UILabel    _promotedConditionsLabel = null;
    [SerializeField] UILabel    _rewardLabel          = null;
    [SerializeField] UILabel    _requireItemLabel     = null;
    [SerializeField] UISprite   _masteryLvSprite      = null;
    [SerializeField] UISprite   _backgroundSprite     = null;
    [SerializeField] UIWidget   _thumbnailRoot        = null;
    [SerializeField] UISprite   _rewardItemSprite     = null;

    private UICommonObject_CharacterThumbnail _thumbnail;

    /// <summary>
    /// 熟練度アップ、報酬情報。セルに渡してくるとき、必ずこのプロパティを使用する。
    /// </summary>
    private ReactiveProperty<MasteryRewardInfo> _cellInfoProperty = new ReactiveProperty<MasteryRewardInfo>();
    
    /// <summary>
    /// 表示情報が割当られていない時は、nullを格納しておく。
    /// </summary>
    private ReactiveProperty<GameObject> _thumbnailPrefab = new ReactiveProperty<GameObject>();
    public GameObject ThumbnailPrefab {
        get { return this._thumbnailPrefab.Value; }
        set { this._thumbnailPrefab.Value = value; }
    }
    
    void Start() {
        // Holds the sprite subscriptions of the entry being shown. It is shared across callbacks
        // so each new entry can dispose the previous ones.
        CompositeDisposable disposable = null;
        
        // Entries are handled only after a prefab arrives. An entry set earlier is still drawn,
        // because a ReactiveProperty sends its current value on subscribe.
        this._thumbnailPrefab
            .WhereNotNull()
            .Take(1)
            .Do(thumbnailPrefab =>{
                // Take(1) makes sure the thumbnail is created only once, even if the prefab is
                // assigned again.
                this._thumbnail = UICommonObject_CharacterThumbnail.CreateThumbnail(thumbnailPrefab, this._thumbnailRoot, true, true, false, false, false, true);
            })
            .SelectMany(this._cellInfoProperty.WhereNotNull())
            .Subscribe(cellInfo => {
                // dispose previous subscriptions.
                if (disposable != null) {
                    // Disposing stops sprite results for the previous entry from landing on this
                    // reused cell after the new entry is drawn.
                    disposable.Dispose();
                    disposable = null;
                }
                
                disposable = new CompositeDisposable();
                
                this._nextLvMark.SetActive(cellInfo.IsNext);
                this._receivedMark.SetActive(cellInfo.IsReceived);
                this._promotedConditionsLabel.text = cellInfo.PromotedConditions;
                this._rewardLabel.text = cellInfo.Reward;
                this._requireItemLabel.text = cellInfo.RequireItem;
                
                // The thumbnail root shows only for character rewards, where RewardCharacterInfo
                // is set.
                this._thumbnailRoot.cachedGameObject.SetActive(cellInfo.RewardCharacterInfo != null);
                this._thumbnail.CharacterInfo = cellInfo.RewardCharacterInfo;
                
                cellInfo.GetCacheMasteryLvSpritePairObservable().Subscribe(spritePair => {
                        spritePair.SetSprite(this._masteryLvSprite);
                }).AddTo(disposable);
                
                cellInfo.GetCacheBackgroundSpritePairObservable().Subscribe(spritePair => {
                        spritePair.SetSprite(this._backgroundSprite);
                }).AddTo(disposable);
                
                // An item icon loads only when there is a reward resource ID and no character
                // reward.
                if (!SAUtility.IsNullOrEmpty(cellInfo.RewardItemResID) && cellInfo.RewardCharacterInfo == null) {
                    // キャラクター情報がない(アイテム報酬)場合のみ報酬アイコン画像を表示する
                    cellInfo.GetCacheRewardItemSpritePairObservable().Subscribe(spritePair =>{
                            spritePair.SetSprite(this._rewardItemSprite);
                    }).AddTo(disposable);
                } else {
                    // Otherwise the icon is cleared, so an icon from a previous entry does not
                    // stay on the reused cell.
                    this._rewardItemSprite.atlas = null;
                    this._rewardItemSprite.spriteName = string.Empty;
                }
            });
    }

    #region IScrollableCell 実装

    
    /// <summary>
    /// 設定した部品を返す。Transform格納する場所であり、親であるTransformがセル位置を決めるので、実際にセルに使われている部品を返すことが望ましい。
    /// </summary>
    /// <returns></returns>
    public Transform GetTransform ()
    {
        return this.CacheTransform;
    }
    
    public object GetValue() {
        return this._cellInfoProperty.Value;
    }
    
    public void SetValue(object value) {
        // A value of any other type becomes null, which the Start pipeline skips, leaving the old
        // content shown.
        this._cellInfoProperty.Value = value as MasteryRewardInfo;
    }
    
    #endregion
}
