// Replaces NGUI for this game: UIDrawCall, the clipping modes and draw-call queries (nothing is drawn here).
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }

    public int renderQueue;

    public Material dynamicMaterial { get { return null; } }

    // Frees the draw calls no panel uses; there are none to free.
    public static void ReleaseInactive() { }
}
