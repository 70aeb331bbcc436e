// Replaces UniRx for this game: notices destroyed objects that were never active (Unity sends them no OnDestroy), checked in MainThreadDispatcher's Update.
using System;
using System.Collections.Generic;

namespace UniRx
{
    static class DestroyWatch
    {
        static readonly List<KeyValuePair<UnityEngine.Object, Action>> watched = new List<KeyValuePair<UnityEngine.Object, Action>>();

        public static void Add(UnityEngine.Object target, Action onDestroyed)
        {
            if (MainThreadDispatcher.Instance == target) return;
            watched.Add(new KeyValuePair<UnityEngine.Object, Action>(target, onDestroyed));
        }

        public static void Sweep()
        {
            if (watched.Count == 0) return;
            var gone = watched.FindAll(w => w.Key == null);
            if (gone.Count == 0) return;
            watched.RemoveAll(w => w.Key == null);
            foreach (var w in gone) MainThreadDispatcher.Run(w.Value);
        }
    }
}
