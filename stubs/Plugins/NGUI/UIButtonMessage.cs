// Replaces NGUI for this game: UIButtonMessage, which on a click sends its function name, with the clicked object, to
// its target (its own object if none).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // Sent by UICamera on a tap.
    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
