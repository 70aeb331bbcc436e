/*
 * Plays the PvP result animation for the reward bonus, the rating count and the rank gauge,
 * swapping rank symbols when the rank goes up or down. A caller sets the award info, rank info,
 * both sprite pairs and the content root, then subscribes to AnimationAsObservable. Each
 * subscription resets the views, fades in the bonus view, then the rank view and its rating
 * animation, and finally the text view, emitting once at the end. Ratings are whole numbers in
 * tenths, shown as value / 10 "." value % 10. Cancelling the subscription before it ends calls
 * SkipAnimation, which jumps every view to its final state.
 */
using System;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

public class UIObject_PvPResultRankAndRatingView : AppCustomBehaviour 
{
    /// <summary>レーティングエフェクトリソースリソースID</summary>
    private const string RES_ID_UIOBJECT_PVPRESULTRANKUP = "RES_ID_UIOBJECT_PVPRESULTRANKUP";

    /// <summary>加算SEリソースリソースID</summary>
    private const string RES_ID_SE_UI_VALUEADD_LOOP = "RES_ID_SE_UI_VALUEADD_LOOP";
    
    /// <summary>ブースタービュー</summary>
    [SerializeField] private UIWidget _bootyViewWidget;
    
    /// <summary>ブースターレート表示ラベル</summary>
    [SerializeField] private UILabel _bootyRatingLabel;

    /// <summary>Rankビュー</summary>
    [SerializeField] private UIWidget _rankViewWidget;

    /// <summary>所持レート</summary>
    [SerializeField] private UILabel _totalRatingLabel;
    
    /// <summary>次のランクの表示ラベル</summary>
    [SerializeField] private UILabel _nextRankLabel;
    
    /// <summary>変更前のランクのシンボルスプライト</summary>
    [SerializeField] private UISprite _beforeRankSymbolSprite;
    
    /// <summary>変更後のランクのシンボルスプライト</summary>
    [SerializeField] private UISprite _afterRankSymbolSprite;
    
    /// <summary>ランクゲージ</summary>
    [SerializeField] private UISlider _rankGauge;
    
    /// <summary>ゲージエフェクトのルートオブジェクト</summary>
    [SerializeField] private GameObject _gaugeEffectRootObject;
    
    /// <summary>テキストビュー</summary>
    [SerializeField] private UIWidget _textViewWidget;
    
    /// <summary>ご褒美の特典ラベル</summary>
    [SerializeField] private UILabel _otherText;
    
    /// <summary>案内文のラベル</summary>
    [SerializeField] private UILabel _helpText;
    
    /// <summary>UIPageResult_PvPから渡される報酬情報</summary>
    private API_pvp_endGame.AwardInfo _awordInfo;
    
    /// <summary>UIPageResult_PvPから渡される状況情報</summary>
    private API_pvp_endGame.OfficialGameRankInfo _rankInfo;
    
    /// <summary>変更前のランクのシンボル</summary>
    private SAResourceManager.SpritePair _beforeRankSpritePair;
    
    /// <summary>変更後のランクのシンボル</summary>
    private SAResourceManager.SpritePair _afterRankSpritePair;
    
    /// <summary>ランクアップ演出で使用するContentRoot</summary>
    private SAUIContentManager _contentRoot;

    /// <summary>報酬情報</summary>
    public API_pvp_endGame.AwardInfo AwordInfo
    {
        set { _awordInfo = value; }
    }

    /// <summary>
    /// 状況情報
    /// </summary>
    public API_pvp_endGame.OfficialGameRankInfo RankInfo
    {
        set { _rankInfo = value; }
    }

    /// <summary>変更前のランクのシンボル</summary>
    public SAResourceManager.SpritePair BeforeRankSpritePair
    {
        set { _beforeRankSpritePair = value; }
    }

    /// <summary>変更後のランクのシンボル</summary>
    public SAResourceManager.SpritePair AfterRankSpritePair
    {
        set { _afterRankSpritePair = value; }
    }

    /// <summary>
    /// ランクアップ演出で使用するContentRoot
    /// </summary>
    public SAUIContentManager ContentRoot
    {
        set { _contentRoot = value; }
    }

    /// <summary>初期化</summary>
    private void Start()
    {
        // Hides the views before the first frame; while the info is unset, the null check in
        // ResetAnimation skips the labels and sprites.
        ResetAnimation();
    }
    
