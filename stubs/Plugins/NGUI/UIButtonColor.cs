// Replaces NGUI for this game: UIButtonColor, which colours its target widget by state (normal, hover, pressed, disabled).
using UnityEngine;

/// <summary>
/// Unlike NGUI's UIButtonColor, it handles no hover or press events, so the colour changes only
/// through state or SetState.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    [System.NonSerialized] protected State mState = State.Normal;
    [System.NonSerialized] Color mDefaultColor;
    [System.NonSerialized] bool mInitDone;

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    // The target's colour in the normal state.
    public Color defaultColor
    {
        get
        {
            Init();
            return mDefaultColor;
        }
        set
        {
            Init();
            mDefaultColor = value;
            if (mState == State.Normal) ApplyColor();
        }
    }

    protected virtual void Awake() { Init(); }

    protected void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = w != null ? w.color : Color.white;
        OnInit();
    }

    protected virtual void OnInit() { }

    /// <summary>
    /// Applies the colour at once and ignores instant, whereas NGUI tweens to it over its duration
    /// unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        ApplyColor();
    }

    public Color ColorOf(State s)
    {
        switch (s)
        {
            case State.Hover: return hover;
            case State.Pressed: return pressed;
            case State.Disabled: return disabledColor;
            default: return mDefaultColor;
        }
    }

    void ApplyColor()
    {
        if (tweenTarget == null) return;
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) w.color = ColorOf(mState);
    }
}
