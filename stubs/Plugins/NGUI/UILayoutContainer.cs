// Replaces NGUI for this game: what UIGrid and UITable share: the children laid out, and laying out again when asked.
using System.Collections.Generic;
using UnityEngine;

public abstract class UILayoutContainer : MonoBehaviour
{
    public delegate void OnReposition();

    public bool hideInactive = true;
    // Set to lay out again at the next Update.
    public bool repositionNow = false;
    public OnReposition onReposition;

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // The children laid out, in order.
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public abstract void Reposition();
}