    /// <summary>レート＆ランクのビューのアニメーションをIObservableで返す</summary>
    public IObservable<Unit> AnimationAsObservable()
    {
        // The check runs when this method is called, not on subscription, so a caller that sets a
        // value late gets the exception straight away.
        if (_awordInfo == null || _rankInfo == null || _beforeRankSpritePair == null || _afterRankSpritePair == null ||
            _contentRoot == null)
        {
            throw new Exception("必要な情報がセットされていません");
        }
        
        // Defer makes every subscription start from ResetAnimation, so subscribing again replays
        // the animation from the start.
        return Observable.Defer(() =>
        {
            ResetAnimation();
            // The phases run one after another, and Last reduces the output to the single Unit
            // emitted once the text fade ends.
            return Observable.Concat
            (
                // ブースター画像フェード
                Observable.ForEachAsync
                (
                    ObservableTweener.FloatTweener(0f, 1f, 0.5f),
                    tweenValue => _bootyViewWidget.alpha = tweenValue
                ),
                Observable.Concat
                (
                    // Rankビューフェード
                    Observable.ForEachAsync
                    (
                        ObservableTweener.FloatTweener(0f, 1f, 0.5f),
                        tweenValue => _rankViewWidget.alpha = tweenValue
                    ),
                    // Rankビューアニメーション
                    RankViewAnimation()
                ),
                // テキストフェード
                Observable.ForEachAsync
                (
                    ObservableTweener.FloatTweener(0f, 1f, 0.5f),
                    tweenValue => _textViewWidget.alpha = tweenValue
                )
            ).Last();
        }).DoOnCancel(SkipAnimation);
    }

