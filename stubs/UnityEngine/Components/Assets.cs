// Stand-in for the engine's render and sound assets (UnityEngine): Material, Shader, Texture, RenderTexture, Sprite,
// Mesh, CombineInstance, AudioClip. No pixels, geometry or samples: each keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        // Placeholders (the view loader's "shader:name").
        internal Shader()
        {
        }

        // The stand-in runs every shader.
        public bool isSupported => true;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        // Placeholders (the view loader's "material:name").
        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        // A copy with the same shader, properties and keywords.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }

        public void SetFloat(string propertyName, float value) => properties[propertyName] = value;

        // Ints and floats are one kind of property, as in the engine.
        public void SetInt(string propertyName, int value) => properties[propertyName] = (float)value;

        public void SetColor(string propertyName, Color value) => properties[propertyName] = value;

        public void SetVector(string propertyName, Vector4 value) => properties[propertyName] = value;

        public void SetTexture(string propertyName, Texture value) => properties[propertyName] = value;

        public void EnableKeyword(string keyword) => keywords.Add(keyword);

        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }

    public sealed class Sprite : Object
    {
        // Placeholders (the view loader's "sprite:name").
        internal Sprite()
        {
        }
    }

    public sealed class Mesh : Object
    {
        // The stand-in's meshes have no vertices, so there is nothing to combine.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public sealed class AudioClip : Object
    {
        // Placeholders (the view loader's "clip:name").
        internal AudioClip()
        {
        }
    }
}
