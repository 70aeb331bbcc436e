// Replaces NGUI for this game: UIDragScrollView, which passes drags on its object to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    // Sent by UICamera while the object is dragged.
    void OnDrag(Vector2 delta)
    {
        if (scrollView == null || !scrollView.enabled) return;
        Vector3 move = new Vector3(scrollView.canMoveHorizontally ? delta.x : 0f, scrollView.canMoveVertically ? delta.y : 0f, 0f);
        scrollView.MoveRelative(move);
    }
}
