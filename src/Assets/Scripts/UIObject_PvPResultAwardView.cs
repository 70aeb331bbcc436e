/*
 * Animates the award panel on a PvP result screen in three stages: a bonus panel, a VM grade gauge
 * and an acquired item. Callers set the award data and sprite pairs through the write-only
 * properties, then subscribe to AnimationAsObservable, which resets the widgets and plays the
 * stages one after another. ResetAnimation builds the starting state from the award data. The
 * gauge stage picks one of four paths, based on whether this result crosses the current grade's
 * maximum and whether the grade is flagged as max. VmValueChange moves the gauge and the
 * remaining-points label, and disposing the subscription early jumps to the final state through
 * SkipAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObject_PvPResultAwardView : AppCustomBehaviour
{
    /// <summary>
    /// Key of the looping value-add sound, started when a gauge tween is subscribed and stopped
    /// when it completes or the animation is skipped.
    /// </summary>
    private const string RES_ID_SE_UI_VALUEADD_LOOP = "RES_ID_SE_UI_VALUEADD_LOOP";
    #region シリアライズフィールド

    [SerializeField]
    private UIWidget _bonusViewWidget;

    [SerializeField]
    private UISprite _onTheCaseBonusMarkSprite;

    [SerializeField]
    private ParticleSystem _onTheCaseBonusEffect;

    [SerializeField]
    private UISprite _successionBonusMarkSprite;

    [SerializeField]
    private ParticleSystem _successionBonusEffect;

    [SerializeField]
    private UISprite _rivalBonusMarkSprite;

    [SerializeField]
    private ParticleSystem _rivalBonusEffect;

    [SerializeField]
    private UIWidget _vmViewWidet;
    
    [SerializeField]
    private UILabel _bootyVmLabel;

    [SerializeField]
    private UILabel _gradeLabel;

    [SerializeField]
    private UILabel _nextGradeVmLabel;

    [SerializeField]
    private UISlider _gradeGauge;

    [SerializeField]
    private UISprite _vmSprite;

    [SerializeField]
    private GameObject _gaugeEffectRootObject;

    [SerializeField]
    private ParticleSystem _gradeUpEffect; 

    [SerializeField]
    private GameObject _nextViewRoot;

    [SerializeField]
    private GameObject _lastViewRoot;

    [SerializeField]
    private UIWidget _awardItemViewWidget;

    [SerializeField]
    private UILabel _awardItemLabel;

    [SerializeField]
    private UISprite _awardItemSprite;

    #endregion

    #region メンバ変数

    /// <summary>
    /// Award data for this result; it must be set before AnimationAsObservable is called, or that
    /// method throws.
    /// </summary>
    private API_pvp_endGame.AwardInfo _awordInfo;

    private SAResourceManager.SpritePair _vmSpritePair;

    /// <summary>
    /// Optional: when it is null, ResetAnimation leaves the item sprite untouched.
    /// </summary>
    private SAResourceManager.SpritePair _awardItemSpritePair;

    #endregion

    /// <summary>
    /// Full white for bonuses earned in this match and mid gray for the rest, applied to the bonus
    /// mark sprites in ResetAnimation.
    /// </summary>
    private static readonly Color BONUS_ENABLE_COLOR = new Color(1f,1f,1f);
    private static readonly Color BONUS_DISABLE_COLOR = new Color(0.5f,0.5f,0.5f);

    public API_pvp_endGame.AwardInfo AwordInfo
    {
        set
        {
            this._awordInfo = value;
        }
    }

    public SAResourceManager.SpritePair VmSpritePair
    {
        set
        {
            this._vmSpritePair = value;
        }
    }

    public SAResourceManager.SpritePair AwardItemSpritePair
    {
        set
        {
            this._awardItemSpritePair = value;
        }
    }

    /// <summary>
    /// Data is usually not assigned yet here, so only the hiding and effect-stopping part of
    /// ResetAnimation takes effect.
    /// </summary>
    private void Start()
    {
        ResetAnimation();
    }

    /// <summary>
    /// Emits a single Unit after all stages finish, because Last passes on only the final stage's
    /// completion value.
    /// </summary>
    public IObservable<Unit> AnimationAsObservable()
    {
        // The item sprite pair is not checked here because the item display treats it as optional.
        if ( this._awordInfo == null ||
             this._vmSpritePair == null )
        {
            throw new Exception("必要な情報がセットされていません");
        }

        // Defer postpones the reset until subscription, so each new subscription replays the
        // sequence from the starting state.
        return Observable.Defer(() =>
        {
            ResetAnimation();

            // Concat subscribes to each stage only after the previous one completes, so the panels
            // fade in strictly in order.
            return Observable.Concat(
                // ボーナスパネルのフェードイン & エフェクト
                ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.easeOutSine, false).ForEachAsync(t => {
                    this._bonusViewWidget.alpha = t;
                }),
                BonusViewEffect(),

                // グレードの表示
                ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.easeOutSine, false).ForEachAsync(t => {
                    this._vmViewWidet.alpha = t;
                }),
                
                GradeViewAnimation(),

                // 所持品
                ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.easeOutSine, false).ForEachAsync(t => {
                    this._awardItemViewWidget.alpha = t;
                })
            ).Last();
        }).DoOnCancel(SkipAnimation);
    }
    
    private IObservable<Unit> GradeViewAnimation()
    {
        // True only when this match crosses the current grade's maximum: for example beforeVm 180,
        // afterVm 220 and maxGradeVm 200 gives true, while beforeVm 200 gives false.
        bool isNextGradeUp = _awordInfo.afterVm >= _awordInfo.beforeGradeInfo.maxGradeVm && _awordInfo.beforeVm < _awordInfo.beforeGradeInfo.maxGradeVm;
        bool isMaxGrade = _awordInfo.isMaxGrade == 1;

        // The next-grade view and the last view are opposites here; they are shown together only
        // if the second branch below changes them at its end.
        _nextViewRoot.SetActive( isNextGradeUp || !isMaxGrade );
        _lastViewRoot.SetActive( !isNextGradeUp && isMaxGrade );

        if ( isNextGradeUp && !isMaxGrade )
        {
            // 現在のグレードでポイントを加算していき、MAXまで到達したら次のグレードでゲージが動いていくテーブル

            return Observable.Concat(

                Observable.Defer (() => {
                    // Fills the gauge from beforeVm up to the old grade's maximum; CeilToInt
                    // rounds tween values up, so 150.3 is shown as 151 and the final value lands
                    // on the maximum.
                    return ObservableTweener.FloatTweener ( this._awordInfo.beforeVm, this._awordInfo.beforeGradeInfo.maxGradeVm, 0.5f, SATweenCalculator.EaseType.easeOutSine, false )
                    .Select(tweenValue => Mathf.CeilToInt(tweenValue))
                    .DoOnSubscribe(() =>
                    {
                        // The gauge effect appears only when VM actually increased.
                        this._gaugeEffectRootObject.SetActive(this._awordInfo.afterVm > this._awordInfo.beforeVm);
                        SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                    })
                    .DoOnCompleted (() => {
                        this._gaugeEffectRootObject.SetActive (false);
                        SAAudioManager.Stop (RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                    })
                    .ForEachAsync (
                        intTweenValue => {
                            VmValueChange(_awordInfo.beforeGradeInfo, intTweenValue);
                        }
                    );
                }),
                
                // グレードが上がってMAXからゲージ開始
                Observable.Defer(() => {

                    this._gradeLabel.text = this._awordInfo.afterGradeInfo.gradeName;

                    this._gradeUpEffect.Play();

                    return Observable.Concat(
                        
                        ObservableTweener.FloatTweener (this._awordInfo.afterGradeInfo.minGradeVm, this._awordInfo.afterVm, 0.5f, SATweenCalculator.EaseType.easeOutSine, false)
                            .Select(tweenValue => Mathf.CeilToInt(tweenValue))
                            .DoOnSubscribe(() =>
                                {
                                    this._gaugeEffectRootObject.SetActive(this._awordInfo.afterVm > this._awordInfo.beforeVm);
                                    SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                })
                                .DoOnCompleted (() => {
                                    this._gaugeEffectRootObject.SetActive (false);
                                    SAAudioManager.Stop (RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                })
                            .ForEachAsync (
                                    intTweenValue => {
                                        VmValueChange(_awordInfo.afterGradeInfo, intTweenValue);
                                    }
                                )
                        );
                })
            );
        }
        else if ( isNextGradeUp && isMaxGrade )
        {
            // 現在のグレードでポイントを加算していき、MAXまで到達したらそこで終了するテーブル

            return Observable.Defer (() => {
                     // In this branch the grade is already flagged as max, so the gauge only fills
                     // up to the old grade's maximum and stops.
                     return ObservableTweener.FloatTweener ( this._awordInfo.beforeVm, this._awordInfo.beforeGradeInfo.maxGradeVm, 0.5f, SATweenCalculator.EaseType.easeOutSine, false )
                            .Select(tweenValue => Mathf.CeilToInt(tweenValue))
                            .DoOnSubscribe(() =>
                                        {
                                            this._gaugeEffectRootObject.SetActive(this._awordInfo.afterVm > this._awordInfo.beforeVm);
                                            SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                        })
                                        .DoOnCompleted (() => {
                                            this._gaugeEffectRootObject.SetActive (false);
                                            SAAudioManager.Stop (RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                        })
                            .ForEachAsync (
                                 intTweenValue => {
                                    VmValueChange(_awordInfo.beforeGradeInfo, intTweenValue);
                                 }
                             )
                            .DoOnCompleted (() => {
                                 // After the fill finishes, the grade name switches and the
                                 // remaining-points view is swapped for the last view.
                                 this._gradeLabel.text = this._awordInfo.afterGradeInfo.gradeName;

                                 this._gradeUpEffect.Play();

                                 this._nextViewRoot.SetActive(false);
                                 this._lastViewRoot.SetActive(true);
                             });
            });
        }
        else if ( !isNextGradeUp && isMaxGrade )
        {
            // Already at max grade with no boundary crossed: no gauge animation, and the stage
            // completes at once.
            return Observable.Return(Unit.Default);
        }
        else 
        {
            // 現在のグレードでポイントを加算していくだけのテーブル

            return Observable.Defer (() => {
                     // Stays inside the current grade and takes one second, twice as long as each
                     // tween in the grade-up paths.
                     return  ObservableTweener.FloatTweener ( this._awordInfo.beforeVm, this._awordInfo.afterVm, 1f, SATweenCalculator.EaseType.easeOutSine, false )
                        .Select(tweenValue => Mathf.CeilToInt(tweenValue))
                        .DoOnSubscribe(() =>
                                    {
                                        this._gaugeEffectRootObject.SetActive(this._awordInfo.afterVm > this._awordInfo.beforeVm);
                                        SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                    })
                                    .DoOnCompleted (() => {
                                        this._gaugeEffectRootObject.SetActive (false);
                                        SAAudioManager.Stop (RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                    })
                        .ForEachAsync (
                            intTweenValue => {
                                VmValueChange(_awordInfo.beforeGradeInfo, intTweenValue);
                            }
                        );
            });
        }
    }

    /// <summary>
    /// Hides all three panels and stops the effects; the label, gauge and sprite setup runs only
    /// once the award data and VM sprite pair are set.
    /// </summary>
    private void ResetAnimation()
    {
        this._bonusViewWidget.alpha = 0f;
        this._vmViewWidet.alpha = 0f;
        this._awardItemViewWidget.alpha = 0f;
        this._gaugeEffectRootObject.SetActive (false);

        this._onTheCaseBonusEffect.Stop();
        this._successionBonusEffect.Stop();
        this._rivalBonusEffect.Stop();

        if ( this._awordInfo != null &&
             this._vmSpritePair != null )
        {
            this._onTheCaseBonusMarkSprite.color = this._awordInfo.isWinOnTheCase == 1 ? BONUS_ENABLE_COLOR : BONUS_DISABLE_COLOR;
            this._successionBonusMarkSprite.color = this._awordInfo.isSuccession == 1 ? BONUS_ENABLE_COLOR : BONUS_DISABLE_COLOR;
            this._rivalBonusMarkSprite.color = this._awordInfo.isRivalBattle == 1 ? BONUS_ENABLE_COLOR : BONUS_DISABLE_COLOR;

            // The earned VM is the difference between the after and before totals, e.g. 220 minus
            // 180 shows 40.
            var bootyVm = this._awordInfo.afterVm - this._awordInfo.beforeVm;
            this._bootyVmLabel.text = bootyVm.ToString();
            this._gradeLabel.text = this._awordInfo.beforeGradeInfo.gradeName;
            this._nextGradeVmLabel.text = ( this._awordInfo.beforeGradeInfo.maxGradeVm -  this._awordInfo.beforeVm ).ToString();
            // Gauge fraction within the old grade: beforeVm 150 with min 100 and max 200 gives
            // (150-100)/(200-100) = 0.5, while the label above shows 50.
            this._gradeGauge.value = ( (float)this._awordInfo.beforeVm - (float)this._awordInfo.beforeGradeInfo.minGradeVm ) / ( (float)this._awordInfo.beforeGradeInfo.maxGradeVm - (float)this._awordInfo.beforeGradeInfo.minGradeVm);

            if(this._awordInfo.awardItemInfo != null)
            {
                // An acquisition count of 0 is shown as the item name followed by a message that
                // the possession limit has been reached.
                if(this._awordInfo.awardItemInfo.itemAcquisitionNum == 0){
                    this._awardItemLabel.text = this._awordInfo.awardItemInfo.itemName + "：所持数上限です";
                }else{
                    this._awardItemLabel.text = this._awordInfo.awardItemInfo.itemName + "x" + this._awordInfo.awardItemInfo.itemAcquisitionNum;
                }
            }
            else
            {
                // Without award item data the label shows a text meaning none.
                this._awardItemLabel.text = "なし" ;
            }

            this._vmSpritePair.SetSprite(this._vmSprite);
            if(this._awardItemSpritePair != null){
                this._awardItemSpritePair.SetSprite(this._awardItemSprite);
            }
        }
    }

    /// <summary>
    /// Also stops the loop sound, because a tween cancelled mid-way never reaches its DoOnCompleted
    /// handler.
    /// </summary>
    private void SkipAnimation()
    {
        this._bonusViewWidget.alpha = 1f;
        this._vmViewWidet.alpha = 1f;
        this._awardItemViewWidget.alpha = 1f;
        this._gaugeEffectRootObject.SetActive (false);
        SAAudioManager.Stop (RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);

        // The final state is always drawn against afterGradeInfo, with the gauge placed at
        // afterVm.
        this._gradeLabel.text = this._awordInfo.afterGradeInfo.gradeName;
        VmValueChange(this._awordInfo.afterGradeInfo, this._awordInfo.afterVm);
    }

    /// <summary>
    /// Sets the gauge to the fraction of vm between the grade's minimum and maximum and the label
    /// to the points still needed, e.g. vm 170 in a 100 to 200 grade gives 0.7 and 30.
    /// </summary>
    private void VmValueChange(API_pvp_endGame.GradeInfo gradeInfo, int vm)
    {
        this._gradeGauge.value = ( (float)vm - (float)gradeInfo.minGradeVm ) / ( (float)gradeInfo.maxGradeVm - (float)gradeInfo.minGradeVm );
        this._nextGradeVmLabel.text = ( gradeInfo.maxGradeVm - vm ).ToString();
    }

    /// <summary>
    /// Plays the particle effect when subscribed, then completes after a 0.5 second timer.
    /// </summary>
    private IObservable<Unit> BonusMarkEffect(ParticleSystem ps, UISprite sp)
    {
        return Observable.Defer(() =>
        {
            ps.Play();

            return Observable.Timer (System.TimeSpan.FromSeconds (0.5f)).AsUnitObservable();
        });
    }

    /// <summary>
    /// Merge runs the effects of all earned bonuses at once, so this stage lasts about 0.5 seconds
    /// no matter how many bonuses apply.
    /// </summary>
    private IObservable<Unit> BonusViewEffect()
    {
        var observableList = new List<IObservable<Unit>>();

        if ( this._awordInfo.isWinOnTheCase == 1 )
        {
            observableList.Add(BonusMarkEffect(this._onTheCaseBonusEffect, this._onTheCaseBonusMarkSprite));
        }

        if ( this._awordInfo.isSuccession == 1 )
        {
            observableList.Add(BonusMarkEffect(this._successionBonusEffect, this._successionBonusMarkSprite));
        }

        if ( this._awordInfo.isRivalBattle == 1 )
        {
            observableList.Add(BonusMarkEffect(this._rivalBonusEffect, this._rivalBonusMarkSprite));
        }
        
        // With no bonus earned, a single Empty is merged so the stage completes immediately and
        // the sequence moves on.
        if (
            this._awordInfo.isWinOnTheCase != 1 &&
            this._awordInfo.isSuccession != 1 &&
            this._awordInfo.isRivalBattle != 1 
        )
        {
            observableList.Add(Observable.Empty<Unit>());
        }
            
        return Observable.Merge(observableList);
    }
}
