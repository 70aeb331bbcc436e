// Stands in for UnityEngine.AnimatorStateInfo: which state a layer is in and how far it has played.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int nameHash;
        internal float time;
        internal bool looping;
        internal float stateSpeed;

        public int shortNameHash { get { return nameHash; } }
        public int fullPathHash { get { return nameHash; } }
        public float normalizedTime { get { return time; } }
        /// <summary>
        /// Always 0 here, where Unity gives the state's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
        public bool loop { get { return looping; } }
        public float speed { get { return stateSpeed; } }

        public bool IsName(string name) { return Animator.StringToHash(name) == nameHash || Animator.StringToHash(LastPart(name)) == nameHash; }

        static string LastPart(string name)
        {
            int dot = name.LastIndexOf('.');
            return dot < 0 ? name : name.Substring(dot + 1);
        }
    }
}
