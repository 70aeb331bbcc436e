// The game's own manager, missing from the first commit, written from its callers: the notifications the game sets on
// the device, by kind of notification that the user switches on and off (AccountManager keeps the switches), through
// the push plug-in (FelloPush).
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class LocalPush : SAManagerBase<LocalPush>
{
	/// <summary>The kinds of notification the user can switch (the settings page shows a switch for each); the files
	/// name none by itself: the rival's challenge (the my page's rival battle notice) and the AP recovered.</summary>
	public enum NOTIFICATION_OPTION_TYPE
	{
		RIVAL_BATTLE,
		AP_RECOVERY,
	}

	/// <summary>Each kind of notification with the text the settings page shows for it.</summary>
	public static readonly Dictionary<NOTIFICATION_OPTION_TYPE, string> NOTIFICATION_OPTION_TYPES = new Dictionary<NOTIFICATION_OPTION_TYPE, string>
	{
		{ NOTIFICATION_OPTION_TYPE.RIVAL_BATTLE, "ライバルからの挑戦" },
		{ NOTIFICATION_OPTION_TYPE.AP_RECOVERY, "AP全回復" },
	};

	private FelloPush _pushObject;

	public FelloPush PushObject
	{
		get
		{
			if (_pushObject == null)
			{
				_pushObject = FindObjectOfType<FelloPush>();
			}
			return _pushObject;
		}
	}

	/// <summary>True while notifications are being set.</summary>
	public bool isBusy { get; private set; }

	/// <summary>Sets the device's notifications after the user's switches.</summary>
	public void appointomentNotification()
	{
		if (PushObject != null)
		{
			PushObject.SetNotificationsEnabled(AccountManager.IsEnableNotification);
		}
	}
}
