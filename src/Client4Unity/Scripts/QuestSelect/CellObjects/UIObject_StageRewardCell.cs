/*
 * Shows one stage reward as a scroll-list cell. A value given through SetValue or RewardInfo lands
 * in a reactive property, and the subscription made in Start redraws the sprite, texts, cleared
 * tint and completion mark for each non-null value. Each redraw first disposes the sprite
 * subscription of the previous reward.
 */
using System;
using UnityEngine;
using UniRx;
using FormulaString;
using WeldaNex;

/// <summary>
/// 任務報酬
/// </summary>
public class UIObject_StageRewardCell : AppCustomBehaviour, IScrollableCell<object> {

  [SerializeField] private UISprite _rewardSprite;
  [SerializeField] private UILabel _taskLabel;
  [SerializeField] private UILabel _rewardLabel;
  [SerializeField] private UISprite _cleardSprite;
  [SerializeField] private GameObject _compreteMark;
  [SerializeField] private UISprite _background;

  private ReactiveProperty<SelectStageInfo.RewardInfo> _rewardInfoProperty = new ReactiveProperty<SelectStageInfo.RewardInfo>();

  #region IScrollableCell Methods
  void IScrollableCell<object>.SetValue(object value) {
    // A value that is not a RewardInfo becomes null here, and Start's WhereNotNull drops it, so
    // the cell keeps showing its previous reward.
    _rewardInfoProperty.Value = value as SelectStageInfo.RewardInfo;
  }

  object IScrollableCell<object>.GetValue() {
    return _rewardInfoProperty.Value;
  }

  Transform IScrollableCell<object>.GetTransform() {
    return CacheTransform;
  }
  #endregion

  public SelectStageInfo.RewardInfo RewardInfo {
    get{return _rewardInfoProperty.Value;}
    set{_rewardInfoProperty.Value = value;}
  }

  void Start() {
    CompositeDisposable disposable = null;
    _rewardInfoProperty
      .WhereNotNull()
      .Subscribe(rewardInfo => {
        // Cancels a sprite load still pending for the previous reward so that it cannot overwrite
        // the new one.
        if(disposable != null){disposable.Dispose(); disposable = null;}
        disposable = new CompositeDisposable();

        rewardInfo.GetCacheRewardSpritePairObservable()
            .Subscribe(spritePair => spritePair.SetSprite(_rewardSprite))
            .AddTo(_rewardSprite)
            .AddTo(disposable);
        _taskLabel.text = rewardInfo.TaskText;
        _rewardLabel.text = rewardInfo.RewardText;
        // Any IsClear above 0 gets full white and 0 or below is dimmed, so both 1 and 2 show
        // white.
        _cleardSprite.color = 0 < rewardInfo.IsClear ? new Color(1, 1, 1) : new Color(0.3f, 0.3f, 0.3f);
        if (rewardInfo.IsClear == 1)
        {
           this.GetComponent<Animator>().Play("AN_ClearMark_Get"); //受け取り可能時のアニメ
        }
        // The mark appears only for IsClear 2, so 1 gets the white tint and the animation but no
        // mark.
        _compreteMark.SetActive(rewardInfo.IsClear == 2);
      });
  }

  public void SEPlay(string SEName)
  {
    SAAudioManager.Play(SEName);
    
  }
  public void SetBackGroundSprite(string spriteName)
  {
      this._background.spriteName = spriteName;
  }
}
