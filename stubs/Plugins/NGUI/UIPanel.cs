// Replaces NGUI for this game: UIPanel, which keeps its alpha, depth, clipping rectangle and render queue.
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
        Explicit,
    }

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    // The mask of TextureMask clipping.
    public Texture2D clipTexture;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    // How far the clipped view has been scrolled.
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    // The clip rectangle: centre x, y and size.
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    // Size of the clip region.
    public float width { get { return mClipRange.z; } }

    public float height { get { return mClipRange.w; } }

    public void SetRect(float x, float y, float width, float height)
    {
        mClipRange = new Vector4(x, y, width, height);
    }

    // The clip region's corners in world space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] worldCorners
    {
        get
        {
            float x0 = mClipRange.x + mClipOffset.x - 0.5f * mClipRange.z;
            float y0 = mClipRange.y + mClipOffset.y - 0.5f * mClipRange.w;
            float x1 = x0 + mClipRange.z;
            float y1 = y0 + mClipRange.w;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(x0, y0, 0f),
                t.TransformPoint(x0, y1, 0f),
                t.TransformPoint(x1, y1, 0f),
                t.TransformPoint(x1, y0, 0f),
            };
        }
    }

    // Asks for a redraw; nothing is drawn here.
    public void SetDirty() { }

    // Nothing is drawn here, so no widget has a draw call.
    public UIDrawCall FindDrawCall(UIWidget w) { return null; }
}
