// Stand-in for part of the Unity engine: UnityEngine.AI. Every point counts as on the NavMesh; an agent walks
// straight toward its destination at its speed each frame.
namespace UnityEngine.AI
{
    public partial struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static partial class NavMesh
    {
        /// <summary>
        /// Ignores maxDistance and areaMask and never returns false; Unity returns false when no
        /// NavMesh point lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public partial class NavMeshAgent : Behaviour
    {
        private bool m_UpdatePosition = true;
        private Vector3 m_NextPosition;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        public Vector3 destination { get; private set; }
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// This stub ties this only to enabled, while Unity gives false whenever the agent is not
        /// placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh => enabled;

        // While false the agent moves on its own and leaves the transform; turned back on, the transform joins it.
        public bool updatePosition
        {
            get => m_UpdatePosition;
            set
            {
                if (value && !m_UpdatePosition) transform.position = m_NextPosition;
                if (!value && m_UpdatePosition) m_NextPosition = transform.position;
                m_UpdatePosition = value;
            }
        }

        private Vector3 Position => m_UpdatePosition ? transform.position : m_NextPosition;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            m_NextPosition = newPosition;
            if (m_UpdatePosition) transform.position = newPosition;
            ResetPath();
            return true;
        }

        private void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped) return;
            Vector3 from = Position;
            if (Vector3.Distance(from, destination) <= stoppingDistance) return;
            Vector3 to = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
            if (Time.deltaTime > 0f) velocity = (to - from) / Time.deltaTime;
            m_NextPosition = to;
            if (m_UpdatePosition) transform.position = to;
            Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
            if (updateRotation && flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
