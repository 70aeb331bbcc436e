// Replaces NGUI for this game: UIButton, which runs its onClick delegates when clicked and is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    // The button whose onClick delegates are running.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    bool mEnabled = true;

    // Whether the button takes clicks: the component is enabled, and so is its collider if it has one.
    public bool isEnabled
    {
        get
        {
            if (!enabled || !mEnabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get
        {
            Init();
            return mNormalSprite;
        }
        set
        {
            Init();
            mNormalSprite = value;
            if (mState == State.Normal) ApplySprite(value);
        }
    }

    protected override void OnInit()
    {
        UISprite sp = tweenTarget != null ? tweenTarget.GetComponent<UISprite>() : null;
        if (sp != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = sp.spriteName;
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        switch (state)
        {
            case State.Hover: ApplySprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
            case State.Pressed: ApplySprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite); break;
            case State.Disabled: ApplySprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite); break;
            default: ApplySprite(mNormalSprite); break;
        }
    }

    void ApplySprite(string name)
    {
        if (string.IsNullOrEmpty(name) || tweenTarget == null) return;
        UISprite sp = tweenTarget.GetComponent<UISprite>();
        if (sp != null) sp.spriteName = name;
    }

    // Sent by UICamera when the finger goes down and up on this object.
    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    // Sent by UICamera on a tap.
    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
