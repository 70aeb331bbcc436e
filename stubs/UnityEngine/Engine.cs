// The host's frame loop, which Unity runs inside itself: public so that the Player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal enum Phase { Idle, Start, Update, Coroutines, LateUpdate, EndOfFrame, Destroy }

        class PendingDestroy
        {
            public Object target;
            public double due;
        }

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

        internal static int frameCount;
        internal static double time, deltaTime, unscaledTime, levelLoadTime;
        internal static Phase phase = Phase.Idle;

        /// <summary>Seconds that one frame lasts (unscaled). Default 1/30.</summary>
        public static float FrameTime { get; set; } = 1f / 30f;

        /// <summary>Frames run since the start (or the last Reset).</summary>
        public static int FrameCount { get { return frameCount; } }

        /// <summary>Runs one frame: Start of new behaviours, Update, coroutines and Invokes, LateUpdate, end of frame, destroys.</summary>
        public static void Step()
        {
            // No FixedUpdate is sent anywhere in this loop, unlike Unity's, which calls it on each
            // physics step before Update.
            frameCount++;
            deltaTime = FrameTime * Time.timeScale;
            time += deltaTime;
            unscaledTime += FrameTime;

            phase = Phase.Start;
            RunStarts();
            Animator.EnterFirstStates();

            phase = Phase.Update;
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");

            phase = Phase.Coroutines;
            Coroutines.ResumeFrame();
            Invokes.Run();

            phase = Phase.LateUpdate;
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");

            phase = Phase.EndOfFrame;
            Coroutines.ResumeEndOfFrame();

            phase = Phase.Destroy;
            RunDestroys();
            phase = Phase.Idle;
        }

        /// <summary>Runs n frames.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>Runs frames until the condition holds (checked before each frame) or maxFrames have run; true if it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        /// <summary>Destroys every object at once and sets the clock back to 0 (for tests).</summary>
        public static void Reset()
        {
            // OnDestroy may make new objects (a singleton's getter): destroy until none is left.
            for (int guard = 0; guard < 10 && gameObjects.Exists(g => !g.destroyed); guard++)
            {
                foreach (var go in gameObjects.ToArray())
                    if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
                foreach (var go in gameObjects.ToArray())
                    if (!go.destroyed) DestroyNow(go);
            }
            gameObjects.Clear();
            behaviours.Clear();
            destroys.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            frameCount = 0;
            time = deltaTime = unscaledTime = levelLoadTime = 0;
            Time.timeScale = 1f;
            phase = Phase.Idle;
            Input.ResetState();
            Animator.ResetState();
            Application.ResetState();
            Random.InitState(0);
            SceneManagement.SceneManager.Clear();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active behaviour.</summary>
        public static void SendApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }

        /// <summary>Sends OnApplicationFocus(focus) to every active behaviour.</summary>
        public static void SendApplicationFocus(bool focus) { SendToAll("OnApplicationFocus", focus); }

        /// <summary>Sends OnApplicationQuit to every active behaviour.</summary>
        public static void SendApplicationQuit() { SendToAll("OnApplicationQuit", null); }

        static void SendToAll(string method, object arg)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, method, arg);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in gameObjects.ToArray())
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            var list = new List<MonoBehaviour>();
            Collect(go, list);
            foreach (var mb in list)
            {
                if (mb.destroyed) continue;
                if (nowActive)
                {
                    if (mb.gameObject.activeInHierarchy) Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    mb.StopAllCoroutines();
                }
            }
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (var c in go.components)
            {
                var mb = c as MonoBehaviour;
                if (mb != null) list.Add(mb);
            }
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }

        internal static void BehaviourEnabledChanged(Behaviour b, bool value)
        {
            if (value && b is Animator) ((Animator)b).EnterDefaultState();
            var mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (value) Activate(mb);
            else Deactivate(mb);
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var b in behaviours.ToArray())
                {
                    if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    any = true;
                    var m = Messages.FindNoArg(b.GetType(), "Start");
                    if (m == null) continue;
                    var r = Messages.Invoke(b, m, null) as IEnumerator;
                    if (r != null && !b.destroyed && b.gameObject.activeInHierarchy) Coroutines.Start(b, r, "Start");
                }
            }
        }

        internal static void Call(MonoBehaviour b, string method) { Call(b, method, null); }

        internal static void Call(MonoBehaviour b, string method, object arg)
        {
            var m = arg == null ? Messages.FindNoArg(b.GetType(), method) : Messages.Find(b.GetType(), method);
            if (m != null) Messages.Invoke(b, m, arg);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj.destroyPending) return;
            if (t <= 0f) obj.destroyPending = true;
            destroys.Add(new PendingDestroy { target = obj, due = time + Math.Max(0f, t) });
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroys.FindAll(d => d.due <= time + 1e-9);
                if (due.Count == 0) return;
                foreach (var d in due)
                {
                    destroys.Remove(d);
                    if (!d.target.destroyed) DestroyNow(d.target);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var parent = go.transform.parent;
                DestroyTree(go);
                if (parent != null) parent.children.Remove(go.transform);
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                DestroyComponent(c);
                if (c.gameObject != null) c.gameObject.components.Remove(c);
                return;
            }
            obj.destroyed = true;
            obj.OnDestroyInternal();
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
            go.transform.destroyed = true;
            gameObjects.Remove(go);
            go.OnDestroyInternal();
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Deactivate(mb);
                mb.StopAllCoroutines();
                Invokes.Cancel(mb, null);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.OnDestroyInternal();
        }
    }
}
