// Stand-in for part of the Unity engine: UnityEngine.Playables.PlayableDirector. No timeline is
// evaluated: playing runs `time` up to `duration` (set by the host, as the timeline asset is missing)
// and then stops. Time is unscaled, as the game plays its cutscenes at time scale 0.
using System;

namespace UnityEngine.Playables
{
    public partial class PlayableDirector : Behaviour
    {
        private bool m_Playing;

        public double time { get; set; }
        public double duration { get; set; }

        public event Action<PlayableDirector> stopped;

        public void Play() => m_Playing = true;

        public void Stop()
        {
            if (!m_Playing) return;
            m_Playing = false;
            time = 0;
            stopped?.Invoke(this);
        }

        private void Update()
        {
            if (!m_Playing) return;
            time += Time.unscaledDeltaTime;
            if (time >= duration) Stop();
        }
    }
}
