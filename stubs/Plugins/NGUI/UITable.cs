// Replaces NGUI for this game: UITable, which lays out its (active) children by the size of their widgets on Reposition.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UILayoutContainer
{
    public enum Direction
    {
        Down,
        Up,
    }

    // Cells per row; 0 puts every child in one row.
    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;

    public override void Reposition()
    {
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        int rows = list.Count == 0 ? 0 : (list.Count + cols - 1) / cols;

        Rect[] bounds = new Rect[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < list.Count; i++)
        {
            bounds[i] = WidgetBounds(list[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].width);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].height);
        }

        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols; c++)
            {
                int i = r * cols + c;
                if (i >= list.Count) break;
                Rect b = bounds[i];
                Vector3 p = list[i].localPosition;
                p.x = x + padding.x - b.xMin;
                if (direction == Direction.Down) p.y = -y - padding.y - b.yMax;
                else p.y = y + padding.y - b.yMin;
                list[i].localPosition = p;
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
        if (onReposition != null) onReposition();
    }

    // The rectangle the widgets under child cover, in child's own space (x, y from its bottom-left).
    static Rect WidgetBounds(Transform child)
    {
        bool any = false;
        float xMin = 0f, yMin = 0f, xMax = 0f, yMax = 0f;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>(false))
        {
            if (!w.enabled) continue;
            Vector3 offset = Vector3.zero;
            Vector3 scale = Vector3.one;
            // The offset and scale combine only each level's localScale and localPosition and
            // ignore rotation, whereas NGUI measures widget bounds through the full transform
            // matrix, so a rotated child can get bounds here that differ from NGUI's.
            for (Transform t = w.transform; t != null && t != child; t = t.parent)
            {
                offset = Vector3.Scale(offset, t.localScale) + t.localPosition;
            }
            for (Transform t = w.transform; t != null && t != child; t = t.parent) scale = Vector3.Scale(scale, t.localScale);
            Vector2 po = w.pivotOffset;
            float left = offset.x - po.x * w.width * scale.x;
            float bottom = offset.y - po.y * w.height * scale.y;
            float right = left + w.width * scale.x;
            float top = bottom + w.height * scale.y;
            if (!any)
            {
                xMin = left; yMin = bottom; xMax = right; yMax = top;
                any = true;
            }
            else
            {
                xMin = Mathf.Min(xMin, left); yMin = Mathf.Min(yMin, bottom);
                xMax = Mathf.Max(xMax, right); yMax = Mathf.Max(yMax, top);
            }
        }
        return Rect.MinMaxRect(xMin, yMin, xMax, yMax);
    }
}
