// Part of the engine stand-in: finds the game's message methods (Awake, Update, SendMessage targets) by name, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cacheNoArg = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The method named so on the class or its bases (nearest first), with no parameter or one.
        internal static MethodInfo Find(Type type, string name) { return Lookup(cache, type, name, 1); }

        // The same, with no parameter only (the life-cycle messages).
        internal static MethodInfo FindNoArg(Type type, string name) { return Lookup(cacheNoArg, type, name, 0); }

        static MethodInfo Lookup(Dictionary<Type, Dictionary<string, MethodInfo>> c, Type type, string name, int maxParams)
        {
            Dictionary<string, MethodInfo> byName;
            if (!c.TryGetValue(type, out byName)) c[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length > maxParams) continue;
                    if (found == null || (found.GetParameters().Length == 1 && m.GetParameters().Length == 0)) found = m;
                }
                if (found != null) break;
            }
            byName[name] = found;
            return found;
        }

        internal static object Invoke(Object target, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": " + e.Message);
                return null;
            }
        }

        // Calls the named method on every MonoBehaviour of the object; true if one had it.
        internal static bool Send(GameObject go, string name, object arg) { return Send(go, name, m => arg); }

        // The same, with the argument each method is to get.
        internal static bool Send(GameObject go, string name, Func<MethodInfo, object> argFor)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                var m = Find(mb.GetType(), name);
                if (m == null) continue;
                got = true;
                var routine = Invoke(mb, m, argFor(m)) as System.Collections.IEnumerator;
                if (routine != null && !mb.destroyed && go.activeInHierarchy) Coroutines.Start(mb, routine, null);
            }
            return got;
        }
    }
}
