// Part of the engine stand-in: the pending MonoBehaviour.Invoke / InvokeRepeating calls, run by the frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
            public int addedFrame;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            entries.Add(new Entry { owner = owner, method = method, due = Engine.time + time, repeat = repeat, addedFrame = Engine.frameCount });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return entries.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (var e in entries.ToArray())
            {
                if (!entries.Contains(e)) continue;
                if (Engine.frameCount <= e.addedFrame || Engine.time < e.due - 1e-9) continue;
                if (e.owner.destroyed) { entries.Remove(e); continue; }
                if (e.repeat > 0f) e.due += e.repeat;
                else entries.Remove(e);
                var m = Messages.FindNoArg(e.owner.GetType(), e.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Messages.Invoke(e.owner, m, null);
            }
        }

        internal static void Clear() { entries.Clear(); }
    }
}
