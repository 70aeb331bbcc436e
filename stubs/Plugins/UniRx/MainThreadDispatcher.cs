// Replaces UniRx for this game: MainThreadDispatcher, the one object whose Update drives every UniRx clock (timers, frame counts, coroutines) on the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        public const string InstanceName = "MainThreadDispatcher";

        static MainThreadDispatcher instance;

        class Timer
        {
            public double due;
            public long order;
            public bool ignoreTimeScale;
            public Action action;
            public bool cancelled;
        }

        readonly List<Timer> timers = new List<Timer>();
        readonly List<KeyValuePair<int, Action>> frameTimers = new List<KeyValuePair<int, Action>>();
        long timerOrder;

        // Raised in the dispatcher's Update, LateUpdate and at the end of each frame.
        internal readonly System.Reactive.Subjects.Subject<Unit> update = new System.Reactive.Subjects.Subject<Unit>();
        internal readonly System.Reactive.Subjects.Subject<Unit> lateUpdate = new System.Reactive.Subjects.Subject<Unit>();
        internal readonly System.Reactive.Subjects.Subject<Unit> endOfFrame = new System.Reactive.Subjects.Subject<Unit>();

        // Made on first use, kept across scene loads.
        public static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject(InstanceName);
                    instance = go.AddComponent<MainThreadDispatcher>();
                    DontDestroyOnLoad(go);
                }
                return instance;
            }
        }

        public static new Coroutine StartCoroutine(IEnumerator routine)
        {
            return ((MonoBehaviour)Instance).StartCoroutine(routine);
        }

        internal static double Now(bool ignoreTimeScale)
        {
            return ignoreTimeScale ? Time.unscaledTime : Time.time;
        }

        // Runs the action in the first Update at or after the given clock time; disposing the result cancels it.
        internal static IDisposable AddTimer(double due, bool ignoreTimeScale, Action action)
        {
            var d = Instance;
            var timer = new Timer { due = due, order = d.timerOrder++, ignoreTimeScale = ignoreTimeScale, action = action };
            d.timers.Add(timer);
            return Disposable.Create(() => timer.cancelled = true);
        }

        // Runs the action in the dispatcher's Update of the frame that is `frames` frames after this one.
        internal static IDisposable AddFrameTimer(int frames, Action action)
        {
            bool cancelled = false;
            Instance.frameTimers.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, () => { if (!cancelled) action(); }));
            return Disposable.Create(() => cancelled = true);
        }

        void Awake()
        {
            if (instance == null) instance = this;
        }

        void Start()
        {
            base.StartCoroutine(EndOfFrameLoop());
        }

        void Update()
        {
            DestroyWatch.Sweep();
            RunTimers();
            RunFrameTimers();
            update.OnNext(Unit.Default);
        }

        void LateUpdate()
        {
            lateUpdate.OnNext(Unit.Default);
        }

        IEnumerator EndOfFrameLoop()
        {
            var wait = new WaitForEndOfFrame();
            while (true)
            {
                yield return wait;
                endOfFrame.OnNext(Unit.Default);
            }
        }

        // Timers added while these run wait for the next frame.
        void RunTimers()
        {
            double scaled = Now(false) + 1e-6, unscaled = Now(true) + 1e-6;
            var due = timers.FindAll(t => t.cancelled || t.due <= (t.ignoreTimeScale ? unscaled : scaled));
            if (due.Count == 0) return;
            foreach (var t in due) timers.Remove(t);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (var t in due)
                if (!t.cancelled) t.action();
        }

        void RunFrameTimers()
        {
            if (frameTimers.Count == 0) return;
            int now = Time.frameCount;
            var due = frameTimers.FindAll(t => t.Key <= now);
            if (due.Count == 0) return;
            frameTimers.RemoveAll(t => t.Key <= now);
            foreach (var t in due) t.Value();
        }

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }
}
