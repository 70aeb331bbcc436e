/*
 * Shared delegates for doing nothing, for rethrowing a given exception and for discarding a value
 * of any type.
 */
using System;

namespace WeldaNex
{
	/// <summary>
	/// 汎用的な空処理、例外送出処理
	/// </summary>
	public static class SAStubs
	{
		public static readonly Action Nop = () => { };

		public static readonly Action<Exception> Throw = (Exception ex) => { throw ex; };

		public static void Ignore<T>(T t)
		{
		}
	}
}
