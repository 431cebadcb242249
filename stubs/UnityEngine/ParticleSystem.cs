// Stand-in for part of the Unity engine: ParticleSystem. Particles are not simulated; each emitted
// particle is kept as the game time it dies at, and a non-looping system stops after its duration.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        private readonly List<float> m_DeathTimes = new List<float>();
        private bool m_Playing;
        private float m_PlayTime;

        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;

        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && Time.time - m_PlayTime >= duration) m_Playing = false;
                return m_Playing;
            }
        }

        public int particleCount
        {
            get
            {
                m_DeathTimes.RemoveAll(t => t <= Time.time);
                return m_DeathTimes.Count;
            }
        }

        public void Play()
        {
            if (isPlaying) return;
            m_Playing = true;
            m_PlayTime = Time.time;
        }

        // Stops emitting; particles already out live on until their lifetime ends.
        public void Stop() => m_Playing = false;

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) m_DeathTimes.Add(Time.time + startLifetime);
        }

        public bool IsAlive() => isPlaying || particleCount > 0;
    }
}
