// Replaces NGUI for this game: UIRect, the base of widgets and panels (cached game object and transform).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public GameObject cachedGameObject { get { return gameObject; } }

    public Transform cachedTransform { get { return transform; } }
}
