// Stands in for UnityEngine.AssetBundleRequest: the answer of AssetBundle.LoadAssetAsync.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset { get { return loaded; } }
        public Object[] allAssets { get { return loaded == null ? new Object[0] : new[] { loaded }; } }
    }
}
