// Stand-in for Unity's engine: UnityEngine.AI (NavMeshAgent moving straight over the ground, NavMesh.SamplePosition).
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        /// <summary>
        /// Real NavMeshHit also carries distance, normal, hit and mask; only position is here.
        /// </summary>
        public Vector3 position;
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default(NavMeshHit);
            RaycastHit r;
            // areaMask is ignored, and only ground straight above or below counts; the real call
            // finds the nearest NavMesh point in any direction within maxDistance.
            if (!Physics.Raycast(sourcePosition + Vector3.up * maxDistance, Vector3.down, out r, 2f * maxDistance)) { return false; }
            hit = new NavMeshHit { position = r.point };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool updatePosition = true;
        public bool updateRotation = true;
        Vector3 target;
        bool path;

        public bool isOnNavMesh
        {
            get
            {
                if (!isActiveAndEnabled) { return false; }
                RaycastHit hit;
                Transform me = transform;
                return Physics.Cast(me.position + Vector3.up, Vector3.down, out hit, 2f, Physics.AllLayers, c => Physics.Under(c.transform, me));
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            path = true;
            return true;
        }

        public void Stop() { isStopped = true; }

        internal override void OnClonedFrom(Component source)
        {
            path = false;
        }

        internal void Step(float dt)
        {
            if (!path || isStopped || dt <= 0f) { return; }
            Transform me = transform;
            Vector3 pos = me.position;
            Vector3 to = new Vector3(target.x - pos.x, 0f, target.z - pos.z);
            float left = to.magnitude - stoppingDistance;
            if (left <= 1e-4f) { return; }
            Vector3 dir = to / to.magnitude;
            Vector3 step = dir * Mathf.Min(speed * dt, left);
            if (updateRotation) { me.rotation = Quaternion.LookRotation(dir); }
            if (updatePosition) { me.position = pos + step; }
        }
    }
}
