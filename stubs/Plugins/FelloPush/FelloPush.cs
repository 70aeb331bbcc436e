// Stands in for the FelloPush push-notification SDK (its FelloPush component): reaches no push service.
using UnityEngine;

public class FelloPush : MonoBehaviour
{
	bool _overlayPermission = true;

	/// <summary>Turns notifications on or off for this device; no notification is ever sent here.</summary>
	public void SetNotificationsEnabled(bool enabled)
	{
	}

	/// <summary>Whether the app may draw over other apps (an Android permission); granted here.</summary>
	public bool HasOverlayPermission()
	{
		return _overlayPermission;
	}

	/// <summary>Asks the user for the overlay permission; there is no one to ask, so it is granted.</summary>
	public void RequestOverlayPermission(bool force)
	{
		_overlayPermission = true;
	}
}
