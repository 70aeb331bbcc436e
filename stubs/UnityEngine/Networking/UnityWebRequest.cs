// Stands in for UnityEngine.Networking.UnityWebRequest: a GET or POST carried out by the stand-in WWW (HttpClient, file://).
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly byte[] body;
        WWW www;

        public UnityWebRequest(string url, string method) : this(url, method, null) { }

        UnityWebRequest(string url, string method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            // Always gets a buffer download handler, whereas Unity's (url, method) constructor
            // leaves downloadHandler null.
            downloadHandler = new DownloadHandlerBuffer(this);
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, "POST", formData.data);
            foreach (var kv in formData.headers) r.headers[kv.Key] = kv.Value;
            return r;
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        public AsyncOperation SendWebRequest()
        {
            // The timeout is not passed on, so requests here never time out by it.
            www = new WWW(url, method == "POST" ? (body ?? new byte[0]) : null, headers);
            return new AsyncOperation();
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        internal WWW Result { get { return www; } }

        public bool isDone { get { return www != null && www.isDone; } }
        public string error { get { return www == null ? null : www.error; } }
        public bool isNetworkError { get { return www != null && www.error != null && responseCode == 0; } }
        public bool isHttpError { get { return responseCode >= 400; } }

        public long responseCode
        {
            get
            {
                string status;
                if (www == null || !www.responseHeaders.TryGetValue("STATUS", out status)) return 0;
                var parts = status.Split(' ');
                long code;
                return parts.Length > 1 && long.TryParse(parts[1], out code) ? code : 0;
            }
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return www != null && www.responseHeaders.TryGetValue(name.ToUpperInvariant(), out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders() { return www == null ? null : www.responseHeaders; }

        /// <summary>
        /// Releases nothing here, unlike Unity, which frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
