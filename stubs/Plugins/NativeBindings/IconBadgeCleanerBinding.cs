// Stands in for the native app-icon badge binding (IconBadgeCleanerBinding): there is no icon badge to clear.
public static class IconBadgeCleanerBinding
{
	public static void Clean()
	{
	}
}
