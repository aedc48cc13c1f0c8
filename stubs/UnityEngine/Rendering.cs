// Stand-in for UnityEngine (Unity engine): renderers, materials, shaders, sprites, meshes, particle systems and gizmos (state only, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // On first read the renderer swaps its shared material for its own copy (a new blank one
        // when it has none), so changes do not reach other renderers.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null || shared.m_Owner != this)
                {
                    Material own = shared == null ? new Material(Shader.Find("Standard")) : new Material(shared);
                    own.name = (shared == null ? "Default-Material" : shared.name) + " (Instance)";
                    own.m_Owner = this;
                    SetFirst(own);
                }
                return m_Materials[0];
            }
        }

        private void SetFirst(Material value)
        {
            Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
            materials[0] = value;
            m_Materials = materials;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    // Keeps no values: nothing is drawn and nobody reads them back.
    public class Material : Object
    {
        internal Renderer m_Owner;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            name = source.name;
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetColor(string name, Color value)
        {
        }
    }

    public class Shader : Object
    {
        internal Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    // Holds no geometry, so combining keeps nothing.
    public class Mesh : Object
    {
        internal MeshFilter m_Owner;

        internal Mesh()
        {
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
        }

        // On first read the filter swaps its shared mesh for its own copy (a new one when it has none).
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null || m_Mesh.m_Owner != this)
                {
                    Mesh own = new Mesh();
                    own.name = (m_Mesh == null ? "" : m_Mesh.name) + " Instance";
                    own.m_Owner = this;
                    m_Mesh = own;
                }
                return m_Mesh;
            }
        }
    }

    // Nothing plays, so there is nothing to stop.
    public class ParticleSystem : Component
    {
        public void Stop(bool withChildren = true)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
    }

    [System.Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }
}
