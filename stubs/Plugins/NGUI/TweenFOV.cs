// Replaces NGUI for this game: TweenFOV, a tween of the field of view of the object's camera.
using UnityEngine;

public class TweenFOV : UITweener
{
    public float from = 45f;
    public float to = 45f;

    public float value
    {
        get
        {
            Camera cam = GetComponent<Camera>();
            return cam != null ? cam.fieldOfView : 0f;
        }
        set
        {
            Camera cam = GetComponent<Camera>();
            if (cam != null) cam.fieldOfView = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenFOV Begin(GameObject go, float duration, float to)
    {
        TweenFOV comp = Begin<TweenFOV>(go, duration);
        comp.from = comp.value;
        comp.to = to;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
