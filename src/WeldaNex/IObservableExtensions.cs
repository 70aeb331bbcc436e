// The game's own framework (WeldaNex): extension methods on observables.
using System;
using UniRx;

namespace WeldaNex
{
	/// <summary>
	/// IObservableの拡張メソッド
	/// </summary>
	public static class IObservableExtensions
	{
		/// <summary>
		/// nullでない値だけを通す
		/// </summary>
		public static IObservable<T> WhereNotNull<T>(this IObservable<T> source)
		{
			// For a non-nullable value type T nothing is null, so every value passes.
			return source.Where(value => value != null);
		}
	}
}
