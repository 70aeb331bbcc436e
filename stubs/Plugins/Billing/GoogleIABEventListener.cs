// Stands in for the Google IAB (Play billing) plug-in's event listener component: no store is reached, so it
// receives no events.
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
}
