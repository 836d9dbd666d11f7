// Stand-in for UnityStandardAssets.ImageEffects.Grayscale (image effect): no renderer, so it only keeps
// its enabled state.
namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : ImageEffectBase
    {
    }
}
