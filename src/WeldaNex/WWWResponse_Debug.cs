/*
 * A settable property container that groups request details, timing figures and log lines with
 * arrays of WWWResponse_Query and WWWResponse_Kv records.
 */
namespace WeldaNex
{
    public class WWWResponse_Debug
    {
        public bool mode { get; set; }
        public string requestUrl { get; set; }
        public string requestParam { get; set; }
        public double exec_time_sec { get; set; }
        public double use_memory_kb { get; set; }
        public int queryCount { get; set; }
        public string[] log { get; set; }
        public WWWResponse_Query[] query { get; set; }
        public WWWResponse_Kv[] kvs { get; set; }
    }
}
