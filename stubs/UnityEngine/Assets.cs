// Stand-in for Unity's asset types: TextAsset (text and bytes of a Resources file) and the plain
// assets the game only passes around (Texture, Texture2D, Material, Shader, Sprite, AudioClip,
// RuntimeAnimatorController): they keep the values set on them.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];

        public TextAsset() { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }

        public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        /// <summary>
        /// Only checks that data is non-empty: no image is decoded and width and height keep their
        /// values, whereas Unity decodes PNG or JPG data and resizes the texture to the image.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name yields a shader, made and cached on first request, whereas Unity returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader { name = name }; s_Shaders[name] = s; }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
        }
        internal Material() { }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 2000;

        public void SetColor(string name, Color value) { if (name == "_Color") color = value; m_Props[name] = value; }
        public Color GetColor(string name) { object v; return name == "_Color" ? color : m_Props.TryGetValue(name, out v) ? (Color)v : Color.clear; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetTexture(string name, Texture value) { if (name == "_MainTex") mainTexture = value; m_Props[name] = value; }
        public Texture GetTexture(string name) { object v; return name == "_MainTex" ? mainTexture : m_Props.TryGetValue(name, out v) ? v as Texture : null; }
        public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || m_Props.ContainsKey(name); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object { }
}
