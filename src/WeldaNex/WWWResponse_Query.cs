/*
 * Property container for one query record: its time, SQL text and database, all strings.
 */
namespace WeldaNex
{
    public class WWWResponse_Query
    {
        public string time_msec { get; set; }
        public string sql { get; set; }
        public string db { get; set; }
    }
}
