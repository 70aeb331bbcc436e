// Replaces NGUI for this game: UISpriteData, one sprite's place and size in an atlas texture.
using System;

/// <summary>
/// Keeps no border fields, unlike NGUI's UISpriteData, which also has borderLeft, borderRight,
/// borderTop and borderBottom.
/// </summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;
}
