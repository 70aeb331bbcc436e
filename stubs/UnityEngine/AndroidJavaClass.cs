// Stands in for UnityEngine.AndroidJavaClass: a Java class by name; there is no Java here.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
