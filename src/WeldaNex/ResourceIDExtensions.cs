// The game's own framework (WeldaNex): loading a resource straight from its resource ID string.
using System;

namespace WeldaNex
{
	/// <summary>
	/// リソースID（文字列）の拡張メソッド
	/// </summary>
	public static class ResourceIDExtensions
	{
		/// <summary>
		/// このリソースIDのリソースをロードする（SAResourceManager.LoadResourceAsObservableと同じ）
		/// </summary>
		public static IObservable<T> LoadResourceAsObservable<T>(this string resID, bool isAsync = false) where T : UnityEngine.Object
		{
			// Forwards unchanged, so loading behaviour and errors are those of SAResourceManager.
			return SAResourceManager.LoadResourceAsObservable<T>(resID, isAsync);
		}
	}
}
