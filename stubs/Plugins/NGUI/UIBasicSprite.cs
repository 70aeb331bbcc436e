// Replaces NGUI for this game: UIBasicSprite, the common base of UISprite and UITexture (draw type).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    [SerializeField] protected Type mType = Type.Simple;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    // Simple and filled sprites take the size of their image; sliced and tiled ones keep theirs.
    protected void TakeImageSize(int w, int h)
    {
        base.MakePixelPerfect();
        if (mType != Type.Simple && mType != Type.Filled) return;
        if (w <= 0 || h <= 0) return;
        width = w;
        height = h;
    }
}
