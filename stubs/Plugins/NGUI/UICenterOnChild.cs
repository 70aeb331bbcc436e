// Replaces NGUI for this game: UICenterOnChild, which scrolls its scroll view until the chosen child sits in the middle.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public delegate void OnFinished();

    // Pixels per second-ish strength of the glide towards the centre.
    public float springStrength = 8f;
    // How far a drag must go to flip to the next child.
    public float nextPageThreshold = 0f;
    // Center at once (no glide) when the view starts.
    public bool isDirectoryStart = false;
    public OnCenterCallback onCenter;
    public OnFinished onFinished;

    [System.NonSerialized] GameObject mCenteredObject;
    [System.NonSerialized] UIScrollView mScrollView;
    [System.NonSerialized] Vector3 mRemaining;
    [System.NonSerialized] bool mMoving;
    // As NGUI's spring does, a glide calls the onFinished that was set when it began.
    [System.NonSerialized] OnFinished mFinished;

    public GameObject centeredObject { get { return mCenteredObject; } }

    void Start()
    {
        if (mCenteredObject == null) Recenter(!isDirectoryStart);
    }

    void Update()
    {
        if (!mMoving) return;
        if (mScrollView == null)
        {
            mMoving = false;
            return;
        }
        Vector3 step = mRemaining * Mathf.Clamp01(springStrength * Time.deltaTime);
        if (mRemaining.magnitude < 0.5f || step.magnitude >= mRemaining.magnitude) step = mRemaining;
        mScrollView.MoveRelative(step);
        mRemaining -= step;
        if (mRemaining == Vector3.zero)
        {
            mMoving = false;
            if (mFinished != null) mFinished();
        }
    }

    // Glides the view until target is in the middle of the panel.
    public void CenterOn(Transform target) { CenterOn(target, false); }

    // Puts target in the middle of the panel at once.
    public void CenterOnDirect(Transform target) { CenterOn(target, true); }

    public void Recenter() { Recenter(true); }

    // Centers on the child nearest the middle of the panel, gliding when animate is set.
    public void Recenter(bool animate)
    {
        UIScrollView sv = ScrollView();
        Transform nearest = null;
        float best = float.MaxValue;
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            float d = sv != null ? OffsetToCenter(sv, child).sqrMagnitude : child.localPosition.sqrMagnitude;
            if (d < best)
            {
                best = d;
                nearest = child;
            }
        }
        if (nearest != null) CenterOn(nearest, !animate);
    }

    void CenterOn(Transform target, bool instant)
    {
        if (target == null) return;
        mCenteredObject = target.gameObject;
        mScrollView = ScrollView();
        mRemaining = mScrollView != null ? -OffsetToCenter(mScrollView, target) : Vector3.zero;
        mMoving = true;
        mFinished = onFinished;
        if (onCenter != null) onCenter(mCenteredObject);
        if (instant || mScrollView == null) Finish();
    }

    void Finish()
    {
        if (mScrollView != null) mScrollView.MoveRelative(mRemaining);
        mRemaining = Vector3.zero;
        mMoving = false;
        if (mFinished != null) mFinished();
    }

    UIScrollView ScrollView()
    {
        return NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    // How far target is from the middle of the panel's clip region, along the axes the view moves on.
    static Vector3 OffsetToCenter(UIScrollView sv, Transform target)
    {
        UIPanel panel = sv.panel;
        Vector3 p = panel.cachedTransform.InverseTransformPoint(target.position);
        Vector4 region = panel.baseClipRegion;
        Vector2 offset = panel.clipOffset;
        Vector3 d = new Vector3(p.x - (region.x + offset.x), p.y - (region.y + offset.y), 0f);
        if (!sv.canMoveHorizontally) d.x = 0f;
        if (!sv.canMoveVertically) d.y = 0f;
        return d;
    }
}
