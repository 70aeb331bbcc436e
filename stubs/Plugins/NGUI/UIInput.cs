// Replaces NGUI for this game: UIInput, a text field that keeps its value and fires onChange and onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    // The input whose delegates are running.
    public static UIInput current;

    public UILabel label;
    public int characterLimit = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    [SerializeField] protected string mDefaultText = "";

    // Shown while the value is empty.
    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) return;
            mValue = v;
            UpdateLabel();
            Run(onChange);
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    void Start() { UpdateLabel(); }

    // As if the player pressed enter.
    public void Submit() { Run(onSubmit); }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    void Run(List<EventDelegate> list)
    {
        UIInput prev = current;
        current = this;
        try
        {
            EventDelegate.Execute(list);
        }
        finally
        {
            current = prev;
        }
    }
}
