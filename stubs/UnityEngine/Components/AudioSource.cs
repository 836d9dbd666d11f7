// Stand-in for the engine's AudioSource (UnityEngine): no sound device; it keeps its clip, settings and whether it
// is playing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        private float m_Volume = 1f;

        // Kept in [0, 1].
        public float volume
        {
            get => m_Volume;
            set => m_Volume = Mathf.Clamp01(value);
        }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;
    }
}
