/*
 * Holds an LWF object for the free-battle result screen, mirrors the view horizontally from a
 * serialized flag, and hands the object out as a requested subtype; its animation completes at
 * once.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObject_PvPResultFreeBattleView : AppCustomBehaviour
{
    [SerializeField]
    private SALWFObjectBase lwfObject;

    [SerializeField]
    private BoolReactiveProperty _isReverse = new BoolReactiveProperty(false);

    [SerializeField]
    private bool autoClose = true;

    private void Start()
    {
        // The subscription also reacts to later changes: false gives X scale 1, true flips it to
        // -1.
        _isReverse.Subscribe(isReverse =>
        {
            isReverse = !isReverse;
            var scaleX = isReverse ? 1 : -1;
            this.transform.localScale = new Vector3(scaleX, 1f,1f) ;
        });
    }

    public IObservable<Unit> AnimationAsObservable()
    {
        return Observable.Empty<Unit>();
    }

    public T GetLFWObject<T>() where T : SALWFObjectBase
    {
        // Throws instead of returning null when the object is unset or not of type T.
        var result = this.lwfObject as T;

        if ( (UnityEngine.Object)result != null )
        {
            return result;
        }
        else
        {
            throw new Exception("LWFオブジェクトの取得に失敗しました");
        }
    }
}
