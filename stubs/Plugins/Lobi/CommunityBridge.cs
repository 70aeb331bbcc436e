// Stands in for the Kayac Lobi community bridge (CommunityBridge): opening the official community does nothing.
public static class CommunityBridge
{
	public static void officialCommunityHandler()
	{
	}
}
