/*
 * Acts as a color button cell. It shows or hides a selection marker, enables or disables its
 * button, and on click passes its color type to the callback its owner assigned.
 */
using System;
using WeldaNex;
using UnityEngine;

public class UIObject_EmblemColorCell : SACustomBehaviour
{
    [SerializeField]
    private UIButton _button;

    [SerializeField]
    private GameObject _objSelected;

    private API_emblem_getEmblem.colorInfo _colorInfo;

    /// <summary>
    /// コールバック
    /// </summary>
    public Action<int> callback;

    public UIButton Button
    {
        get
        {
            return _button;
        }
    }

    public API_emblem_getEmblem.colorInfo ColorInfo
    {
        get
        {
            return _colorInfo;
        }
        set
        {
            _colorInfo = value;
        }
    }

    public bool IsButtonEnable
    {
        get { return _button.isEnabled; }
        set { _button.isEnabled = value; }
    }
    
    public bool IsSelected
    {
        get { return _objSelected.activeSelf; }
        set { _objSelected.SetActive(value); }
    }
    
    public int CurrentColorType
    {
        get { return _colorInfo.COLOR; }
    }


    /// <summary>
    /// 初期化
    /// </summary>
    protected void Awake()
    {
        // The serialized button is replaced by the UIButton on this GameObject, which must exist.
        _button = GetComponent<UIButton>();
        _button.onClick.Add(new EventDelegate(() =>
        {
            // A cell without a callback ignores clicks. ColorInfo must be set together with the
            // callback, because CurrentColorType reads it.
            if (null != callback)
            {
                callback(CurrentColorType);
            }
        }));
    }
}
