// Stands in for UnityEngine.Animation (legacy): keeps its clip and what it was told to play; no clip runs, so a play is over at once.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public string lastPlayed { get; private set; }

        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }

        public bool Play() { return Play(clip == null ? null : clip.name); }

        public bool Play(string animation)
        {
            lastPlayed = animation;
            return true;
        }

        public void Stop() { }
        public void Stop(string name) { }
        public void Rewind() { }
        public void Sample() { }
        public void CrossFade(string animation) { Play(animation); }
    }
}
