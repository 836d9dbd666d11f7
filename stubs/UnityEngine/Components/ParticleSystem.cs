// Stand-in for the engine's ParticleSystem (UnityEngine): no particles; it keeps whether it is playing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        // Plays this system and the ones under it, as in the engine.
        public void Play()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.isPlaying = true;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                ps.isPlaying = false;
            }
        }
    }
}
