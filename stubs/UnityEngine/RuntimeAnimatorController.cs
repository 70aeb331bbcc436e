// Stands in for UnityEngine.RuntimeAnimatorController: an animator's state machine, known by name and clips only.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
