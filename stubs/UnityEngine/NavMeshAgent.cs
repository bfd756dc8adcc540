// Stand-in for Unity's NavMeshAgent: there is no navigation mesh; an enabled agent with a
// destination walks straight to it at its speed each frame, on the level ground (it keeps its height,
// as an agent stays on the mesh when its destination lies above it), turning to face its way, and stops
// within stoppingDistance. Stop()/isStopped pause it, Resume() or a new destination (Unity 4's rule) goes on.
using System;

namespace UnityEngine
{
    public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }

    public class NavMeshAgent : Behaviour
    {
        [SerializeField] float m_Speed = 3.5f;
        [SerializeField] float m_Acceleration = 8f;
        [SerializeField] float m_AngularSpeed = 120f;
        [SerializeField] float m_StoppingDistance;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] bool m_UpdateRotation = true;
        [SerializeField] bool m_UpdatePosition = true;
        [SerializeField] bool m_AutoBraking = true;
        [SerializeField] ObstacleAvoidanceType m_ObstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        Vector3 m_Destination, m_Velocity;
        bool m_HasPath, m_IsStopped;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
        public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
        public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
        public bool updatePosition { get { return m_UpdatePosition; } set { m_UpdatePosition = value; } }
        public bool autoBraking { get { return m_AutoBraking; } set { m_AutoBraking = value; } }
        public ObstacleAvoidanceType obstacleAvoidanceType { get { return m_ObstacleAvoidanceType; } set { m_ObstacleAvoidanceType = value; } }

        public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
        public bool hasPath { get { return m_HasPath; } }
        /// <summary>
        /// Always false in this stub, because the destination is ready as soon as SetDestination
        /// returns. In Unity it can stay true for some frames while the path is computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        /// <summary>
        /// This stub checks only that the agent is enabled and active. Unity asks whether the agent
        /// stands on a baked NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }
        public bool isStopped { get { return m_IsStopped; } set { m_IsStopped = value; if (value) m_Velocity = Vector3.zero; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 desiredVelocity { get { return m_Velocity; } }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
        public Vector3 steeringTarget { get { return destination; } }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            m_IsStopped = false;
            return true;
        }

        public void Stop() { isStopped = true; }
        public void Stop(bool stopUpdates) { isStopped = true; }
        public void Resume() { m_IsStopped = false; }
        public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; m_Velocity = Vector3.zero; return true; }

        internal override bool HasEngineUpdate { get { return true; } }

        internal override void EngineUpdate(float dt)
        {
            if (!enabled || !m_HasPath || m_IsStopped || dt <= 0f) { m_Velocity = Vector3.zero; return; }
            Transform t = transform;
            Vector3 pos = t.position, to = m_Destination - pos;
            to.y = 0f;
            float dist = to.magnitude;
            if (dist <= Math.Max(m_StoppingDistance, 1e-3f)) { m_Velocity = Vector3.zero; return; }
            // The agent moves at full speed from its first frame and stops without slowing.
            // Acceleration and autoBraking are kept but never read here, unlike Unity, which
            // speeds the agent up and brakes with them.
            float step = Math.Min(m_Speed * dt, dist - m_StoppingDistance);
            Vector3 dir = to / dist;
            m_Velocity = dir * m_Speed;
            if (m_UpdatePosition) t.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1e-6f)
                t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), m_AngularSpeed * dt);
        }
    }
}
