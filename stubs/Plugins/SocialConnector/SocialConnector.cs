// Stands in for the SocialConnector share plug-in: the share sheet is not shown and nothing is posted.
namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url, string imagePath)
		{
		}
	}
}
