/*
 * Constant name suffixes for bundles, one each for iPhone, Android and Windows.
 */
namespace WeldaNex
{
	/// <summary>
	/// バンドルフッタ
	/// </summary>
	public static class BundleFooter
	{
		public const string IPhone = "_ios";
		public const string Android = "_android";
		public const string Windows = "";
	}
}
