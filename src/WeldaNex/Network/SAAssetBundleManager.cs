// The game's own framework (WeldaNex): fetches a file (a database, an asset bundle) by URL and hands it on as the type asked for.
using System;
using UniRx;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// URLからファイルを取得し、指定の型（WWW、AssetBundle、またはその中のアセット）で返す
	/// </summary>
	public static class SAAssetBundleManager
	{
		/// <summary>
		/// urlを取得して通知する。Tが WWW ならそのまま、AssetBundle ならバンドルを、
		/// それ以外ならバンドルの中のnameのアセットを返す
		/// </summary>
		public static IObservable<T> LoadAsObservable<T>(string url, LoadAssetBundle.Mode mode, string name) where T : class
		{
			return ObservableWWW.GetWWW(url)
				.Select(www =>
				{
					if (typeof(T) == typeof(WWW))
					{
						// The WWW, like the bundle below, is returned without being disposed here.
						return www as T;
					}
					var bundle = www.assetBundle;
					if (typeof(T) == typeof(AssetBundle))
					{
						return bundle as T;
					}
					if (bundle == null)
					{
						www.Dispose();
						return null;
					}
					var asset = bundle.LoadAsset(name) as T;
					// Unload(false) frees the bundle but keeps the loaded asset, so the returned
					// asset stays usable.
					bundle.Unload(false);
					www.Dispose();
					return asset;
				});
		}
	}
}
