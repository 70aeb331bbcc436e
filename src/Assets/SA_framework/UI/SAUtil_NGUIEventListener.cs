/*
 * Exposes the NGUI event messages received by this GameObject as UniRx observables. Each message
 * handler passes its argument to a Subject. A Subject is created only the first time its
 * AsObservable method is called. Until then, messages of that kind are dropped.
 */
using System;
using UniRx;
using UnityEngine;

namespace WeldaNex {

public class SAUtil_NGUIEventListener : MonoBehaviour {
    /// <summary>
    /// Each subject stays null until something asks for its stream, so events nobody listens to
    /// cost only a null check.
    /// </summary>
    Subject<Boolean>        onHoverSubject;
    Subject<Boolean>        onPressSubject;
    Subject<Unit>           onClickSubject;
    Subject<Unit>           onDoubleClickSubject;
    Subject<Boolean>        onSelectSubject;
    Subject<Vector2>        onDragSubject;
    Subject<GameObject>     onDropSubject;
    Subject<Boolean>        onTooltipSubject;
    Subject<float>          onScrollSubject;
    Subject<KeyCode>        onKeySubject;

    void OnHover( bool isOver )
    {
        // Hover messages that arrive before OnHoverAsObservable is first called are not stored or
        // replayed.
        if (onHoverSubject != null) onHoverSubject.OnNext (isOver);
    }
    public IObservable<Boolean> OnHoverAsObservable ()
    {
        // Returns the same Subject on every call, so all subscribers share one stream and each
        // receives every later message.
        return onHoverSubject ?? (onHoverSubject = new Subject<Boolean> ());
    }

    void OnPress( bool isDown )
    {
        if (onPressSubject != null) onPressSubject.OnNext (isDown);
    }
    public IObservable<Boolean> OnPressAsObservable ()
    {
        return onPressSubject ?? (onPressSubject = new Subject<Boolean> ());
    }

    void OnClick()
    {
        // Click carries no data, so Unit.Default just marks that it happened. Double-click does
        // the same.
        if (onClickSubject != null) onClickSubject.OnNext (Unit.Default);
    }
    public IObservable<Unit> OnClickAsObservable ()
    {
        return onClickSubject ?? (onClickSubject = new Subject<Unit> ());
    }

    void OnDoubleClick()
    {
        if (onDoubleClickSubject != null) onDoubleClickSubject.OnNext (Unit.Default);
    }

    public IObservable<Unit> OnDoubleClickAsObservable ()
    {
        return onDoubleClickSubject ?? (onDoubleClickSubject = new Subject<Unit> ());
    }

    void OnSelect( bool selected )
    {
        if (onSelectSubject != null) onSelectSubject.OnNext (selected);
    }

    public IObservable<Boolean> OnSelectAsObservable ()
    {
        return onSelectSubject ?? (onSelectSubject = new Subject<Boolean> ());
    }

    void OnDrag( Vector2 delta )
    {
        // Each frame's drag delta is forwarded as it is, without being added up.
        if (onDragSubject != null) onDragSubject.OnNext (delta);
    }

    public IObservable<Vector2> OnDragAsObservable ()
    {
        return onDragSubject ?? (onDragSubject = new Subject<Vector2> ());
    }

    void OnDrop( GameObject drag )
    {
        // The GameObject passed with the drop message is forwarded to subscribers unchanged.
        if (onDropSubject != null) onDropSubject.OnNext (drag);
    }
    public IObservable<GameObject> OnDropAsObservable ()
    {
        return onDropSubject ?? (onDropSubject = new Subject<GameObject> ());
    }

    void OnTooltip( bool show )
    {
        if (onTooltipSubject != null) onTooltipSubject.OnNext (show);
    }
    public IObservable<Boolean> OnTooltipAsObservable ()
    {
        return onTooltipSubject ?? (onTooltipSubject = new Subject<Boolean> ());
    }

    void OnScroll( float delta )
    {
        // The scroll amount is passed through as a float.
        if (onScrollSubject != null) onScrollSubject.OnNext (delta);
    }

    public IObservable<float> OnScrollAsObservable ()
    {
        return onScrollSubject ?? (onScrollSubject = new Subject<float> ());
    }

    void OnKey( KeyCode key )
    {
        if (onKeySubject != null) onKeySubject.OnNext (key);
    }

    public IObservable<KeyCode> OnKeyAsObservable ()
    {
        // Like the other streams, this one is created on first request and reused afterwards.
        return onKeySubject ?? (onKeySubject = new Subject<KeyCode> ());
    }

}

}
