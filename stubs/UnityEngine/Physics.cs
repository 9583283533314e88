// Stand-in for Unity's physics: colliders as axis-aligned boxes, raycasts against them, the
// CharacterController with ground contact and trigger messages, Rigidbody's fields, and a flat Terrain.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        internal static IEnumerable<Collider> Colliders() => Host.Scene().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~0) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>Nearest hit first; a collider that holds the origin is not hit, as in Unity.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~0)
        {
            hitInfo = default;
            hitInfo.distance = float.PositiveInfinity;
            Vector3 d = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0, far = maxDistance;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = origin[i], v = d[i], lo = b.min[i], hi = b.max[i];
                    if (System.Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; axis = i; }
                    far = System.Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || axis < 0 || near >= hitInfo.distance) continue;
                float s = -System.Math.Sign(d[axis]);
                hitInfo.distance = near;
                hitInfo.point = origin + d * near;
                hitInfo.normal = new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0);
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// World bounds ignore the transform's rotation and scale here, unlike Unity, where a
        /// BoxCollider turns and scales with its object.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is a box with sides of twice its radius here, unlike Unity, whose rays and
        /// triggers meet the sphere itself.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, Vector3.one * (2 * radius));
    }

    /// <summary>With no mesh here, its bounds are a unit box.</summary>
    public class MeshCollider : Collider
    {
        public override Bounds bounds => new Bounds(transform.position, Vector3.one);
    }

    /// <summary>Its feet are at the object's position; the body rises <c>height</c> above them.</summary>
    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        public bool isGrounded { get; private set; }
        readonly HashSet<Collider> touching = new HashSet<Collider>();

        public override Bounds bounds =>
            new Bounds(transform.position + Vector3.up * (height / 2), new Vector3(2 * radius, height, 2 * radius));

        /// <summary>
        /// Passes through every collider and stops only at the terrain, unlike Unity's Move, which
        /// is blocked by colliders and slides along them.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            Terrain terrain = Terrain.activeTerrain;
            float ground = terrain != null ? terrain.SampleHeight(p) : 0;
            isGrounded = p.y <= ground + 1e-4f;
            if (isGrounded) p.y = ground;
            transform.position = p;

            var now = Physics.Colliders().Where(c => c.isTrigger && c.gameObject != gameObject
                && !Physics.ignored.Contains((this, c)) && c.bounds.Intersects(bounds)).ToList();
            foreach (var c in touching.Where(c => c.destroyed).ToList()) touching.Remove(c);
            foreach (var c in touching.Except(now).ToList()) { touching.Remove(c); Send("OnTriggerExit", c); }
            foreach (var c in now) Send(touching.Add(c) ? "OnTriggerEnter" : "OnTriggerStay", c);
        }

        void Send(string message, Collider other)
        {
            gameObject.Message(message, other);
            other.gameObject.Message(message, this);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing applies these here: velocity and gravity never move the object, unlike Unity's
        /// physics simulation.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
    }

    /// <summary>A flat terrain whose surface lies at its object's height.</summary>
    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain => Object.FindObjectsOfType<Terrain>().FirstOrDefault(t => t.enabled);
        /// <summary>
        /// Gives a world height here, unlike Unity, where SampleHeight is measured from the
        /// terrain's own position.
        /// </summary>
        public float SampleHeight(Vector3 worldPosition) => transform.position.y;
    }
}
