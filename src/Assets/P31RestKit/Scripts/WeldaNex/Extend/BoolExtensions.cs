// The game's own framework (WeldaNex): extension methods on bool.
using System;

namespace WeldaNex
{
	/// <summary>
	/// boolの拡張メソッド
	/// </summary>
	public static class BoolExtensions
	{
		/// <summary>
		/// trueならthenSource、falseならelseSourceを返す
		/// </summary>
		public static IObservable<T> If<T>(this bool condition, IObservable<T> thenSource, IObservable<T> elseSource)
		{
			return condition ? thenSource : elseSource;
		}
	}
}
