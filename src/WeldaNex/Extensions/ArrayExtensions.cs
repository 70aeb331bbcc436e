// The game's own framework (WeldaNex.Extensions): extension methods on arrays.
using System;

namespace WeldaNex.Extensions
{
	/// <summary>
	/// 配列の拡張メソッド
	/// </summary>
	public static class ArrayExtensions
	{
		/// <summary>各要素にactionを実行する</summary>
		public static void ForEach<T>(this T[] array, Action<T> action)
		{
			// Array.ForEach throws ArgumentNullException when the array or the action is null.
			Array.ForEach(array, action);
		}
	}
}
