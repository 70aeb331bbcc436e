// Replaces NGUI for this game: UIRoot, the top of a UI tree with its designed screen size.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1280;
    public int manualHeight = 720;
}
