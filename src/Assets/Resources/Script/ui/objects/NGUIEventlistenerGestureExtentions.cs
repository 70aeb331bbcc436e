/*
 * Turns an NGUI event listener's press and drag streams into gesture streams for swipe direction
 * and long press. Each stream detects one gesture, completes, then resubscribes through Repeat,
 * and one shared subscription serves all subscribers.
 */
using System;
using WeldaNex;
using UniRx;
using UnityEngine;

public static class NGUIEventlistenerGestureExtentions
{
    public static IObservable<float> OneShotRepeatSlideAngleObservable(
        this SAUtil_NGUIEventListener eventListener, float slideAngleDecisionLength)
    {
        if (eventListener == null)
            return null;

        // Drag deltas are summed from the press, and once the total passes
        // slideAngleDecisionLength the unsigned angle from left is emitted: with a limit of 20,
        // five (-5,0) drags give length 25 and angle 0.
        return eventListener.OnPressAsObservable()
            .Where(isPress => isPress) // ボタンが押された瞬間だけ反応
            .SelectMany(
                eventListener.OnDragAsObservable()) // ドラッグ位置を取得
            .Scan((x, y) => x + y)
            .Where(slideVec => slideVec.magnitude > slideAngleDecisionLength) // ドラッグ開始
            .Select(slideVec => Vector3.Angle(slideVec, Vector2.left))
            .Take(1) // 一度だけ発行してCOMPLETEにする
            .Repeat() // 再度監視状態に戻るようにして
            .Publish() // Takeでストリームを切らないように一つにして
            .RefCount(); // 複数人の事を考慮してRefCountする
    }

    public static IObservable<Unit> LongTapObservable(
        this SAUtil_NGUIEventListener eventListener, float decisionTime = 0.5f, float dragCancelLength = 5)
    {
        if (eventListener == null)
            return null;

        // Emits decisionTime seconds after a press unless accumulated drag passes dragCancelLength
        // or the button is released first; either one ends the round without emitting.
        return eventListener.OnPressAsObservable()
            .Where(isPress => isPress)
            .SelectMany(Observable.Timer(TimeSpan.FromSeconds(decisionTime)))
            .TakeUntil(eventListener.OnDragAsObservable()
                .Scan((x, y) => x + y)
                .Where(slideVec => slideVec.magnitude > dragCancelLength))
            .TakeUntil(eventListener.OnPressAsObservable()
                .Where(isPress => !isPress))
            .Select(time => Unit.Default)
            .Take(1)
            .Repeat()
            .Share();
    }
}
