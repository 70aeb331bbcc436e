/*
 * Property container for one key-value operation record, with timing, key and hit fields as
 * strings and only cacheTime and len as integers.
 */
namespace WeldaNex
{
    public class WWWResponse_Kv
    {
        public string time { get; set; }
        public string total_exec_msec { get; set; }
        public string uid { get; set; }
        public string op { get; set; }
        public int cacheTime { get; set; }
        public int len { get; set; }
        public string hit { get; set; }
        public string url { get; set; }
        public string cacheKey { get; set; }
    }
}
