// Stands in for UnityEngine.Networking.DownloadHandlerBuffer: the answer kept in memory.
namespace UnityEngine.Networking
{
    public class DownloadHandlerBuffer : DownloadHandler
    {
        readonly UnityWebRequest request;

        /// <summary>
        /// Internal and bound to a request here, whereas Unity's DownloadHandlerBuffer has a public
        /// parameterless constructor.
        /// </summary>
        internal DownloadHandlerBuffer(UnityWebRequest request) { this.request = request; }

        public override byte[] data { get { return request.Result == null ? null : request.Result.bytes; } }
        public override string text { get { return request.Result == null ? null : request.Result.text; } }
    }
}
