// The game's own framework (WeldaNex): extension methods on asset bundle manifests.
using System;
using UniRx;
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// AssetBundleManifestの拡張メソッド
	/// </summary>
	public static class AssetBundleManifestExtensions
	{
		/// <summary>
		/// バンドルが依存するすべてのバンドル名を依存される順に流し、最後にバンドル自身の名前を流す
		/// </summary>
		public static IObservable<string> GetAllParentDependenciesAsObservable(this AssetBundleManifest manifest, string bundleName)
		{
			// Deferred: the manifest is queried at each subscription, not when this method is
			// called.
			return Observable.Defer(() =>
			{
				var dependencies = manifest.GetAllDependencies(bundleName);
				// The bundle's own name always comes last.
				return dependencies.ToObservable().Concat(Observable.Return(bundleName));
			});
		}
	}
}
