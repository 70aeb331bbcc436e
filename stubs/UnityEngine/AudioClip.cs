// Stands in for UnityEngine.AudioClip: a sound known by name and length; it holds no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 2;
        public int frequency { get; set; } = 44100;
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
    }
}
