using System;

namespace WeldaNex {

	/// <summary>
	/// 共通APIのテキスト情報テーブル
	/// </summary>
	[Serializable]
	public class SACommonAPITextTable {

		/// <summary>
		/// テーブルの配列。
		/// </summary>
		public string[] array;
		
		/// <summary>
		/// 初期化。
		/// </summary>
		public SACommonAPITextTable() {
			// One slot per COMMON_API_KIND value, so the enum values must run 0..n-1 with no gaps.
			array = new string[Enum.GetValues(typeof(COMMON_API_KIND)).Length];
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
		public string this[COMMON_API_KIND e] {
			// The enum value is used directly as the array index, so an enum value at or above the
			// member count would throw.
			set { array[(int)e] = value; }
			get { return array[(int)e]; }
		}
	}
}
