// Stands in for UnityEngine.AssetBundleManifest: the list of bundles, their hashes and dependencies; empty unless a bundle holds one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();
        internal readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        public string[] GetAllAssetBundles() { return new List<string>(hashes.Keys).ToArray(); }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            Hash128 h;
            return assetBundleName != null && hashes.TryGetValue(assetBundleName, out h) ? h : default(Hash128);
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            string[] d;
            return assetBundleName != null && dependencies.TryGetValue(assetBundleName, out d) ? d : new string[0];
        }

        /// <summary>
        /// The full list is returned here, where Unity gives only the bundle's immediate
        /// dependencies.
        /// </summary>
        public string[] GetDirectDependencies(string assetBundleName) { return GetAllDependencies(assetBundleName); }
    }
}
