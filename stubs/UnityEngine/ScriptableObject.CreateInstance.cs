// Stands in for UnityEngine.ScriptableObject.CreateInstance: makes a data asset in memory and sends it Awake and OnEnable.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(string className)
        {
            var t = Types.Find(className, typeof(ScriptableObject));
            return t == null ? null : CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Wake();
            return so;
        }

        // Awake and OnEnable, sent once the fields are in place
        internal void Wake()
        {
            foreach (var message in new[] { "Awake", "OnEnable" })
            {
                var m = Messages.Find(GetType(), message);
                if (m != null) Messages.Invoke(this, m, null);
            }
        }
    }
}
