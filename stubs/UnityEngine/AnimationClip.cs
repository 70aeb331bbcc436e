// Stands in for UnityEngine.AnimationClip: a clip's name, length and wrap mode; it animates nothing.
namespace UnityEngine
{
    public class AnimationClip : Motion
    {
        /// <summary>
        /// Settable here, unlike Unity, where a clip's length is read-only and comes from its
        /// curves.
        /// </summary>
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
    }
}
