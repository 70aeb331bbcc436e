// Replaces NGUI for this game: UIScrollView, which scrolls its panel's content (moves the panel, shifts its clip offset).
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public bool disableDragIfFits = false;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;

    [System.NonSerialized] UIPanel mPanel;
    [System.NonSerialized] bool mHasStart;
    [System.NonSerialized] Vector3 mStartPosition;
    [System.NonSerialized] Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) Awake();
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get
        {
            return movement == Movement.Horizontal || movement == Movement.Unrestricted
                || (movement == Movement.Custom && customMovement.x != 0f);
        }
    }

    public bool canMoveVertically
    {
        get
        {
            return movement == Movement.Vertical || movement == Movement.Unrestricted
                || (movement == Movement.Custom && customMovement.y != 0f);
        }
    }

    // A scroll view always sits on a panel.
    void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
        if (!mHasStart)
        {
            mHasStart = true;
            mStartPosition = transform.localPosition;
            mStartClipOffset = mPanel.clipOffset;
        }
    }

    // Moves the content by relative (in the panel's local space); the clip region follows the other way.
    public void MoveRelative(Vector3 relative)
    {
        UIPanel p = panel;
        transform.localPosition += relative;
        p.clipOffset = p.clipOffset - new Vector2(relative.x, relative.y);
    }

    // Back to where the view started.
    public void ResetPosition()
    {
        UIPanel p = panel;
        Vector3 pos = transform.localPosition;
        MoveRelative(new Vector3(mStartPosition.x - pos.x, mStartPosition.y - pos.y, 0f));
        p.clipOffset = mStartClipOffset;
    }

    // Content bounds are not measured here, so the view never needs pulling back.
    public bool RestrictWithinBounds(bool instant) { return false; }
}
