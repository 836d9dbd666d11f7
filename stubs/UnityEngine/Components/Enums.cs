// Stand-in for the engine's render enums and constants (UnityEngine, UnityEngine.Rendering) that the game names.
namespace UnityEngine
{
    public enum FilterMode
    {
        /// <summary>
        /// Only Bilinear is defined here; Unity's FilterMode also has Point (0) and Trilinear (2).
        /// </summary>
        Bilinear = 1,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
    }

    public enum MotionVectorGenerationMode
    {
        Camera = 0,
        ForceNoMotion = 2,
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        One = 1,
        OneMinusSrcAlpha = 10,
    }

    public enum LightProbeUsage
    {
        Off = 0,
        BlendProbes = 1,
    }

    public enum ReflectionProbeUsage
    {
        Off = 0,
        BlendProbes = 1,
    }
}
