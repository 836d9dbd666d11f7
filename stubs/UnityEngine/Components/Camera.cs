// Stand-in for the engine's Camera and Projector (UnityEngine): nothing is drawn; they keep their settings, and the
// camera maps screen points to the world.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }

        // Width over height of what the camera draws to.
        public float aspect => targetTexture != null
            ? (float)targetTexture.width / targetTexture.height
            : (float)Screen.width / Screen.height;

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
        }

        // A screen point (pixels, z = distance in front of the camera) in world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = ((position.x / Screen.width) * 2f - 1f) * halfHeight * aspect;
            float y = ((position.y / Screen.height) * 2f - 1f) * halfHeight;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }
    }

    public class Projector : Behaviour
    {
        public Material material { get; set; }
        public float aspectRatio { get; set; } = 1f;
        public float orthographicSize { get; set; } = 10f;
        public float nearClipPlane { get; set; } = 0.1f;
        public float farClipPlane { get; set; } = 100f;
        public int ignoreLayers { get; set; }
    }
}
