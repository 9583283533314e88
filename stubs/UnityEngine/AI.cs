// Stand-in for UnityEngine.AI: a NavMeshAgent that walks straight to its destination over a flat
// NavMesh at the ground's height, and NavMesh.SamplePosition on that mesh.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool pathPending => false;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;

        public float remainingDistance
        {
            get
            {
                if (destination == null) return 0;
                Vector3 d = destination.Value - transform.position;
                d.y = 0;
                return d.magnitude;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            destination = target;
            return true;
        }

        void OnDisable() => destination = null;

        internal override void Tick()
        {
            if (destination == null || isStopped || remainingDistance <= stoppingDistance) return;
            Vector3 target = destination.Value;
            target.y = transform.position.y;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// The area mask is ignored and the point is taken straight above or below on the terrain,
        /// unlike Unity, which returns the nearest NavMesh point in the given areas.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            Terrain terrain = Terrain.activeTerrain;
            var p = new Vector3(sourcePosition.x, terrain != null ? terrain.SampleHeight(sourcePosition) : 0, sourcePosition.z);
            hit = new NavMeshHit { position = p, hit = Vector3.Distance(p, sourcePosition) <= maxDistance };
            return hit.hit;
        }
    }
}
