// Stands in for UnityEngine.ResourceRequest: the answer of Resources.LoadAsync.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset { get { return loaded; } }
    }
}
