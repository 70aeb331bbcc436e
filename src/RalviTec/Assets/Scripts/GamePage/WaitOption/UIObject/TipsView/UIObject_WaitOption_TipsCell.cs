/*
 * Scroll cell that shows one tips text. The text lives in a reactive property that Start binds to
 * the label, so a value set before or after Start reaches the label.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// ロード画面の「TIPS」のセルのUI
/// </summary>
public class UIObject_WaitOption_TipsCell : SACustomBehaviour, IScrollableCell<string>
{
    [SerializeField]
    private UILabel _tipsLabel;

    private ReactiveProperty<string> _tipsTextProperty = new ReactiveProperty<string>();

    Transform IScrollableCell<string>.GetTransform()
    {
        return this.CacheTransform;
    }
    /// <summary>
    /// GetValue and SetValue use the same property as TipsText, so the scroll list and direct
    /// callers share one value.
    /// </summary>
    string IScrollableCell<string>.GetValue()
    {
        return this._tipsTextProperty.Value;
    }
    void IScrollableCell<string>.SetValue(string value)
    {
        this._tipsTextProperty.Value = value;
    }
    public string TipsText
    {
        get { return this._tipsTextProperty.Value; }
        set { this._tipsTextProperty.Value = value; }
    }

    void Start()
    {
        this._tipsTextProperty.Subscribe(text =>
        {
            _tipsLabel.text = text;
        });
    }
}
