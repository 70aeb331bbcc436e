// Stands in for the Kayac Lobi recording SDK (LobiRecBridge): no camera here, so no face capture.
namespace Kayac.Lobi.SDK
{
	public static class LobiRecBridge
	{
		public static bool IsFaceCaptureSupported()
		{
			return false;
		}
	}
}
