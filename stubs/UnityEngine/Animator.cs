// Stands in for UnityEngine.Animator: keeps its parameters, layer weights and the state each layer was told to play.
// No clip runs, so a state has played out (normalizedTime 1) as soon as it starts, and the animation events of its clip
// (from the controller's description) fire then, in order. Enabled again, it enters the controller's default state;
// a bool set true goes by the controller's transition on it. One that has played nothing by its first frame active (after
// the Starts) enters its default state then, as Unity's does on its first update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
        readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        static readonly List<Animator> unplayed = new List<Animator>();

        public Animator() { unplayed.Add(this); }

        // Each frame: the animators that have come active without playing a state enter their default state.
        internal static void EnterFirstStates()
        {
            foreach (var a in unplayed.ToArray())
            {
                if (a.destroyed || a.states.Count > 0) unplayed.Remove(a);
                else if (a.isActiveAndEnabled)
                {
                    unplayed.Remove(a);
                    a.EnterDefaultState();
                }
            }
        }

        internal static void ResetState() { unplayed.Clear(); }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public int layerCount { get { return Math.Max(1, weights.Count); } }
        public bool isInitialized { get { return true; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            AnimatorStateInfo old;
            bool had = states.TryGetValue(l, out old);
            var info = new AnimatorStateInfo { nameHash = stateNameHash, time = 1f, looping = false, stateSpeed = speed };
            states[l] = info;
            if (had) foreach (var b in behaviours.ToArray()) b.OnStateExit(this, old, l);
            foreach (var b in behaviours.ToArray()) b.OnStateEnter(this, info, l);
            List<AnimationEvent> events;
            if (runtimeAnimatorController != null && runtimeAnimatorController.events.TryGetValue(stateNameHash, out events))
                foreach (var e in events) Messages.Send(gameObject, e.functionName, m => EventArgument(m, e));
        }

        // An animation event hands the method it calls the parameter of that method's type.
        static object EventArgument(System.Reflection.MethodInfo m, AnimationEvent e)
        {
            var ps = m.GetParameters();
            if (ps.Length == 0) return null;
            Type t = ps[0].ParameterType;
            if (t.IsEnum) return Enum.ToObject(t, e.intParameter);
            if (t == typeof(int)) return e.intParameter;
            if (t == typeof(float)) return e.floatParameter;
            if (t == typeof(string)) return e.stringParameter;
            return e;
        }

        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info;
            return states.TryGetValue(layerIndex, out info) ? info : new AnimatorStateInfo { time = 1f };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }

        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return weights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }

        T Get<T>(int id, T fallback) { object v; return parameters.TryGetValue(id, out v) && v is T ? (T)v : fallback; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value)
        {
            parameters[id] = value;
            string state;
            if (value && runtimeAnimatorController != null && runtimeAnimatorController.transitions.TryGetValue(id, out state)) Play(state);
        }

        // Enabled (again), as Unity's Animator starts from its default state.
        internal void EnterDefaultState()
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.defaultState != null && gameObject.activeInHierarchy) Play(runtimeAnimatorController.defaultState);
        }
        public bool GetBool(string name) { return Get(StringToHash(name), false); }
        public bool GetBool(int id) { return Get(id, false); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get(StringToHash(name), 0); }
        public int GetInteger(int id) { return Get(id, 0); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get(StringToHash(name), 0f); }
        public float GetFloat(int id) { return Get(id, 0f); }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters.Remove(id); }

        public void Rebind() { states.Clear(); }
        public void Update(float deltaTime) { }

        // The designer wires the behaviour into the controller; here it is made the first time it is asked for.
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var b in behaviours) if (b is T) return (T)b;
            var made = ScriptableObject.CreateInstance<T>();
            behaviours.Add(made);
            return made;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            var list = new List<T>();
            foreach (var b in behaviours) if (b is T) list.Add((T)b);
            return list.ToArray();
        }
    }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
}
