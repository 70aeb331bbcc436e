// Replaces NGUI for this game: UICamera, which delivers touches to UI objects as messages (OnPress, OnClick, OnDrag...).
// There is no screen here: the host (the Player, a test) touches an object by calling Tap, or drags
// a finger over widgets by Press, Move and Release, a few frames apart.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();

    // The UICamera sending the current event.
    public static UICamera current;
    static Camera mCamera;

    // The camera of the UI that events go through: the UICamera's own, else the main camera.
    public static Camera currentCamera
    {
        get
        {
            if (mCamera == null && list.Count > 0) mCamera = list[0].GetComponent<Camera>();
            return mCamera != null ? mCamera : Camera.main;
        }
        set { mCamera = value; }
    }
    // What the last touch struck (nothing is cast here, so an empty hit).
    public static RaycastHit lastHit;
    // Screen position of the last touch.
    public static Vector2 lastTouchPosition = Vector2.zero;
    // The object under the finger.
    public static GameObject hoveredObject;

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    // Whether a touch can reach go: it is active and its collider, if it has one, is enabled.
    public static bool IsTouchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    // A tap on go, as NGUI sends it: OnPress(true), OnPress(false), then OnClick. False if go cannot be touched.
    public static bool Tap(GameObject go)
    {
        if (!Begin(go)) return false;
        try
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            if (go == null) return true;
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (go == null || !go.activeInHierarchy) return true;
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }
        finally
        {
            End();
        }
    }

    // The object a finger is down on (Press), and whether it has moved since (a drag).
    static GameObject mPressed;
    static bool mDragStarted;

    // The world point under the finger (a touched object's position).
    public static Vector3 lastWorldPosition;

    // A finger put down on go, as NGUI sends it: OnPress(true). False if go cannot be touched.
    public static bool Press(GameObject go)
    {
        if (!Begin(go)) return false;
        mPressed = go;
        mDragStarted = false;
        try { go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver); }
        finally { End(); }
        return true;
    }

    // The pressed finger moved to a world point: the first move starts the drag (OnDragStart), then OnDrag(delta) to
    // the pressed object.
    public static void Move(Vector3 worldPosition)
    {
        GameObject go = mPressed;
        if (go == null) return;
        Vector2 delta = new Vector2(worldPosition.x - lastWorldPosition.x, worldPosition.y - lastWorldPosition.y);
        current = list.Count > 0 ? list[0] : null;
        lastWorldPosition = worldPosition;
        lastTouchPosition += delta;
        try
        {
            if (!mDragStarted) go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            mDragStarted = true;
            if (go != null) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        finally { End(); }
    }

    // The finger lifted over dropOn (what is under it; null: nothing that can be touched), in NGUI's order: OnDragEnd,
    // OnPress(false), then OnDrop(the dragged object) to dropOn.
    public static void Release(GameObject dropOn)
    {
        GameObject go = mPressed;
        mPressed = null;
        if (go == null) return;
        current = list.Count > 0 ? list[0] : null;
        hoveredObject = IsTouchable(dropOn) ? dropOn : null;
        try
        {
            if (mDragStarted && go != null) go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (mDragStarted && hoveredObject != null && go != null) hoveredObject.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
        }
        finally { End(); }
    }

    static bool Begin(GameObject go)
    {
        if (!IsTouchable(go)) return false;
        current = list.Count > 0 ? list[0] : null;
        hoveredObject = go;
        lastWorldPosition = go.transform.position;
        lastHit = default(RaycastHit);
        return true;
    }

    static void End()
    {
        current = null;
    }
}
