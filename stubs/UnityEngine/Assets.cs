// Stand-in for the Unity engine: asset types (Sprite, TextAsset, Shader, Material).
// The art is missing: apart from TextAsset these are blank placeholders that carry a name.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }

        // The art is missing, so a sprite has no size.
        public Rect rect { get { return new Rect(0f, 0f, 0f, 0f); } }
    }

    public sealed class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }

        public string text { get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    // Nothing is drawn, so a material keeps no values.
    public sealed class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader.name;
        }

        public void SetFloat(string name, float value)
        {
        }
    }
}
