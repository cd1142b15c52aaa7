// Stand-in for Unity's physics: colliders with world bounds (axis-aligned), the character
// controller on the ground plane y = 0, rigidbody flags, layer masks and the sphere overlap query.
// Trigger enter/exit is found each frame by Engine.

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;
        internal abstract Vector3 Extents { get; }

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, e = Extents;
            e = new Vector3(e.x * Mathf.Abs(s.x), e.y * Mathf.Abs(s.y), e.z * Mathf.Abs(s.z));
            return (c - e, c + e);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents => Vector3.one * radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents => size / 2;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        public bool isGrounded { get; private set; }
        internal override Vector3 Extents => new Vector3(radius, height / 2, radius);

        /// <summary>
        /// Unlike Unity, Move hits no collider; it only stops at y = 0.
        /// </summary>
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            p.y = Mathf.Max(p.y, 0);
            transform.position = p;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool detectCollisions = true;
    }

    public static class Physics
    {
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            int count = 0;
            foreach (var c in Object.FindObjectsByType<Collider>(FindObjectsSortMode.None))
            {
                if (count == results.Length || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore))
                {
                    continue;
                }
                var (min, max) = c.Bounds();
                var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                // Every shape is tested as its axis-aligned box, unlike Unity.
                if ((closest - position).magnitude <= radius)
                {
                    results[count++] = c;
                }
            }
            return count;
        }
    }
}
