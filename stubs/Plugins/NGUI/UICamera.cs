// Replaces NGUI for this game: UICamera, which delivers touches to UI objects as messages (OnPress, OnClick, OnDrag...).
// There is no screen here: the host (the Player, a test) touches an object by calling Tap or Drag.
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

    // A drag on go by delta, as NGUI sends it: OnPress(true), OnDragStart, OnDrag(delta), OnDragEnd, OnPress(false);
    // dropOn (may be null) is the object under the finger at the end, which gets OnDrop(go).
    public static bool Drag(GameObject go, Vector2 delta, GameObject dropOn)
    {
        if (!Begin(go)) return false;
        try
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            if (go != null) go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            if (go != null) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            lastTouchPosition += delta;
            hoveredObject = dropOn;
            if (go != null) go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            if (dropOn != null) dropOn.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
            if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            return true;
        }
        finally
        {
            End();
        }
    }

    static bool Begin(GameObject go)
    {
        if (!IsTouchable(go)) return false;
        current = list.Count > 0 ? list[0] : null;
        hoveredObject = go;
        lastHit = default(RaycastHit);
        return true;
    }

    static void End()
    {
        current = null;
    }
}
