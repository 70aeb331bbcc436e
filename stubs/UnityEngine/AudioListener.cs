// Stands in for UnityEngine.AudioListener: the master volume and pause, kept.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
