// Stands in for UnityEngine.RuntimeAnimatorController: an animator's state machine, known by name and clips only.
// Loaded from <path>.json as { "states": { "<state name>": [ { "functionName": "..", "intParameter": 1 }, ... ] } }:
// the animation events of each state's clip, which the Animator fires when the state plays; "default": the state it
// enters when it is enabled; "transitions": { "<bool parameter>": "<state>" }, the state it goes to when the bool is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        /// <summary>The events of each state's clip, by the state's name hash.</summary>
        internal readonly Dictionary<int, List<AnimationEvent>> events = new Dictionary<int, List<AnimationEvent>>();

        /// <summary>The default state's name, null if none.</summary>
        internal string defaultState;

        /// <summary>The state that setting each bool parameter (its hash) true goes to.</summary>
        internal readonly Dictionary<int, string> transitions = new Dictionary<int, string>();
    }
}
