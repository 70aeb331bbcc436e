// Stands in for the native battery binding (BatteryInfoBinding): this machine reports no battery.
public static class BatteryInfoBinding
{
	/// <summary>Battery level from 0 to 1, or -1 when unknown (the caller then hides the battery display).</summary>
	public static float GetBatteryLevel()
	{
		return -1f;
	}

	/// <summary>Battery state; 1 means full or charging, 0 unknown.</summary>
	public static int GetBatteryState()
	{
		return 0;
	}
}
