// Replaces NGUI for this game: UIToggle, a check box or radio button that keeps its value and fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> list = new List<UIToggle>();

    // The toggle whose onChange delegates are running.
    public static UIToggle current;

    // Toggles of one group (not 0) are exclusive: turning one on turns the others off.
    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [System.NonSerialized] bool mIsActive;
    [System.NonSerialized] bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (mStarted) Set(value);
            else startsActive = value;
        }
    }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    // Takes its starting value without firing onChange.
    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = startsActive;
        if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
    }

    // Sent by UICamera on a tap.
    void OnClick()
    {
        if (!enabled) return;
        if (group != 0 && value && !optionCanBeNone) return;
        value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;

        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other == this || other.group != group) continue;
                if (other.mStarted) other.Set(false);
                else other.startsActive = false;
            }
        }

        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

        UIToggle prev = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = prev;
        }
    }
}
