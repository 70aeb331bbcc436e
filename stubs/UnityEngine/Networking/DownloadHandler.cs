// Stands in for UnityEngine.Networking.DownloadHandler: the body of a UnityWebRequest's answer.
namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        public abstract byte[] data { get; }
        public abstract string text { get; }
    }
}
