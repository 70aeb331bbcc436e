// Replaces NGUI for this game: UIAtlas, a texture with a list of named sprites in it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] Texture mTexture;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Texture texture
    {
        get { return mTexture; }
    }

    // The sprite of that name, or null.
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name) || mSprites == null) return null;
        foreach (UISpriteData sp in mSprites)
            if (sp != null && sp.name == name) return sp;
        return null;
    }
}
