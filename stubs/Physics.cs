// A plain stand-in for the Unity engine, not the engine: box colliders, the character controller,
// raycasts, the camera and its frustum. No rigid-body dynamics: a Rigidbody only holds its fields.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // The box turned with its object, in world space.
        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 x = r * new Vector3(size.x, 0, 0), y = r * new Vector3(0, size.y, 0), z = r * new Vector3(0, 0, size.z);
                Vector3 span = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
                return new Bounds(transform.position + r * center, span);
            }
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public float stepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public override Bounds bounds => new Bounds(transform.position, new Vector3(radius * 2, height, radius * 2));

        /// <summary>
        /// Moves the transform and stands it on the highest solid top beneath it within a step.
        /// </summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 from = transform.position, to = from + motion;
            float feet = from.y - height / 2, newFeet = to.y - height / 2;
            float? floor = null;
            // Only tops beneath the new position within the step catch the motion: walls and
            // ceilings never stop it, where Unity's controller collides with and slides along
            // solid colliders in any direction.
            foreach (Collider c in Physics.Solid().Where(c => c != this))
            {
                Bounds b = c.bounds;
                bool beneath = to.x >= b.min.x && to.x <= b.max.x && to.z >= b.min.z && to.z <= b.max.z;
                if (beneath && b.max.y <= feet + stepOffset && b.max.y >= newFeet && (floor == null || b.max.y > floor)) floor = b.max.y;
            }
            isGrounded = floor != null;
            if (isGrounded) to.y = floor.Value + height / 2;
            velocity = (to - from) / Time.deltaTime;
            transform.position = to;
        }
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public float drag;
        public RigidbodyConstraints constraints;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static System.Collections.Generic.IEnumerable<Collider> Colliders() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled);

        internal static System.Collections.Generic.IEnumerable<Collider> Solid() => Colliders().Where(c => !c.isTrigger);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        /// <summary>
        /// The nearest collider on the ray within the distance and mask, leaving out one that holds
        /// the ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                // Rays are tested against the world-aligned box from bounds, so a turned
                // BoxCollider or a CharacterController is hit anywhere in its bounding box, where
                // Unity tests the turned box or the capsule itself.
                Bounds b = c.bounds;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || b.Contains(ray.origin) || !Enters(b, ray, out float distance) || distance > best) continue;
                best = distance;
                hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance };
            }
            return hitInfo.collider != null;
        }

        static bool Enters(Bounds b, Ray ray, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi) return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Fixed at 4:3 unless set, whereas Unity's camera aspect follows the screen or target size
        /// by default.
        /// </summary>
        public float aspect = 4f / 3f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public Ray ViewportPointToRay(Vector3 point)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((point.x * 2 - 1) * tan * aspect, (point.y * 2 - 1) * tan, 1);
            // The ray starts at the camera's position, whereas Unity's viewport rays start on the
            // near clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// The camera's six planes, each facing inwards: left, right, bottom, top, near, far.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position, f = t.rotation * Vector3.forward, u = t.rotation * Vector3.up, r = t.rotation * Vector3.right;
            float tanV = (float)Math.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2), tanH = tanV * camera.aspect;
            return new[]
            {
                new Plane(f * tanH + r, p), new Plane(f * tanH - r, p), new Plane(f * tanV + u, p), new Plane(f * tanV - u, p),
                new Plane(f, p + f * camera.nearClipPlane), new Plane(-f, p + f * camera.farClipPlane),
            };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal, lo = bounds.min, hi = bounds.max;
                Vector3 farthest = new Vector3(n.x >= 0 ? hi.x : lo.x, n.y >= 0 ? hi.y : lo.y, n.z >= 0 ? hi.z : lo.z);
                if (Vector3.Dot(n, farthest) + plane.distance < 0) return false;
            }
            return true;
        }
    }
}
