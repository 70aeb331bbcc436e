// Replaces NGUI for this game: UILabel, a widget that keeps its text and colours.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] Color mEffectColor = Color.black;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    // Nothing is laid out on screen here, so any point of the label finds its first [url=...] link.
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        const string open = "[url=";
        int start = mText.IndexOf(open, System.StringComparison.Ordinal);
        if (start < 0) return null;
        start += open.Length;
        int end = mText.IndexOf(']', start);
        return end < 0 ? null : mText.Substring(start, end - start);
    }
}
