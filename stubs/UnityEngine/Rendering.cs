// Stand-in for the Unity engine's rendering types (Texture, Shader, Material, Mesh, MeshFilter,
// Renderer, MeshRenderer): they keep what a script gives them; nothing is drawn. Not the engine's
// code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Missing art is blank: a texture holds no pixels.</summary>
    public class Texture : Object
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        /// <summary>There are no shader files here: every name finds a shader of that name.</summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }

        /// <summary>One id per property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!s_ids.TryGetValue(name, out id))
            {
                id = s_ids.Count + 1;
                s_ids[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> _properties = new Dictionary<int, object>();
        readonly HashSet<string> _keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }

        public void SetTexture(string name, Texture value) { _properties[Shader.PropertyToID(name)] = value; }
        public void SetVector(string name, Vector4 value) { _properties[Shader.PropertyToID(name)] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) { _properties[nameID] = value; }
        public void SetFloat(int nameID, float value) { _properties[nameID] = value; }

        public Matrix4x4 GetMatrix(int nameID) { return Get<Matrix4x4>(nameID); }
        public float GetFloat(int nameID) { return Get<float>(nameID); }

        T Get<T>(int nameID)
        {
            object value;
            return _properties.TryGetValue(nameID, out value) ? (T)value : default(T);
        }

        public void EnableKeyword(string keyword) { _keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }
}
