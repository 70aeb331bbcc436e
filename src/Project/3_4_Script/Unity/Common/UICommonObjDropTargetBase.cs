/*
 * Base for drop targets that accept a dragged swipe unit of a given type. An accepted unit is
 * moved to this target's position and published through OnDropAsObservable. Drops are ignored
 * unless _isCanDrop and the unit's _isCanSwipe are both set.
 */
using System;
using UnityEngine;
using UniRx;

/// <summary>
/// ドラッグ交換先のオブジェクトのベースクラス。
/// 共通して持たせたい機能を実装する。
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class UICommonObjDropTargetBase<SwipeObject> : MonoBehaviour
	where SwipeObject : UICommonObjSwipeUnit
{
    /// <summary>
    /// ドラッグ交換を受け付けるかのフラグ
    /// </summary>
    public bool _isCanDrop = false;

    private Subject<SwipeObject> onDrop = new Subject<SwipeObject>();

    /// <summary>
    /// Drop Event
    /// </summary>
    public IObservable<SwipeObject> OnDropAsObservable()
    {
        return onDrop;
    }

    protected void OnDrop(GameObject drag)
    {
        if (!this._isCanDrop) { return; }

        // A dragged object without the unit component is ignored.
        var target = drag.GetComponent<SwipeObject>();

        if (target != null)
        {
            if (!target._isCanSwipe) { return; }
            target.gameObject.transform.position = transform.position;
            onDrop.OnNext(target);
        }
    }

}
