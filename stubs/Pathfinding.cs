// Stand-in for the A* Pathfinding Project's RichAI: walks straight toward its destination on XZ,
// turning at rotationSpeed degrees a second, until within endReachedDistance.
using UnityEngine;

namespace Pathfinding
{
    public class RichAI : MonoBehaviour
    {
        public float maxSpeed = 5, rotationSpeed = 360, endReachedDistance = 0.5f;
        private Vector3 target;
        private bool hasTarget;

        public Vector3 destination
        {
            get => target;
            set { target = value; hasTarget = true; }
        }

        public bool reachedEndOfPath => hasTarget && ToTarget().magnitude <= endReachedDistance;

        private Vector3 ToTarget() => new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z);

        private void Update()
        {
            var toTarget = ToTarget();
            if (!hasTarget || toTarget.magnitude <= endReachedDistance)
            {
                return;
            }
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(toTarget), rotationSpeed * Time.deltaTime);
            transform.position += Vector3.ClampMagnitude(toTarget, maxSpeed * Time.deltaTime);
        }
    }
}
