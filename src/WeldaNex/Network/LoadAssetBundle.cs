// The game's own framework (WeldaNex): how SAAssetBundleManager fetches a file.
namespace WeldaNex
{
	/// <summary>
	/// アセット（バンドル、DBなど）の取得の設定
	/// </summary>
	public class LoadAssetBundle
	{
		/// <summary>
		/// 取得の方法
		/// </summary>
		public enum Mode
		{
			/// <summary>StreamingAssets（または同じ形で置かれたURL）からそのまま読む</summary>
			StreamingAssets,
		}
	}
}
