// Replaces NGUI for this game: UIDragDropItem, an object the player can drag and drop onto another.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    [System.NonSerialized] bool mDragging;

    // Sent by UICamera when a drag begins on this object.
    protected virtual void OnDragStart()
    {
        if (!enabled) return;
        mDragging = true;
    }

    // Sent by UICamera while this object is dragged: it follows the finger.
    protected virtual void OnDrag(Vector2 delta)
    {
        if (!mDragging) return;
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
    }

    // Sent by UICamera when the drag ends; the item is dropped on what is under the finger.
    protected virtual void OnDragEnd()
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    // The item was let go over surface (null when over nothing); then the drag is over.
    protected virtual void OnDragDropRelease(GameObject surface) { OnDragDropEnd(); }

    protected virtual void OnDragDropEnd() { }
}
