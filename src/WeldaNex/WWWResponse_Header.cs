/*
 * Property container for a response header in which most flags are strings, unlike
 * SAWWWManagerBase.Header, where authFlg is an int and isMaintenance a string.
 */
namespace WeldaNex
{
    public class WWWResponse_Header
    {
        public string authFlg { get; set; }
        public string latestVersion { get; set; }
        public string minimumVersion { get; set; }
        public string newToken { get; set; }
        public string regenerateTokenFlg { get; set; }
        public string requestUrl { get; set; }
        public string time { get; set; }
        public string token { get; set; }
        public int isMaintenance { get; set; }
        public int hasSystemError { get; set; }
    }
}
