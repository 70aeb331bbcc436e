// Stands in for the StoreKit (App Store billing) plug-in's event listener component: no store is reached, so it
// receives no events.
using UnityEngine;

public class StoreKitEventListener : MonoBehaviour
{
}
