using System;

namespace WeldaNex {

	/// <summary>
	/// 環境情報テキストテーブル。
	/// </summary>
	[Serializable]
	public class SAEnvironmentTextTable {
		
		/// <summary>
		/// テーブルの配列。
		/// </summary>
		public string[] array;
		
		/// <summary>
		/// 初期化。
		/// </summary>
		public SAEnvironmentTextTable() {
			// One slot per ENVIRONMENT_KIND value, so the enum values must run 0..n-1 with no
			// gaps.
			array = new string[Enum.GetValues(typeof(ENVIRONMENT_KIND)).Length];
		}
		
		/// <summary>
		/// インデクサ。
		/// </summary>
		/// <param name="i">iラベル値。</param>
		public string this[int i] {
			// An index outside 0..n-1 throws IndexOutOfRangeException.
			set { array[i] = value; }
			get { return array[i]; }
		}
		
		/// <summary>
		/// インデクサ。
		/// </summary>
		/// <param name="e">列挙型のインスタンス。</param>
		public string this[ENVIRONMENT_KIND e] {
			// The enum value is used directly as the array index, so an enum value at or above the
			// member count would throw.
			set { array[(int)e] = value; }
			get { return array[(int)e]; }
		}
	}
}
