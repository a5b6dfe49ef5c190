// Stand-in for the Unity engine's renderer pieces (Mesh, Material, Renderer, MeshRenderer,
// MeshFilter, Sprite, Texture2D, Gizmos): they hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => _colors[name] = value;
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : Color.white;
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled = true;

        public Material sharedMaterial
        {
            get => _material ?? (_material = new Material());
            set => _material = value;
        }

        public Material material
        {
            // Unity copies the shared material on first read so that edits touch only this
            // renderer, but here the shared one itself comes back.
            get => sharedMaterial;
            set => _material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        public Mesh sharedMesh
        {
            get => mesh;
            set => mesh = value;
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
