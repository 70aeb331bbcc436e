// Stands in for UnityEngine.RuntimeAnimatorController: an animator's state machine, known by name and clips only.
// Loaded from <path>.json as { "states": { "<state name>": [ { "functionName": "..", "intParameter": 1 }, ... ] } }:
// the animation events of each state's clip, which the Animator fires when the state plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        /// <summary>The events of each state's clip, by the state's name hash.</summary>
        internal readonly Dictionary<int, List<AnimationEvent>> events = new Dictionary<int, List<AnimationEvent>>();
    }
}
