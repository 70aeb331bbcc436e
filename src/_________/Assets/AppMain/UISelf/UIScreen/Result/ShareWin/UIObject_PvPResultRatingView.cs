/*
 * Plays the PvP result animation for a tournament: the bonus view fades in, then the rating view
 * fades in and counts from the old rating to the new one, then the text view fades in. A caller
 * sets the award and tournament info, and may set the tournament texture, before subscribing to
 * AnimationAsObservable. Ratings are whole numbers in tenths, so 1234 shows as "123.4". Cancelling
 * the subscription calls SkipAnimation, which shows every view at full alpha with the final
 * rating.
 */
using System;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;


public class UIObject_PvPResultRatingView : AppCustomBehaviour 
{
    /// <summary>ブースタービュー</summary>
    [SerializeField] private UIWidget _bootyViewWidget;
    
    /// <summary>ブースターレート表示ラベル</summary>
    [SerializeField] private UILabel _bootyRatingLabel;
    
    /// <summary>レートビュー</summary>
    [SerializeField] private UIWidget _ratingView;
    
    /// <summary>所持レート表示ラベル</summary>
    [SerializeField] private UILabel _totalRatingLabel;
    
    /// <summary>トーナメント画像</summary>
    [SerializeField] private UITexture _tournamentTextureField;
    
    /// <summary>メダルランク名</summary>
    [SerializeField] private UILabel _medalRankNameLabel;
    
    /// <summary>メダル更新時間</summary>
    [SerializeField] private UILabel _medalRankUpdateTimeLabel;
    
    /// <summary>テキストビュー</summary>
    [SerializeField] private UIWidget _textViewWidget;

    /// <summary>ご褒美の特典文言</summary>
    [SerializeField] private UILabel _otherText;
    
    /// <summary>UIPageResult_PvPから渡される報酬情報</summary>
    private API_pvp_endGame.AwardInfo _awordInfo;
    
    /// <summary>UIPageResult_PvPから渡される大会情報</summary>
    private API_pvp_endGame.TournamentInfo _tournamentInfo;
    
    /// <summary>レートアップ演出ダイアログから渡される大会画像</summary>
    private Texture2D _tournamentTexture;

    /// <summary>UIPageResult_PvPから渡される報酬情報</summary>
    public API_pvp_endGame.AwardInfo AwordInfo
    {
        set { _awordInfo = value; }
    }

    /// <summary>
    /// UIPageResult_PvPから渡される大会情報
    /// </summary>
    public API_pvp_endGame.TournamentInfo TournamentInfo
    {
        set { _tournamentInfo = value; }
    }

    /// <summary>レートアップ演出ダイアログから渡される大会画像</summary>
    public Texture2D TournamentTexture
    {
        set { _tournamentTexture = value; }
    }

    /// <summary>初期化</summary>
    private void Start()
    {
        // Hides the three views at start; while the info is unset, ResetAnimation leaves the
        // labels untouched.
        ResetAnimation();
    }

    /// <summary>
    /// レートのビューのアニメーションをIObservableで返す
    /// </summary>
    public IObservable<Unit> AnimationAsObservable()
    {
        // Thrown when this method is called; the texture is not checked, so it may stay unset and
        // then gives the texture field no texture.
        if (_awordInfo == null || _tournamentInfo == null)
        {
            throw new Exception("必要な情報がセットされていません");
        }
        
        // Defer runs ResetAnimation on each subscription, so every run starts hidden and from the
        // old rating; Last emits one Unit once the text fade has ended.
        return Observable.Defer(() =>
        {
            ResetAnimation();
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
                    // レートビューフェード
                    Observable.ForEachAsync
                    (
                        ObservableTweener.FloatTweener(0f, 1f, 0.5f),
                        tweenValue => _ratingView.alpha = tweenValue
                    ),
                    // レートビューアニメーション
                    RatingViewAnimation()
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

    private IObservable<Unit> RatingViewAnimation()
    {
        // Counts the rating over 1 second, rounding each tween value up so the label moves in
        // whole tenths and ends exactly on afterRating.
        return Observable.ForEachAsync(
            ObservableTweener.FloatTweener(_awordInfo.beforeRaing, _awordInfo.afterRating, 1f)
                .Select(tweenValue => Mathf.CeilToInt(tweenValue)),
            intTweenValue => RatingValueChange(intTweenValue)
        );
    }
    
    /// <summary>
    /// アニメーションの再生前にアニメーションに使用するオブジェクトを初期化する
    /// </summary>
    private void ResetAnimation()
    {
        _bootyViewWidget.alpha = 0f;
        _ratingView.alpha = 0f;
        _textViewWidget.alpha = 0f;

        // 必要な情報がセットされている場合に各表示の初期化
        if (_awordInfo != null && _tournamentInfo != null)
        {
            var medalRatingAmount = _awordInfo.afterRating - _awordInfo.beforeRaing;
            var absMedalRatingAmount = Mathf.Abs(medalRatingAmount);
            // Because Mathf.Sign gives 1 for zero, an unchanged rating shows "+0.0"; a change from
            // 1200 to 1185 shows "-1.5".
            _bootyRatingLabel.text = (Mathf.Sign(medalRatingAmount) == 1f ? "+" : "-") + absMedalRatingAmount / 10 + "." + absMedalRatingAmount % 10;
            _totalRatingLabel.text = _awordInfo.beforeRaing / 10 + "." + _awordInfo.beforeRaing % 10;
            // Texture and text fields are filled here rather than during the animation, so setting
            // them after subscribing only shows up on the next subscription.
            _tournamentTextureField.mainTexture = _tournamentTexture;
            _medalRankNameLabel.text = _tournamentInfo.medalRankName;
            _medalRankUpdateTimeLabel.text = _tournamentInfo.medalRankUpdateTimeText;
            _otherText.text = _tournamentInfo.otherText;
        }
    }
    
    /// <summary>アニメーションをスキップする</summary>
    private void SkipAnimation()
    {
        // 各表示を終了状態にセット
        _bootyViewWidget.alpha = 1f;
        _ratingView.alpha = 1f;
        _textViewWidget.alpha = 1f;
        // Only the rating label needs its final value, since the other labels were already filled
        // by ResetAnimation.
        RatingValueChange(_awordInfo.afterRating);
    }

    /// <summary>レートの変動による表示の変更</summary>
    private void RatingValueChange(int rating)
    {
        // Splits the rating in tenths into whole and decimal parts: 1250 gives "125" and "0",
        // shown as "125.0".
        _totalRatingLabel.text = rating / 10 + "." + rating % 10;
    }
}
