// Replaces NGUI for this game: UITexture, a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    /// <summary>
    /// Only kept in this stub; NGUI draws just this part of the texture.
    /// </summary>
    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    public override void MakePixelPerfect()
    {
        if (mTexture == null)
        {
            base.MakePixelPerfect();
            return;
        }
        TakeImageSize(mTexture.width, mTexture.height);
    }
}
