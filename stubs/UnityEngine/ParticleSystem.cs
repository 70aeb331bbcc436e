// Stands in for UnityEngine.ParticleSystem: keeps its settings and whether it plays; emits nothing.
// A play lasts `duration` in frame time plus the particles' lifetime, a looping one until stopped.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        float startedAt;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = new Color(1, 1, 1, 1);
        public float playbackSpeed { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public int particleCount { get { return 0; } }

        public float time { get { return playing ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }

        public bool isPlaying { get { return playing && (loop || time < duration); } }
        public bool isStopped { get { return !IsAlive(); } }

        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { return playing && (loop || time < duration + startLifetime); }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            playing = true;
            startedAt = Time.time;
            if (withChildren) foreach (var p in Children()) p.Play(false);
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var p in Children()) p.Stop(false);
        }

        public void Pause() { Pause(true); }
        /// <summary>
        /// Pausing does nothing here, so time runs on and isPlaying stays true, unlike Unity, where
        /// a pause freezes the system.
        /// </summary>
        public void Pause(bool withChildren) { }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        /// <summary>
        /// startDelay and playbackSpeed are never applied either.
        /// </summary>
        public void Simulate(float t) { }

        ParticleSystem[] Children()
        {
            var all = GetComponentsInChildren<ParticleSystem>(true);
            var list = new System.Collections.Generic.List<ParticleSystem>();
            foreach (var p in all) if (p != this) list.Add(p);
            return list.ToArray();
        }
    }
}
