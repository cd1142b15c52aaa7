// Stand-in for the A* Pathfinding Project's RichAI: walks straight toward the end of its path on XZ,
// turning at rotationSpeed degrees a second, until within endReachedDistance. A path to the
// destination is searched on the frame after SearchPath, or every repathRate seconds; until then
// the agent follows, and reports the end of, the old one.
using UnityEngine;

namespace Pathfinding
{
    public class RichAI : MonoBehaviour
    {
        public float maxSpeed = 5, rotationSpeed = 360, endReachedDistance = 0.5f, repathRate = 0.5f;
        private Vector3 target, pathEnd;
        private bool hasTarget, hasPath;
        private float repathTimer;

        public Vector3 destination
        {
            get => target;
            set { target = value; hasTarget = true; }
        }

        public bool pathPending { get; private set; }

        public bool reachedEndOfPath { get; private set; }

        public void SearchPath() => pathPending = true;

        private void Update()
        {
            repathTimer += Time.deltaTime;
            if (hasTarget && (pathPending || !hasPath || repathTimer >= repathRate))
            {
                pathEnd = target;
                hasPath = true;
                pathPending = false;
                repathTimer = 0;
            }
            var toEnd = new Vector3(pathEnd.x - transform.position.x, 0, pathEnd.z - transform.position.z);
            reachedEndOfPath = hasPath && toEnd.magnitude <= endReachedDistance;
            if (!hasPath || reachedEndOfPath)
            {
                return;
            }
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(toEnd), rotationSpeed * Time.deltaTime);
            transform.position += Vector3.ClampMagnitude(toEnd, maxSpeed * Time.deltaTime);
        }
    }
}
