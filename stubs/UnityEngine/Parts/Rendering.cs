// Stand-in for UnityEngine rendering types (Unity engine): materials, shaders, textures, meshes, renderers, Light, Skybox; values kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int width, height;
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        static readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public static void SetGlobalColor(string name, Color value) { _colors[name] = value; }
        public static void SetGlobalFloat(string name, float value) { _floats[name] = value; }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material() { }

        // A copy for one renderer, named as the engine names it.
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public void SetFloat(string name, float value) { _floats[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Color[] colors;

        // Nothing here reads normals or bounds.
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];

        readonly HashSet<Material> _own = new HashSet<Material>();

        public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } }

        // Reading gives this renderer its own copies (a blank one when it has none).
        public Material[] materials
        {
            get
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new Material[] { new Material() };
                for (int i = 0; i < sharedMaterials.Length; i++)
                {
                    if (sharedMaterials[i] != null && !_own.Contains(sharedMaterials[i]))
                    {
                        sharedMaterials[i] = new Material(sharedMaterials[i]);
                        _own.Add(sharedMaterials[i]);
                    }
                }
                return (Material[])sharedMaterials.Clone();
            }
        }

        public Material material
        {
            get { return materials[0]; }
            set
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
                sharedMaterials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }
}
