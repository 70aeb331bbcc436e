/*
 * A scroll-list cell that shows one FreeBattleUserInfo and reports challenge taps. The value lives
 * in a reactive property that can be set through IScrollableCell.SetValue or the public property.
 * Start subscribes to it, so every non-null assignment redraws the labels, the emblem and the
 * rival or normal view. A UniRx ReactiveProperty replays its current value on subscription, so a
 * value set before Start is still drawn. The challenge button pushes whatever the property holds
 * at click time onto a subject exposed as an observable.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObject_FreeBattlePlayerCell : SACustomBehaviour, IScrollableCell<object>
{
    [UnityEngine.SerializeField]
    private UILabel _nameLabel;
    [UnityEngine.SerializeField]
    private UILabel _ratingLabel;
    [UnityEngine.SerializeField]
    private UILabel _periodLabel;
    [UnityEngine.SerializeField]
    private UILabel _resultRecordLabel;
    [UnityEngine.SerializeField]
    private GameObject _rivalView;
    [UnityEngine.SerializeField]
    private GameObject _normalView;
    [UnityEngine.SerializeField]
    private UIButton _challengeButton;
    [UnityEngine.SerializeField]
    private UIObject_Emblem _emblem;
    private ReactiveProperty<FreeBattleUserInfo> _freeBattleUserInfoProperty = new ReactiveProperty<FreeBattleUserInfo>();
    private Subject<FreeBattleUserInfo> _onClickChallengeButtonSubject = new Subject<FreeBattleUserInfo>();

    Transform IScrollableCell<object>.GetTransform()
    {
        return this.CacheTransform;
    }

    object IScrollableCell<object>.GetValue()
    {
        return this._freeBattleUserInfoProperty.Value;
    }

    void IScrollableCell<object>.SetValue(object value)
    {
        // A value of any other type becomes null through the cast, and the WhereNotNull in Start
        // skips it, so the cell keeps showing its previous player.
        this._freeBattleUserInfoProperty.Value = value as FreeBattleUserInfo;
    }

    public FreeBattleUserInfo FreeBattleUserInfo
    {
        get
        {
            return this._freeBattleUserInfoProperty.Value;
        }
        set
        {
            this._freeBattleUserInfoProperty.Value = value;
        }
    }

    public IObservable<FreeBattleUserInfo> OnClickChallengeButtonObservable
    {
        get
        {
            return this._onClickChallengeButtonSubject;
        }
    }

    private void Start()
    {
        // AddTo ties the subscription to this component, so it is disposed when the component is
        // destroyed.
        DisposableExtensions.AddTo<IDisposable>(_freeBattleUserInfoProperty.WhereNotNull<FreeBattleUserInfo>().Subscribe<FreeBattleUserInfo>(freeBattleUserInfo =>
        {
            this._nameLabel.text = freeBattleUserInfo.UserName;
            // Rating is kept in tenths: 1234 is shown as "123.4".
            this._ratingLabel.text = freeBattleUserInfo.Rating / 10 + "." + (freeBattleUserInfo.Rating % 10);
            // D3 pads to three digits, so period 7 is shown as 007.
            this._periodLabel.text = string.Format("第{0:D3}期", freeBattleUserInfo.Period);
            this._resultRecordLabel.text = string.Format("{0:D3}勝 {1:D3}敗", freeBattleUserInfo.WinNum, freeBattleUserInfo.LoseNum);
            this._emblem.EmblemPartsList = freeBattleUserInfo.EmblemPartsList;
            this._rivalView.SetActive(freeBattleUserInfo.IsRival);
            this._normalView.SetActive(!freeBattleUserInfo.IsRival);
        }), this);
        // The value is read at click time, so listeners get the cell's current player, or null if
        // none has been set.
        this._challengeButton.onClick.Add(new EventDelegate(() => this._onClickChallengeButtonSubject.OnNext(this._freeBattleUserInfoProperty.Value)));
    }
}
