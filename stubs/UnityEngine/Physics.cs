// Stand-in for the Unity engine's physics types. Nothing is simulated: BoxCollider bounds (center and
// size, moved and scaled by the transform) are what Raycast and CapsuleCast test, CharacterController
// moves its transform on the ground it starts on and stops at solid colliders, and Rigidbody keeps what is set on it.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public struct LayerMask
    {
        static readonly System.Collections.Generic.Dictionary<string, int> layers = new System.Collections.Generic.Dictionary<string, int> { { "Default", 0 } };
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            int layer;
            // Unlike Unity, which returns -1 for an unknown name, this stub numbers each new name
            // 7 plus the count of known names. For example, the first unknown name becomes 8 and
            // the next becomes 9.
            if (!layers.TryGetValue(layerName, out layer)) layers[layerName] = layer = 7 + layers.Count;
            return layer;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)) / 2;
            min = c - half;
            max = c + half;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public int direction = 1;
    }

    public class CharacterController : Collider
    {
        public bool detectCollisions = true;
        /// <summary>
        /// Always true here, unlike Unity, which reports whether the last move touched ground.
        /// </summary>
        public bool isGrounded { get { return true; } }
        internal float radius = 0.5f, height = 2f;

        /// <summary>Moves on the ground, up to the first enabled, non-trigger collider in the way that it doesn't already overlap.</summary>
        public void Move(Vector3 motion)
        {
            // Drops motion.y, so the controller never rises or falls, unlike Unity, whose Move
            // also applies vertical motion.
            Vector3 flat = new Vector3(motion.x, 0, motion.z);
            float length = flat.magnitude;
            if (length == 0) return;
            Vector3 dir = flat / length;
            transform.position = transform.position + dir * Physics.Sweep(this, new Vector3(radius, height / 2, radius), dir, length);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public float mass = 1f;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Acceleration and VelocityChange are handled like Force here, divided by mass and
            // scaled by a fixed 0.02 step. Unity's versions of those modes ignore mass, and
            // VelocityChange also ignores time.
            velocity = velocity + (mode == ForceMode.Impulse ? force / mass : force * (0.02f / mass));
        }

        public void AddTorque(Vector3 torque) { angularVelocity = angularVelocity + torque * (0.02f / mass); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius) AddForce(away.normalized * explosionForce);
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        const int AllLayers = ~0;

        public static bool Raycast(Ray ray) { RaycastHit hit; return Raycast(ray, out hit, float.PositiveInfinity, AllLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, AllLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, 0, maxDistance, layerMask, out hitInfo);
        }

        /// <summary>A capsule swept along a direction: the boxes grown by the radius, tested by rays from both ends.</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit a, b;
            bool hitA = Cast(point1, direction.normalized, radius, maxDistance, layerMask, out a);
            bool hitB = Cast(point2, direction.normalized, radius, maxDistance, layerMask, out b);
            hitInfo = hitA && (!hitB || a.distance <= b.distance) ? a : b;
            return hitA || hitB;
        }

        /// <summary>How far the mover's box goes along dir, up to distance, before a solid collider stops it.</summary>
        internal static float Sweep(Collider mover, Vector3 half, Vector3 dir, float distance)
        {
            Vector3 o = mover.transform.position;
            foreach (Collider c in Player.Live<Collider>().Where(c => c.enabled && !c.isTrigger && c.gameObject != mover.gameObject))
            {
                Vector3 min, max;
                if (!c.Bounds(out min, out max)) continue;
                min = min - half;
                max = max + half;
                bool overlaps = o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z;
                float hit;
                if (!overlaps && Slab(o, dir, min, max, out hit) && hit < distance) distance = System.Math.Max(0, hit - 0.001f);
            }
            return distance;
        }

        /// <summary>
        /// An empty body here, unlike Unity, which stops the two colliders from colliding.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }

        static bool Cast(Vector3 origin, Vector3 dir, float grow, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Player.Live<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                Vector3 min, max;
                if (!c.Bounds(out min, out max)) continue;
                Vector3 g = new Vector3(grow, grow, grow);
                float distance;
                if (!Slab(origin, dir, min - g, max + g, out distance) || distance > maxDistance) continue;
                if (found && distance >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = distance, point = origin + dir * distance };
            }
            return found;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }
}
