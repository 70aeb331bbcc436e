// Stands in for UnityEngine.WWW: a real HTTP request through HttpClient, or a file:// read. As in Unity a request is never done
// in the frame it starts; from the next frame on it is done (the stand-in waits for the answer then), so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly string requestUrl;
        readonly Task fetch;
        readonly int startFrame = Engine.frameCount;
        byte[] data = new byte[0];
        string err;
        Dictionary<string, string> headers = new Dictionary<string, string>();
        Texture2D tex;
        AssetBundle bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, WWWForm form, Dictionary<string, string> headers) : this(url, form == null ? null : form.data, Merge(form, headers)) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            fetch = Task.Run(() => Fetch(url, postData, headers));
        }

        static Dictionary<string, string> Merge(WWWForm form, Dictionary<string, string> headers)
        {
            var all = form == null ? new Dictionary<string, string>() : new Dictionary<string, string>(form.headers);
            if (headers != null) foreach (var kv in headers) all[kv.Key] = kv.Value;
            return all;
        }

        /// <summary>
        /// The version and crc arguments are ignored and nothing is cached here, so every call
        /// downloads again; Unity keeps bundles in its disk cache by version or hash and checks the
        /// crc.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) { Caching.Remember(url, hash); return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return LoadFromCacheOrDownload(url, hash); }

        void Fetch(string url, byte[] postData, Dictionary<string, string> reqHeaders)
        {
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || (!url.Contains("://") && File.Exists(url)))
                {
                    string path = LocalPath(url);
                    if (!File.Exists(path)) { err = "Couldn't open file " + path; return; }
                    data = File.ReadAllBytes(path);
                    return;
                }
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (reqHeaders != null)
                    foreach (var kv in reqHeaders)
                    {
                        if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", kv.Value);
                        }
                        else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                using (var res = client.SendAsync(req).GetAwaiter().GetResult())
                {
                    data = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    var h = new Dictionary<string, string>();
                    h["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
                    foreach (var kv in res.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    foreach (var kv in res.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    headers = h;
                    if ((int)res.StatusCode >= 400) err = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        static string LocalPath(string url)
        {
            if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return url;
            string p = url.Substring(5);
            if (p.StartsWith("///")) p = p.Substring(2);
            else if (p.StartsWith("//")) p = p.Substring(2);
            return Uri.UnescapeDataString(p);
        }

        void Wait() { fetch.Wait(); }

        public override bool keepWaiting { get { return !isDone; } }

        public bool isDone
        {
            get
            {
                if (Engine.frameCount == startFrame) return false;
                Wait();
                return true;
            }
        }
        /// <summary>
        /// Only 0 or 1 is reported, unlike Unity, which gives fractional values while the transfer
        /// runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public string url { get { return requestUrl; } }
        public string error { get { Wait(); return err; } }
        public byte[] bytes { get { Wait(); return data; } }
        public Dictionary<string, string> responseHeaders { get { Wait(); return headers; } }

        public string text
        {
            get
            {
                var b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>
        /// The texture is decoded once and reused on later reads, whereas Unity allocates a new
        /// Texture2D on each access of this property.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && error == null) bundle = AssetBundle.FromBytes(requestUrl, data);
                return bundle;
            }
        }

        /// <summary>
        /// The body is empty, so nothing is aborted or freed; Unity's Dispose stops an unfinished
        /// request and releases its resources.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }

        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*')
                    sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(((int)b).ToString("x2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }

        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length)
                {
                    bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else bytes.AddRange(e.GetBytes(c.ToString()));
            }
            return e.GetString(bytes.ToArray());
        }
    }
}
