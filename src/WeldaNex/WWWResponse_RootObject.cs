/*
 * Generic envelope that pairs a WWWResponse_Header and a result of type T with an rh string and
 * optional debug data.
 */
namespace WeldaNex
{
    public class WWWResponse_RootObject<T>
    {
        public WWWResponse_Header header { get; set; }
        public T result { get; set; }
        public string rh { get; set; }

        public WWWResponse_Debug debug { get; set; }
    }
}
