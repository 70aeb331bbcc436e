// Replaces NGUI for this game: UIGrid, which lays out its (active) children in cells on Reposition.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UILayoutContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
        CellSnap,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    // How many cells a line holds before the next line starts; 0 for no limit.
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;

    public void AddChild(Transform trans)
    {
        if (trans == null) return;
        trans.SetParent(transform, false);
        Reposition();
    }

    public override void Reposition()
    {
        List<Transform> list = GetChildList();
        if (arrangement == Arrangement.CellSnap)
        {
            foreach (Transform t in list)
            {
                Vector3 p = t.localPosition;
                if (cellWidth > 0) p.x = Mathf.Round(p.x / cellWidth) * cellWidth;
                if (cellHeight > 0) p.y = Mathf.Round(p.y / cellHeight) * cellHeight;
                t.localPosition = p;
            }
        }
        else
        {
            int maxX = 0, maxY = 0;
            for (int i = 0; i < list.Count; i++)
            {
                int line = maxPerLine > 0 ? i / maxPerLine : 0;
                int place = maxPerLine > 0 ? i % maxPerLine : i;
                int x = arrangement == Arrangement.Horizontal ? place : line;
                int y = arrangement == Arrangement.Horizontal ? line : place;
                if (x > maxX) maxX = x;
                if (y > maxY) maxY = y;
                float z = list[i].localPosition.z;
                list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            }

            // Shift the block so that its pivot point sits on the grid's origin.
            Vector2 po = UIWidget.GetPivotOffset(pivot);
            float dx = po.x * maxX * cellWidth;
            float dy = (1f - po.y) * maxY * cellHeight;
            if (dx != 0f || dy != 0f)
            {
                foreach (Transform t in list)
                {
                    Vector3 p = t.localPosition;
                    t.localPosition = new Vector3(p.x - dx, p.y + dy, p.z);
                }
            }
        }
        if (onReposition != null) onReposition();
    }
}
