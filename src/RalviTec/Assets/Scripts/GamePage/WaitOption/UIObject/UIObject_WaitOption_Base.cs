/*
 * Shared base for wait option views. It holds the data they show and a close callback for a view
 * to call when it finishes. It also holds a matching flag, false at first, that subclasses watch
 * to end their display.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// 待ち時間オプション要素のUIの共通処理や参照の保持
/// </summary>
public abstract class UIObject_WaitOption_Base<DataType> : SACustomBehaviour
{
    public Action OnClose;
    protected ReactiveProperty<bool> _isMatchingProperty = new ReactiveProperty<bool>(false);

    public abstract DataType Data
    {
        get;
        set;
    }

    public abstract IObservable<DataType> OnChangeDataObservable
    {
        get;
    }

    public bool IsMatching
    {
        get { return this._isMatchingProperty.Value; }
        set { this._isMatchingProperty.Value = value; }
    }
}
