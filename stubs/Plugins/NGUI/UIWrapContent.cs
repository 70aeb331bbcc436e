// Replaces NGUI for this game: UIWrapContent, the endless list of a scroll view (the game reads its item spacing).
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    // Distance between two items.
    public int itemSize = 100;
}
