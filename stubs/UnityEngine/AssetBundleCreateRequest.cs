// Stands in for UnityEngine.AssetBundleCreateRequest: the answer of AssetBundle.LoadFromFileAsync / LoadFromMemoryAsync.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle bundle;

        public AssetBundle assetBundle { get { return bundle; } }
    }
}
