// Stands in for UnityEngine.AudioSource: keeps clip, volume and the rest; a play lasts the clip's length in frame time (a blank clip is over at once), a looping one until stopped.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public int priority { get; set; } = 128;
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }

        float Elapsed { get { return (paused ? pausedAt : Time.time) - startedAt; } }

        public float time
        {
            get { return playing ? Elapsed : 0f; }
            set { startedAt = (paused ? pausedAt : Time.time) - value; }
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop) return true;
                return clip != null && Elapsed < clip.length;
            }
        }

        public void Play() { Play(0UL); }

        /// <summary>
        /// The delay argument is ignored here, so play starts at once; Unity waits that many
        /// samples first.
        /// </summary>
        public void Play(ulong delay)
        {
            playing = true;
            paused = false;
            startedAt = Time.time;
        }

        public void PlayDelayed(float delay) { Play(); startedAt = Time.time + delay; }
        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Pause()
        {
            if (!playing || paused) return;
            paused = true;
            pausedAt = Time.time;
        }

        public void UnPause()
        {
            if (!paused) return;
            startedAt += Time.time - pausedAt;
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }
    }
}
