// Stands in for UnityEngine.AndroidJavaObject/AndroidJavaClass: no Java here; calls do nothing and answer blank
// (a string answer is a folder of its own under Application.temporaryCachePath, so paths built from it stay local).
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string className, params object[] args) { javaName = className ?? "object"; }

        static T Blank<T>(string name)
        {
            if (typeof(T) == typeof(string))
            {
                string path = Path.Combine(Application.temporaryCachePath, "android", name);
                return (T)(object)path;
            }
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass(name);
            // Numbers and bools come back as zero and false, and any other reference type as null,
            // where Unity would return the Java side's real answer.
            return default(T);
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Blank<T>(javaName); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Blank<T>(javaName + "." + methodName); }
        public T Get<T>(string fieldName) { return Blank<T>(javaName + "." + fieldName); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return Blank<T>(javaName + "." + fieldName); }
        public void SetStatic<T>(string fieldName, T val) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
