// The game's own framework (WeldaNex): extension methods on string (written from its callers, which write text.IsNullOrEmpty()).
namespace WeldaNex
{
	/// <summary>
	/// stringの拡張メソッド
	/// </summary>
	public static class StringExtensions
	{
		/// <summary>nullか空文字ならtrue</summary>
		public static bool IsNullOrEmpty(this string text)
		{
			return string.IsNullOrEmpty(text);
		}
	}
}
