// Stand-in for the engine's AudioSource (UnityEngine): no sound device, so Play and Stop have nothing to do; it keeps
// its clip and settings.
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

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
