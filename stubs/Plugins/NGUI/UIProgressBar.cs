// Replaces NGUI for this game: UIProgressBar, a value from 0 to 1 (in steps if set) that fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    // The bar whose onChange delegates are running.
    public static UIProgressBar current;

    public Transform thumb;
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

    // 0 or 1: any value; more: that many evenly spaced values from 0 to 1.
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }

    public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }

    public FillDirection fillDirection { get { return mFill; } set { mFill = value; } }

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            PlaceThumb();
            if (before == this.value) return;
            UIProgressBar prev = current;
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

    protected virtual void Start() { PlaceThumb(); }

    // The thumb stands at the value's point of the bar.
    void PlaceThumb()
    {
        if (thumb != null && mBG != null) thumb.position = BarPoint(value);
    }

    // The bar is the background widget's rectangle, filled in mFill's direction: the point of value v on its middle line,
    // and the value where a world point falls along it.
    Vector3 BarPoint(float v)
    {
        Vector2 po = mBG.pivotOffset;
        float t = mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom ? 1f - v : v;
        bool horizontal = mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
        Vector3 local = horizontal ? new Vector3((t - po.x) * mBG.width, (0.5f - po.y) * mBG.height, 0f) : new Vector3((0.5f - po.x) * mBG.width, (t - po.y) * mBG.height, 0f);
        return mBG.transform.TransformPoint(local);
    }

    protected float BarValue(Vector3 world)
    {
        if (mBG == null) return value;
        Vector3 local = mBG.transform.InverseTransformPoint(world);
        Vector2 po = mBG.pivotOffset;
        bool horizontal = mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft;
        float t = horizontal ? local.x / mBG.width + po.x : local.y / mBG.height + po.y;
        return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom ? 1f - t : t;
    }
}
