// The game's own framework (WeldaNex): the framework's constant values.
namespace WeldaNex
{
	/// <summary>
	/// WeldaNexの定数
	/// </summary>
	public static class SADefine
	{
		/// <summary>一日の秒数</summary>
		public const int SECONDS_PER_DAY = 60 * 60 * 24;
	}
}
