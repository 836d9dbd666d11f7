// Stand-in for the engine's Renderer, MeshRenderer, SkinnedMeshRenderer and MeshFilter (UnityEngine): nothing is
// drawn; they keep their materials, mesh and settings.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;
        private bool ownsMaterial;

        public Material sharedMaterial
        {
            get => m_Material;
            set
            {
                m_Material = value;
                ownsMaterial = false;
            }
        }

        // On first read, the shared material is replaced by a copy of this renderer's own, as in the
        // engine, so changes to it touch this renderer only.
        public Material material
        {
            get
            {
                if (m_Material != null && !ownsMaterial)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                ownsMaterial = true;
            }
        }

        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }

        // The stand-in's mesh is never copied, so the shared mesh is the same one.
        public Mesh sharedMesh => mesh;
    }
}
