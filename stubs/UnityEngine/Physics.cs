// Stand-in for Unity's physics: colliders as simple world-space shapes (sphere, capsule, oriented
// box), Physics queries (Raycast, Linecast, OverlapSphere, SphereCast, CapsuleCast(All)) answered
// geometrically, OnTriggerEnter/OnTriggerExit sent when two enabled colliders, one of them a
// trigger and one with a Rigidbody (Unity's rule), come to overlap or part (checked once a frame),
// and a Rigidbody moved by its velocity in the fixed step (no gravity, no collision response:
// there is no ground to stand on).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum PhysicMaterialCombine { Average = 0, Multiply = 1, Minimum = 2, Maximum = 3 }

    /// <summary>Friction and bounce settings; kept only (there is no collision response).</summary>
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        [SerializeField] PhysicMaterial m_Material;
        public PhysicMaterial sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        public PhysicMaterial material { get { return m_Material; } set { m_Material = value; } }
        public Rigidbody attachedRigidbody { get { return m_GameObject.GetComponentInParent<Rigidbody>() ?? GetComponent<Rigidbody>(); } }

        public Bounds bounds
        {
            get
            {
                Shape s = GetShape();
                Vector3 e = s.kind == ShapeKind.Box
                    ? new Vector3(Abs(s.rot * new Vector3(s.half.x, 0, 0)).x + Abs(s.rot * new Vector3(0, s.half.y, 0)).x + Abs(s.rot * new Vector3(0, 0, s.half.z)).x,
                                  Abs(s.rot * new Vector3(s.half.x, 0, 0)).y + Abs(s.rot * new Vector3(0, s.half.y, 0)).y + Abs(s.rot * new Vector3(0, 0, s.half.z)).y,
                                  Abs(s.rot * new Vector3(s.half.x, 0, 0)).z + Abs(s.rot * new Vector3(0, s.half.y, 0)).z + Abs(s.rot * new Vector3(0, 0, s.half.z)).z)
                    : Abs(s.b - s.a) * 0.5f + Vector3.one * s.radius;
                return new Bounds((s.a + s.b) * 0.5f, e * 2f);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            return Vector3.Min(Vector3.Max(position, b.min), b.max);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.Cast(this, ray.origin, ray.direction, 0f, maxDistance, out hitInfo);
        }

        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal bool Live { get { return !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy; } }

        internal virtual Shape GetShape()
        {
            Vector3 p = transform.position;
            return new Shape { kind = ShapeKind.Capsule, a = p, b = p, radius = 0.5f };
        }

        internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape GetShape()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_Center);
            Vector3 half = Vector3.Scale(t.lossyScale, m_Size) * 0.5f;
            return new Shape { kind = ShapeKind.Box, a = c, b = c, rot = t.rotation, half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)) };
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Shape GetShape()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_Center);
            return new Shape { kind = ShapeKind.Capsule, a = c, b = c, radius = m_Radius * MaxAbs(t.lossyScale) };
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        /// <summary>Axis of the capsule: 0 X, 1 Y, 2 Z.</summary>
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        internal override Shape GetShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 axis = m_Direction == 0 ? Vector3.right : m_Direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = Math.Abs(m_Direction == 0 ? s.x : m_Direction == 2 ? s.z : s.y);
            float r = m_Radius * (m_Direction == 0 ? Math.Max(Math.Abs(s.y), Math.Abs(s.z)) : m_Direction == 2 ? Math.Max(Math.Abs(s.x), Math.Abs(s.y)) : Math.Max(Math.Abs(s.x), Math.Abs(s.z)));
            float halfLine = Math.Max(0f, m_Height * axisScale * 0.5f - r);
            Vector3 c = t.TransformPoint(m_Center);
            Vector3 dir = t.rotation * axis;
            return new Shape { kind = ShapeKind.Capsule, a = c - dir * halfLine, b = c + dir * halfLine, radius = r };
        }
    }

    internal enum ShapeKind { Capsule, Box }

    /// <summary>A collider in world space: a capsule (segment a-b swept by radius; a sphere when a == b) or an oriented box.</summary>
    internal struct Shape
    {
        public ShapeKind kind;
        public Vector3 a, b, half;
        public float radius;
        public Quaternion rot;

        public float Distance(Vector3 p)
        {
            if (kind == ShapeKind.Capsule) return (p - ClosestOnSegment(a, b, p)).magnitude - radius;
            Vector3 q = Quaternion.Inverse(rot) * (p - a);
            Vector3 d = new Vector3(Math.Abs(q.x) - half.x, Math.Abs(q.y) - half.y, Math.Abs(q.z) - half.z);
            Vector3 outside = Vector3.Max(d, Vector3.zero);
            return outside.magnitude + Math.Min(Math.Max(d.x, Math.Max(d.y, d.z)), 0f);
        }

        public Vector3 Normal(Vector3 p)
        {
            const float e = 1e-3f;
            Vector3 n = new Vector3(
                Distance(p + new Vector3(e, 0, 0)) - Distance(p - new Vector3(e, 0, 0)),
                Distance(p + new Vector3(0, e, 0)) - Distance(p - new Vector3(0, e, 0)),
                Distance(p + new Vector3(0, 0, e)) - Distance(p - new Vector3(0, 0, e)));
            return n.normalized;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            if (l < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        /// <summary>Smallest distance between this shape and a capsule (segment p-q, radius r); negative when they overlap.</summary>
        public float DistanceToCapsule(Vector3 p, Vector3 q, float r)
        {
            if (kind == ShapeKind.Capsule) return SegmentDistance(a, b, p, q) - radius - r;
            float lo = 0f, hi = 1f;
            Shape self = this;
            Func<float, float> f = t => self.Distance(Vector3.LerpUnclamped(p, q, t));
            for (int i = 0; i < 40; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (f(m1) < f(m2)) hi = m2; else lo = m1;
            }
            return Math.Min(f((lo + hi) * 0.5f), Math.Min(f(0f), f(1f))) - r;
        }

        public bool Overlaps(Shape o)
        {
            if (kind == ShapeKind.Capsule) return o.DistanceToCapsule(a, b, radius) <= 0f;
            if (o.kind == ShapeKind.Capsule) return DistanceToCapsule(o.a, o.b, o.radius) <= 0f;
            return BoxesOverlap(this, o);
        }

        static float SegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
            if (a <= 1e-12f && e <= 1e-12f) return r.magnitude;
            if (a <= 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                    s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
        }

        static bool BoxesOverlap(Shape x, Shape y)
        {
            Vector3[] ax = { x.rot * Vector3.right, x.rot * Vector3.up, x.rot * Vector3.forward };
            Vector3[] ay = { y.rot * Vector3.right, y.rot * Vector3.up, y.rot * Vector3.forward };
            List<Vector3> axes = new List<Vector3>(ax);
            axes.AddRange(ay);
            foreach (Vector3 u in ax) foreach (Vector3 v in ay) { Vector3 c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-8f) axes.Add(c.normalized); }
            Vector3 d = y.a - x.a;
            foreach (Vector3 n in axes)
            {
                float rx = Math.Abs(Vector3.Dot(ax[0], n)) * x.half.x + Math.Abs(Vector3.Dot(ax[1], n)) * x.half.y + Math.Abs(Vector3.Dot(ax[2], n)) * x.half.z;
                float ry = Math.Abs(Vector3.Dot(ay[0], n)) * y.half.x + Math.Abs(Vector3.Dot(ay[1], n)) * y.half.y + Math.Abs(Vector3.Dot(ay[2], n)) * y.half.z;
                if (Math.Abs(Vector3.Dot(d, n)) > rx + ry) return false;
            }
            return true;
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] Vector3 m_Velocity;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] RigidbodyConstraints m_Constraints;
        [SerializeField] RigidbodyInterpolation m_Interpolation;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        /// <summary>Kept, but no gravity is applied: the stand-in has no ground.</summary>
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public RigidbodyInterpolation interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { m_Constraints = value ? m_Constraints | RigidbodyConstraints.FreezeRotation : m_Constraints & ~RigidbodyConstraints.FreezeRotation; }
        }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>
        /// Sets the transform at once. Unity's MovePosition moves the body during the next physics
        /// step, so there the new position shows only after that step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Changes velocity at once, so a read of velocity right after AddForce already shows the
        /// change. Unity gathers forces and applies them in the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic) return;
            float dt = Time.fixedDeltaTime, m = m_Mass > 0f ? m_Mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: m_Velocity += force * (dt / m); break;
                case ForceMode.Acceleration: m_Velocity += force * dt; break;
                case ForceMode.Impulse: m_Velocity += force / m; break;
                default: m_Velocity += force; break;
            }
        }

        internal override bool HasEngineUpdate { get { return true; } }

        /// <summary>
        /// Only moves the body by its velocity. angularVelocity is stored but never turns it,
        /// unlike Unity, which also integrates rotation and applies gravity and contacts.
        /// </summary>
        internal override void EngineFixedUpdate(float dt)
        {
            if (m_IsKinematic) return;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) m_Velocity.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) m_Velocity.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) m_Velocity.z = 0f;
            if (m_Drag > 0f) m_Velocity *= Math.Max(0f, 1f - m_Drag * dt);
            if (m_Velocity.sqrMagnitude > 0f) transform.position += m_Velocity * dt;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        /// <summary>
        /// Stored only, since nothing here applies it. In Unity it pulls every body that has
        /// useGravity set.
        /// </summary>
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        /// <summary>Casts a sphere of radius castRadius (0: a ray) against one collider; misses colliders it starts inside.</summary>
        internal static bool Cast(Collider c, Vector3 origin, Vector3 direction, float castRadius, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 0.5f || !c.Live) return false;
            Shape s = c.GetShape();
            // An infinite maxDistance has no cap in Unity. Here the march stops at 100000 units or
            // after 200 steps, so a far-off or barely grazed collider can be missed.
            float limit = Math.Min(maxDistance, 1e5f), t = 0f;
            float d = s.Distance(origin) - castRadius;
            if (d <= 0f) return false;
            for (int i = 0; i < 200 && t <= limit; i++)
            {
                Vector3 p = origin + dir * t;
                d = s.Distance(p) - castRadius;
                if (d < 1e-4f)
                {
                    Vector3 n = s.Normal(p);
                    hit = new RaycastHit { m_Collider = c, distance = t, normal = n, point = p - n * castRadius };
                    return true;
                }
                t += d;
            }
            return false;
        }

        static List<RaycastHit> CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in EngineLoop.s_Colliders.ToArray())
            {
                RaycastHit h;
                if (InMask(c, layerMask) && Cast(c, origin, direction, radius, maxDistance, out h)) hits.Add(h);
            }
            // Hits come sorted nearest first here. Unity's RaycastAll and SphereCastAll give their
            // hits in no set order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static List<RaycastHit> CapsuleHits(Vector3 p1, Vector3 p2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            Dictionary<Collider, RaycastHit> best = new Dictionary<Collider, RaycastHit>();
            // Approximates the capsule sweep by casting nine spheres spaced evenly from point1 to
            // point2 and keeping each collider's nearest hit. Unity sweeps the whole capsule, so a
            // thin collider that lies between two sample spheres can be missed here.
            for (int i = 0; i <= 8; i++)
                foreach (RaycastHit h in CastAll(Vector3.Lerp(p1, p2, i / 8f), direction, radius, maxDistance, layerMask))
                {
                    RaycastHit old;
                    if (!best.TryGetValue(h.collider, out old) || h.distance < old.distance) best[h.collider] = h;
                }
            List<RaycastHit> hits = new List<RaycastHit>(best.Values);
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(CastAll(origin, direction, 0f, maxDistance, layerMask), out hitInfo);
        }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, maxDistance, layerMask); }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return CastAll(ray.origin, ray.direction, 0f, maxDistance, layerMask).ToArray(); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return CastAll(origin, direction, 0f, maxDistance, layerMask).ToArray(); }

        public static bool Linecast(Vector3 start, Vector3 end) { RaycastHit h; return Linecast(start, end, out h, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(CastAll(origin, direction, radius, maxDistance, layerMask), out hitInfo);
        }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            return CastAll(origin, direction, radius, maxDistance, layerMask).ToArray();
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(CapsuleHits(point1, point2, radius, direction, maxDistance, layerMask), out hitInfo);
        }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return CapsuleCast(point1, point2, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            return CapsuleHits(point1, point2, radius, direction, maxDistance, layerMask).ToArray();
        }
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance)
        {
            return CapsuleCastAll(point1, point2, radius, direction, maxDistance, DefaultRaycastLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in EngineLoop.s_Colliders.ToArray())
                if (c.Live && InMask(c, layerMask) && c.GetShape().Distance(position) <= radius) r.Add(c);
            return r.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask).Length > 0; }

        // ---- triggers ----
        static HashSet<(Collider, Collider)> s_Overlapping = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Runs once a frame and sends only OnTriggerEnter and OnTriggerExit. Unity checks in its
        /// physics step and also sends OnTriggerStay each step while a pair overlaps. Unity also
        /// sends OnCollision messages for pairs where neither collider is a trigger, and this stub
        /// skips those pairs.
        /// </summary>
        internal static void CheckTriggers()
        {
            List<Collider> live = EngineLoop.s_Colliders.FindAll(c => c.Live);
            Shape[] shapes = new Shape[live.Count];
            bool[] bodies = new bool[live.Count];
            for (int i = 0; i < live.Count; i++) { shapes[i] = live[i].GetShape(); bodies[i] = live[i].attachedRigidbody != null; }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger || !bodies[i] && !bodies[j]) continue;
                    if (a.m_GameObject == b.m_GameObject || !shapes[i].Overlaps(shapes[j])) continue;
                    (Collider, Collider) pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!s_Overlapping.Contains(pair)) entered.Add(pair);
                }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider, Collider) pair in s_Overlapping)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) exited.Add(pair);
            s_Overlapping = now;
            foreach ((Collider, Collider) p in entered) { Notify(p.Item1, p.Item2, "OnTriggerEnter"); Notify(p.Item2, p.Item1, "OnTriggerEnter"); }
            foreach ((Collider, Collider) p in exited) { Notify(p.Item1, p.Item2, "OnTriggerExit"); Notify(p.Item2, p.Item1, "OnTriggerExit"); }
        }

        static void Notify(Collider self, Collider other, string message)
        {
            if (self.m_Destroyed || other.m_Destroyed) return;
            Messages.Send(self.m_GameObject, message, other);
            Rigidbody rb = self.m_GameObject.GetComponentInParent<Rigidbody>();
            if (rb != null && rb.m_GameObject != self.m_GameObject) Messages.Send(rb.m_GameObject, message, other);
        }
    }
}
