// Stand-in for the game engine's physics: no gravity and no collision response. Bodies move by
// their velocity, a motorised hinge turns its body about the pivot, colliders are axis-aligned
// boxes sized by localScale that report new overlaps, and rays hit those boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step moves each body from Engine.Live, then tests every pair of colliders in which at least
    /// one has a Rigidbody, and sends OnCollisionEnter to both objects only for pairs that did not
    /// overlap at the previous Step; Clear forgets those pairs. Unlike Unity, this stub sends no
    /// OnCollisionStay or OnCollisionExit messages, and ForceMode holds only Impulse.
    /// </summary>
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; } // radians a second
        public float mass { get; set; } = 1f;
        public float sleepThreshold { get; set; } = 0.005f;

        public bool IsSleeping() { return 0.5f * (velocity.sqrMagnitude + angularVelocity.sqrMagnitude) < sleepThreshold; }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
        /// <summary>
        /// Unity divides torque by the body's inertia tensor, but this stub divides it by mass.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque / mass; }
    }

    public struct JointMotor
    {
        public float force;
        public float targetVelocity; // degrees a second
        public bool freeSpin;
    }

    public class HingeJoint : Component
    {
        internal Vector3? pivot; // world point of anchor when first stepped

        public Vector3 axis { get; set; }
        public Vector3 anchor { get; set; } // offset from the body in world units
        public bool autoConfigureConnectedAnchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public JointMotor motor { get; set; }
        public bool useMotor { get; set; }
    }

    public class Collider : Component
    {
        internal Vector3 Min { get { return transform.position - Half; } }
        internal Vector3 Max { get { return transform.position + Half; } }
        Vector3 Half { get { Vector3 s = transform.localScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) / 2f; } }
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<long> touching = new HashSet<long>();

        internal static void Clear() { touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Live<Rigidbody>()) Move(body, dt);
            List<Collider> colliders = Engine.Live<Collider>();
            var now = new HashSet<long>();
            var entered = new List<Collider[]>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    if (!Overlap(a, b)) continue;
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(new[] { a, b });
                }
            touching = now;
            foreach (Collider[] pair in entered)
            {
                Collision aboutB = Contact(pair[0], pair[1]), aboutA = Contact(pair[1], pair[0]);
                if (pair[0]) Engine.SendToObject(pair[0].gameObject, "OnCollisionEnter", aboutB);
                if (pair[1]) Engine.SendToObject(pair[1].gameObject, "OnCollisionEnter", aboutA);
            }
        }

        static void Move(Rigidbody body, float dt)
        {
            Transform t = body.transform;
            HingeJoint hinge = body.GetComponent<HingeJoint>();
            if (hinge != null && hinge.useMotor)
            {
                if (hinge.pivot == null) hinge.pivot = t.position + t.rotation * hinge.anchor;
                Vector3 pivot = hinge.pivot.Value;
                // This stub ignores the hinge's axis and the motor's force: the body turns about
                // world z at exactly targetVelocity. Unity turns it about axis and reaches the
                // target speed only as far as the motor's force allows.
                Quaternion turn = Quaternion.AngleAxis(hinge.motor.targetVelocity * dt, Vector3.forward);
                Vector3 to = pivot + turn * (t.position - pivot);
                body.velocity = (to - t.position) / dt;
                body.angularVelocity = new Vector3(0f, 0f, hinge.motor.targetVelocity * Mathf.Deg2Rad);
                t.position = to;
                t.rotation = turn * t.rotation;
            }
            else
            {
                t.position += body.velocity * dt;
                t.rotation = Quaternion.AngleAxis(body.angularVelocity.z * Mathf.Rad2Deg * dt, Vector3.forward) * t.rotation;
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        // What a's object is told about its contact with b.
        static Collision Contact(Collider a, Collider b)
        {
            Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
            Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
            return new Collision
            {
                gameObject = b.gameObject,
                rigidbody = rb,
                relativeVelocity = va - vb,
                contacts = new[] { new ContactPoint { normal = (b.transform.position - a.transform.position).normalized } }
            };
        }

        // The nearest box on a masked layer that the ray enters within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Engine.Live<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                float near = float.MinValue, far = float.MaxValue;
                Vector3 min = c.Min, max = c.Max;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far) ||
                    !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far) ||
                    !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far)) continue;
                if (near < 0f || near > maxDistance || near >= best) continue;
                best = near;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Mathf.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = System.Math.Max(near, System.Math.Min(t1, t2));
            far = System.Math.Min(far, System.Math.Max(t1, t2));
            return near <= far;
        }
    }

    // Orthographic only: a pixel of the Screen (origin bottom-left) maps to a ray along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 at = transform.position + new Vector3((pos.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                (pos.y / Screen.height * 2f - 1f) * orthographicSize, 0f);
            return new Ray(at, Vector3.forward);
        }
    }
}
