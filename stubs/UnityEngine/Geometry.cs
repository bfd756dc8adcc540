// Stand-in for Unity's small geometry types: Ray, RaycastHit, Bounds, Rect and LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
    }

    [Serializable]
    public struct Bounds
    {
        Vector3 m_Center, m_Extents;

        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }

        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
        public void Encapsulate(Vector3 p)
        {
            Vector3 a = Vector3.Min(min, p), b = Vector3.Max(max, p);
            m_Center = (a + b) * 0.5f; m_Extents = (b - a) * 0.5f;
        }
        public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
        public override string ToString() { return "Center: " + m_Center + ", Extents: " + m_Extents; }
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float xMax { get { return x + width; } }
        public float yMax { get { return y + height; } }
        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
        public Vector2 size { get { return new Vector2(width, height); } }
        public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
        public override string ToString() { return "(x:" + Vector3.F(x) + ", y:" + Vector3.F(y) + ", width:" + Vector3.F(width) + ", height:" + Vector3.F(height) + ")"; }
    }

    /// <summary>A bit mask of layers. Layer names: Unity's built-in ones, then this game's (fixed numbers); an unknown name gets the next free layer.</summary>
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        static readonly string[] s_Names = new string[32];
        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
            s_Names[8] = "GUI"; s_Names[9] = "Player"; s_Names[10] = "Monster"; s_Names[11] = "OtherPlayer";
            s_Names[12] = "DH"; s_Names[13] = "Robot"; s_Names[14] = "mapsystem"; s_Names[16] = "UIEffect";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { LayerMask m = new LayerMask(); m.m_Mask = i; return m; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++) if (s_Names[i] == layerName) return i;
            // Unknown names take the next free layer from 17 upward and keep it, so they return a
            // number and GetMask includes them. Unity returns -1 for a name that is not defined,
            // and GetMask leaves that name out.
            for (int i = 17; i < 32; i++) if (s_Names[i] == null) { s_Names[i] = layerName; return i; }
            return -1;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] ?? string.Empty : string.Empty; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