    /// <summary>
    /// Chooses the rating animation by rankChangeState: 1 keeps the rank, 2 is a rank up, 3 is a
    /// rank down, and any other value completes at once without moving the gauge.
    /// </summary>
    private IObservable<Unit> RankViewAnimation()
    {
        // ランクに応じてアニメーションを切り替え
        switch (_rankInfo.rankChangeState)
        {
            case 1: // ステイ
                // Each tween value is rounded up with CeilToInt so the shown rating moves in whole
                // tenths and lands on afterRating; a value of 1200.3 shows 1201, which reads as
                // 120.1.
                return Observable.ForEachAsync(
                    ObservableTweener.FloatTweener(_awordInfo.beforeRaing, _awordInfo.afterRating, 1f)
                        .DoOnSubscribe(() =>
                        {
                            // The gauge effect is turned on only when the rating rose, and the
                            // looping count sound plays only while this tween runs; the completion
                            // handler turns both off again.
                            _gaugeEffectRootObject.SetActive(_awordInfo.afterRating > _awordInfo.beforeRaing);
                            SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                        })
                        .DoOnCompleted(() =>
                        {
                            _gaugeEffectRootObject.SetActive(false);
                            SAAudioManager.Stop(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                        })
                        .Select(tweenValue => Mathf.CeilToInt(tweenValue)),
                    intTweenValue => RatingValueChange(_rankInfo.beforeRankInfo, intTweenValue)
                );
            case 2: // ランクアップ
                // A rank up fills the old rank's gauge to its maxRankRate, plays RankUpEffect,
                // then counts from the new rank's minRankRate to afterRating against the new
                // rank's bounds.
                return Observable.Concat
                (
                    Observable.Concat
                    (
                        Observable.ForEachAsync(
                            ObservableTweener.FloatTweener(_awordInfo.beforeRaing, _rankInfo.beforeRankInfo.maxRankRate, 1f)
                                .DoOnSubscribe(() =>
                                {
                                    _gaugeEffectRootObject.SetActive(_awordInfo.afterRating > _awordInfo.beforeRaing);
                                    SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                })
                                .DoOnCompleted(() =>
                                {
                                    _gaugeEffectRootObject.SetActive(false);
                                    SAAudioManager.Stop(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                })
                                .Select(tweenValue => Mathf.CeilToInt(tweenValue)),
                            intTweenValue => RatingValueChange(_rankInfo.beforeRankInfo, intTweenValue)),
                        RankUpEffect()
                    ),
                    Observable.ForEachAsync(
                        ObservableTweener.FloatTweener(_rankInfo.afterRankInfo.minRankRate, _awordInfo.afterRating, 1f)
                            .DoOnSubscribe(() =>
                            {
                                _gaugeEffectRootObject.SetActive(_awordInfo.afterRating > _awordInfo.beforeRaing);
                                SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                            })
                            .DoOnCompleted(() =>
                            {
                                _gaugeEffectRootObject.SetActive(false);
                                SAAudioManager.Stop(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                            })
                            .Select(tweenValue => Mathf.CeilToInt(tweenValue)),
                        intTweenValue => RatingValueChange(_rankInfo.afterRankInfo, intTweenValue)
                    )
                );
            case 3: // ランクダウン
                // A rank down drains the old rank's gauge to its minRankRate, plays
                // RankDownEffect, then counts down from the new rank's maxRankRate to afterRating
                // on the new rank's gauge.
                return Observable.Concat
                (
                    Observable.Concat
                    (
                        Observable.ForEachAsync(
                            ObservableTweener.FloatTweener(_awordInfo.beforeRaing, _rankInfo.beforeRankInfo.minRankRate, 1f)
                                .DoOnSubscribe(() =>
                                {
                                    _gaugeEffectRootObject.SetActive(_awordInfo.afterRating > _awordInfo.beforeRaing);
                                    SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                })
                                .DoOnCompleted(() =>
                                {
                                    _gaugeEffectRootObject.SetActive(false);
                                    SAAudioManager.Stop(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                                })
                                .Select(tweenValue => Mathf.CeilToInt(tweenValue)),
                            intTweenValue => RatingValueChange(_rankInfo.beforeRankInfo, intTweenValue)),
                        RankDownEffect()
                    ),
                    Observable.ForEachAsync(
                        ObservableTweener.FloatTweener(_rankInfo.afterRankInfo.maxRankRate, _awordInfo.afterRating, 1f)
                            .DoOnSubscribe(() =>
                            {
                                _gaugeEffectRootObject.SetActive(_awordInfo.afterRating > _awordInfo.beforeRaing);
                                SAAudioManager.Play(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                            })
                            .DoOnCompleted(() =>
                            {
                                _gaugeEffectRootObject.SetActive(false);
                                SAAudioManager.Stop(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
                            })
                            .Select(tweenValue => Mathf.CeilToInt(tweenValue)),
                        intTweenValue => RatingValueChange(_rankInfo.afterRankInfo, intTweenValue)
                    )
                );
            default:
                // Return emits one Unit and completes, so the outer Concat goes straight to the
                // text fade.
                return Observable.Return(Unit.Default);
        }
    }
    
    /// <summary>
    /// アニメーションの再生前にアニメーションに使用するオブジェクトを初期化する
    /// </summary>
    private void ResetAnimation()
    {
        _bootyViewWidget.alpha = 0f;
        _rankViewWidget.alpha = 0f;
        _textViewWidget.alpha = 0f;
        _gaugeEffectRootObject.SetActive(false);
        _beforeRankSymbolSprite.alpha = 1f;
        _afterRankSymbolSprite.alpha = 0f;

        // 必要な情報がセットされている場合に各表示の初期化
        if (_awordInfo != null && _rankInfo != null && _beforeRankSpritePair != null && _afterRankSpritePair != null)
        {
            // The bonus and the remainder are differences in tenths: before 1200, after 1250 and
            // rank max 1500 give a bonus of 50 and a remainder of 300.
            var gainingRating = _awordInfo.afterRating - _awordInfo.beforeRaing;
            var absGainingRating = Mathf.Abs(gainingRating);
            var nextRankRemainder = _rankInfo.beforeRankInfo.maxRankRate - _awordInfo.beforeRaing;
            // Unity's Mathf.Sign returns 1 for zero as well, so a gain of 0 shows as "+0.0" and 50
            // shows as "+5.0".
            _bootyRatingLabel.text = (Mathf.Sign(gainingRating) == 1f ? "+" : "-") + absGainingRating / 10 + "." + absGainingRating % 10;
            _totalRatingLabel.text = _awordInfo.beforeRaing / 10 + "." + _awordInfo.beforeRaing % 10;
            // The gauge fills by where the rating sits within the rank's range: min 1000, max 1500
            // and rating 1200 give (1200-1000)/(1500-1000) = 0.4.
            _rankGauge.value = (float)(_awordInfo.beforeRaing - _rankInfo.beforeRankInfo.minRankRate) /
                               (float)(_rankInfo.beforeRankInfo.maxRankRate - _rankInfo.beforeRankInfo.minRankRate);
            // The next-rank label is hidden when the old rank's maxRankRate is 0;
            // RatingValueChange never changes this, so the visibility set here holds for the whole
            // animation.
            _nextRankLabel.cachedGameObject.SetActive(_rankInfo.beforeRankInfo.maxRankRate != 0);
            _nextRankLabel.text =
                string.Format("{0}まであと{1}", _rankInfo.beforeRankInfo.nextRankName,
                    nextRankRemainder / 10 + "." + nextRankRemainder % 10);
            _otherText.text = _rankInfo.otherText;
            _helpText.text = _rankInfo.helpText;
            _beforeRankSpritePair.SetSprite(_beforeRankSymbolSprite);
            _afterRankSpritePair.SetSprite(_afterRankSymbolSprite);
        }
    }
    
    /// <summary>アニメーションをスキップする</summary>
    private void SkipAnimation()
    {
        // 各表示を終了状態にセット
        _bootyViewWidget.alpha = 1f;
        _rankViewWidget.alpha = 1f;
        _textViewWidget.alpha = 1f;
        _gaugeEffectRootObject.SetActive(false);
        SAAudioManager.Stop(RES_ID_SE_UI_VALUEADD_LOOP, false, 2f);
        // Shows the final rating against the new rank's bounds and swaps to the new symbol,
        // whatever rankChangeState is.
        RatingValueChange(_rankInfo.afterRankInfo, _awordInfo.afterRating);
        _beforeRankSymbolSprite.alpha = 0f;
        _afterRankSymbolSprite.alpha = 1f;
    }

    /// <summary>レートの変動による表示の変更</summary>
    private void RatingValueChange(API_pvp_endGame.RankInfo rankInfo, int rating)
    {
        // Recomputes the gauge, the rating label and the remaining points to the next rank for the
        // given rank info on every tween step.
        var nextRankRemainder = rankInfo.maxRankRate - rating;
        _rankGauge.value = (float) (rating - rankInfo.minRankRate) /
                           (float) (rankInfo.maxRankRate - rankInfo.minRankRate);
        _totalRatingLabel.text = rating / 10 + "." + rating % 10;
        _nextRankLabel.text = String.Format("{0}まであと{1}", rankInfo.nextRankName,
            nextRankRemainder / 10 + "." + nextRankRemainder % 10);
    }

    private IObservable<Unit> RankUpEffect()
    {
        // ランクアップ演出ダイアログを開く、2秒待機した後にシンボルを切り替える
        return Observable.Merge
        (
            Observable.Defer(() =>
            {
                // A fresh Subject per subscription opens the dialog and completes once the
                // dialog's callback runs; Merge runs it alongside the symbol cross-fade, which
                // starts after 2 seconds, and the effect ends only when both have completed.
                var subject = new Subject<Unit>();
                UIPageResult_PvP_RankUpEffect.OpenEffectDialog
                (
                    _contentRoot,
                    _beforeRankSpritePair,
                    _afterRankSpritePair,
                    () =>
                    {
                        subject.OnNext(Unit.Default);
                        subject.OnCompleted();
                    }
                );
                return subject;
            }),
            Observable.ForEachAsync
            (
                ObservableTweener.FloatTweener(0f, 1f, 0.5f),
                tweenValue =>
                {
                    // Cross-fades the symbols over 0.5 seconds: at a tween value of 0.4 the old
                    // symbol's alpha is 0.6 and the new one's is 0.4.
                    _beforeRankSymbolSprite.alpha = 1f - tweenValue;
                    _afterRankSymbolSprite.alpha = tweenValue;
                }
            ).DelaySubscription(TimeSpan.FromSeconds(2))
        );
    }
    
    private IObservable<Unit> RankDownEffect()
    {
        // ランクダウン演出ダイアログを開く、2秒待機した後にシンボルを切り替える
        return Observable.Merge
        (
            Observable.Defer(() =>
            {
                var subject = new Subject<Unit>();
                // Same flow as RankUpEffect, but it opens the rank-down dialog.
                UIPageResult_PvP_RankDownEffect.OpenEffectDialog
                (
                    _contentRoot,
                    _beforeRankSpritePair,
                    _afterRankSpritePair,
                    () =>
                    {
                        subject.OnNext(Unit.Default);
                        subject.OnCompleted();
                    }
                );
                return subject;
            }),
            Observable.ForEachAsync
            (
                ObservableTweener.FloatTweener(0f, 1f, 0.5f),
                tweenValue =>
                {
                    _beforeRankSymbolSprite.alpha = 1f - tweenValue;
                    _afterRankSymbolSprite.alpha = tweenValue;
                }
            ).DelaySubscription(TimeSpan.FromSeconds(2))
        );
    }
}
