// Stand-in for Unity's Camera: nothing is rendered; a camera keeps its settings and does the
// screen/world projections (perspective or orthographic) on the fixed 1280x720 screen.
// Camera.main is the first active, enabled camera tagged "MainCamera".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        [SerializeField] float m_Depth;
        [SerializeField] int m_CullingMask = -1;
        [SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public float pixelWidth { get { return Screen.width * m_Rect.width; } }
        public float pixelHeight { get { return Screen.height * m_Rect.height; } }
        public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

        public static Camera main
        {
            get
            {
                foreach (Component c in EngineLoop.ActiveComponents(typeof(Camera)))
                    if (((Camera)c).enabled && c.CompareTag("MainCamera")) return (Camera)c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Component c in EngineLoop.ActiveComponents(typeof(Camera))) if (((Camera)c).enabled) list.Add((Camera)c);
                return list.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        float TanHalf { get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>Camera-space point (x right, y up, z forward) under viewport point (0..1, 0..1) at depth z.</summary>
        Vector3 ViewportToLocal(Vector3 v, float z)
        {
            float nx = v.x * 2f - 1f, ny = v.y * 2f - 1f;
            if (m_Orthographic) return new Vector3(nx * m_OrthographicSize * aspect, ny * m_OrthographicSize, z);
            return new Vector3(nx * TanHalf * aspect * z, ny * TanHalf * z, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) { return transform.position + transform.rotation * ViewportToLocal(position, position.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        /// <summary>
        /// Only the rect's size is used, not its x and y offset, so for a camera whose rect does
        /// not start at 0,0 screen and viewport points differ from Unity, which measures from the
        /// corner of the camera's pixel rect.
        /// </summary>
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (m_Orthographic) return new Vector3((l.x / (m_OrthographicSize * aspect) + 1f) * 0.5f, (l.y / m_OrthographicSize + 1f) * 0.5f, l.z);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3((l.x / (z * TanHalf * aspect) + 1f) * 0.5f, (l.y / (z * TanHalf) + 1f) * 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 dir = m_Orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
