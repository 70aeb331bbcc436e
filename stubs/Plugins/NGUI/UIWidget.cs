// Replaces NGUI for this game: UIWidget, a rectangle of the UI that keeps its colour, size, depth and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public bool autoResizeBoxCollider = false;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; ResizeCollider(); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; ResizeCollider(); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Where the pivot sits in the rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
    public Vector2 pivotOffset { get { return GetPivotOffset(mPivot); } }

    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

    // Nothing is drawn here, so a widget never has a draw call.
    public UIDrawCall drawCall { get { return null; } }

    public static Vector2 GetPivotOffset(Pivot pv)
    {
        float x = 0.5f, y = 0.5f;
        if (pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft) x = 0f;
        else if (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) x = 1f;
        if (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) y = 1f;
        else if (pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight) y = 0f;
        return new Vector2(x, y);
    }

    void ResizeCollider()
    {
        if (!autoResizeBoxCollider) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector2 po = pivotOffset;
        box.size = new Vector3(mWidth, mHeight, box.size.z);
        box.center = new Vector3((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight, box.center.z);
    }

    // Snaps the position to whole pixels; subclasses also take the size of their image.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }
}
