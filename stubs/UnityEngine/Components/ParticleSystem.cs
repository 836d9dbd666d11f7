// Stand-in for the engine's ParticleSystem (UnityEngine): no particles, so Play and Stop have nothing to do.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
