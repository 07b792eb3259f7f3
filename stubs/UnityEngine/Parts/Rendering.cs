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

    // Shader properties only matter to drawing, so they are not kept.
    public class Shader : Object
    {
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalFloat(string name, float value) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        // A copy for one renderer, named as the engine names it.
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
        }

        public void SetFloat(string name, float value) { }
        public void SetTextureOffset(string name, Vector2 value) { }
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
