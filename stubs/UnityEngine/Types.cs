// Part of the engine stand-in: finds a class by name (the game's first, then the plug-ins', then the engine's), as asset files name them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Types
    {
        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        static int Rank(Assembly a)
        {
            string n = a.GetName().Name;
            if (n == "Assembly-CSharp") return 0;
            if (n == "Assembly-CSharp-firstpass") return 1;
            if (a == typeof(Object).Assembly) return 2;
            return 3;
        }

        /// <summary>The class called name (simple or full name) that derives from baseType, or null.</summary>
        internal static Type Find(string name, Type baseType)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string key = baseType.FullName + "|" + name;
            Type found;
            if (cache.TryGetValue(key, out found)) return found;
            int best = int.MaxValue;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                int rank = Rank(a);
                if (rank == 3 || rank >= best) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                {
                    if (t == null || (t.Name != name && t.FullName != name)) continue;
                    if (!baseType.IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                    found = t;
                    best = rank;
                    break;
                }
            }
            if (found != null) cache[key] = found;
            return found;
        }
    }
}
