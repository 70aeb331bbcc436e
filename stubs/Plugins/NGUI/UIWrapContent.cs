// Replaces NGUI for this game: UIWrapContent, the endless list of a scroll view: its children, itemSize apart,
// wrap around from one end to the other as the view scrolls past them.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    // Distance between two items.
    public int itemSize = 100;

    [System.NonSerialized] Vector2 mLastClipOffset;
    [System.NonSerialized] bool mSeen;

    // Wraps again whenever the scroll view has moved.
    void Update()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null) return;
        Vector2 offset = sv.panel.clipOffset;
        if (!mSeen)
        {
            mSeen = true;
            mLastClipOffset = offset;
        }
        if (offset != mLastClipOffset) WrapContent();
    }

    // Orders the children by name and sets them itemSize apart along the scroll direction.
    public void SortAlphabetically()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        bool horizontal = Horizontal(NGUITools.FindInParents<UIScrollView>(gameObject));
        for (int i = 0; i < list.Count; i++)
        {
            Transform t = list[i];
            t.SetSiblingIndex(i);
            Vector3 p = t.localPosition;
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, p.z) : new Vector3(0f, -i * itemSize, p.z);
        }
    }

    // Moves each child that is more than half the list's length away from the middle of the view to the other end.
    public void WrapContent()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null) return;
        UIPanel panel = sv.panel;
        mLastClipOffset = panel.clipOffset;
        mSeen = true;

        int count = transform.childCount;
        if (count == 0 || itemSize <= 0) return;
        float extents = itemSize * count * 0.5f;
        bool horizontal = Horizontal(sv);
        Vector4 region = panel.baseClipRegion;
        Vector3 center = panel.cachedTransform.TransformPoint(region.x + mLastClipOffset.x, region.y + mLastClipOffset.y, 0f);
        center = transform.InverseTransformPoint(center);

        for (int i = 0; i < count; i++)
        {
            Transform t = transform.GetChild(i);
            Vector3 p = t.localPosition;
            float d = horizontal ? p.x - center.x : p.y - center.y;
            float shift = 0f;
            while (d + shift < -extents) shift += extents * 2f;
            while (d + shift > extents) shift -= extents * 2f;
            if (shift == 0f) continue;
            if (horizontal) p.x += shift;
            else p.y += shift;
            t.localPosition = p;
        }
    }

    static bool Horizontal(UIScrollView sv)
    {
        return sv == null || sv.movement != UIScrollView.Movement.Vertical;
    }
}
