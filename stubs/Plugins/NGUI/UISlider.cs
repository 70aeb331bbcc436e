// Replaces NGUI for this game: UISlider, a progress bar the player can drag: a finger on its thumb (one with a collider)
// sets the value at the finger's point of the bar.
using UnityEngine;

public class UISlider : UIProgressBar
{
    protected override void Start()
    {
        base.Start();
        if (thumb == null || thumb.GetComponent<Collider>() == null) return;
        UIEventListener listener = UIEventListener.Get(thumb.gameObject);
        listener.onPress += (go, pressed) => { if (pressed) value = BarValue(UICamera.lastWorldPosition); };
        listener.onDrag += (go, delta) => value = BarValue(UICamera.lastWorldPosition);
    }
}
