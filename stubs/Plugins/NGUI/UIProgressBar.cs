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
}
