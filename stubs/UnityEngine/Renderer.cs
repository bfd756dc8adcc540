// Stand-in for Unity's Renderer family (MeshRenderer, SkinnedMeshRenderer): nothing is drawn; a
// renderer keeps its enabled flag, materials (material returns a per-renderer copy of the shared
// one, made once, as in Unity) and shadow settings.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// This stub is true whenever the renderer is enabled and its object is active in the
        /// hierarchy, while Unity's isVisible is true only when some camera actually sees the
        /// renderer.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public bool useLightProbes { get; set; }
        public int sortingOrder { get; set; }
        /// <summary>
        /// This stub gives a box centred on the object with the size of its world scale, while
        /// Unity gives the world-space box around the drawn mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Instanced = false; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; m_Instanced = false; } }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material() };
                Instance();
                return m_Materials[0];
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }
        public Material[] materials { get { Instance(); return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; m_Instanced = true; } }

        void Instance()
        {
            if (m_Instanced) return;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            m_Instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }
}
