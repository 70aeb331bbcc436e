/*
 * Scrolls scrollTarget so the page at DisplayPageIndex sits at the origin, tweening its local
 * position. Once the tween ends, only that page stays active. Two extra subscriptions clamp
 * out-of-range indexes into the list, and the clamped write triggers the scroll. The page list
 * comes from SetScrollObjectList.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using WeldaNex;
using UniRx;

/// <summary>
/// スクロールスナップ機能(ID:174198)
/// </summary>
public class UIScrollPageRoot : SACustomBehaviour
{
    [SerializeField]
    private Transform scrollTarget;
    [SerializeField]
    private float tweenTime;
    [SerializeField]
    private SATweenCalculator.EaseType easeType;

    private List<GameObject> scrollObjectList = new List<GameObject>();
    private IntReactiveProperty displayPageIndexProperty = new IntReactiveProperty();
    
    public IObservable<int> OnChangeDisplayPageIndexObserbable
    {
        get { return displayPageIndexProperty; }
    }

    public int DisplayPageIndex
    {
        get { return displayPageIndexProperty.Value; }
        set { displayPageIndexProperty.Value = value; }
    }

    #region MonoBehaviourメソッド

    public void Start()
    {
        IDisposable tweenDisposable = null;
        displayPageIndexProperty
            .Where(displayPageIndex => scrollObjectList != null &&
                   displayPageIndex >= 0 && displayPageIndex < scrollObjectList.Count)
            .Subscribe(displayPageIndex =>
            {
                // A new index cancels the running tween, so two tweens never write the position at
                // the same time.
                if(tweenDisposable != null)
                {
                    tweenDisposable.Dispose();
                }
                    
                // All pages are activated first, so pages passed over during the move are shown.
                scrollObjectList.ForEach(scrollObject => scrollObject.SetActive(true));
                // The target is the negated page position: a page at (1280, 0, 0) moves
                // scrollTarget to (-1280, 0, 0).
                tweenDisposable = ObservableTweener.Vector3Tweener(scrollTarget.localPosition,
                    scrollObjectList[displayPageIndex].transform.localPosition * -1f, tweenTime, easeType)
                    .Subscribe(tweenValue => scrollTarget.localPosition = tweenValue, () =>
                    {
                        scrollObjectList
                            .Where(scrollObject => displayPageIndexProperty.Value >= 0 &&
                                   displayPageIndexProperty.Value < scrollObjectList.Count &&
                                   scrollObject != scrollObjectList[displayPageIndex])
                            .ForEach(scrollObject => scrollObject.SetActive(false));
                    })
                    .AddTo(scrollTarget);
            });

        // Clamping: a negative value is rewritten to 0, and with 3 pages a value of 5 becomes 2.
        // The rewritten value passes the range filter above and starts a scroll.
        displayPageIndexProperty.Where(value => value < 0).Subscribe(value => displayPageIndexProperty.Value = 0);
        displayPageIndexProperty
            .Where(value => scrollObjectList != null && scrollObjectList.Count > 0 && !(value < scrollObjectList.Count))
            .Subscribe(value => displayPageIndexProperty.Value = scrollObjectList.Count - 1);
    }

    #endregion

    #region パブリックメソッド

    public void SetScrollObjectList(List<GameObject> scrollObjectList)
    {
        this.scrollObjectList.Clear();
        // A null argument becomes an empty list. Replacing the list does not scroll by itself; a
        // later change of DisplayPageIndex does.
        this.scrollObjectList = scrollObjectList ?? new List<GameObject>();
    }

    #endregion
}
