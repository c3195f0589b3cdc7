// Stand-in for the Unity engine: plain physics of rigid bodies and axis-aligned box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;

        // Torque about the body's own axes, over one fixed step of a body of unit inertia.
        public void AddRelativeTorque(Vector3 torque)
        {
            angularVelocity += transform.rotation * torque * Engine.STEP;
        }

        internal void Move(float dt)
        {
            ConstantForce cf = GetComponent<ConstantForce>();
            // Gravity always applies, and the constant force acts as on a body of unit mass; Unity
            // has mass and useGravity, which change both.
            velocity += (Physics.gravity + (cf == null ? Vector3.zero : cf.force)) * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
            angularVelocity *= Math.Max(0, 1 - angularDrag * dt);
            velocity = Freeze(velocity, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            angularVelocity = Freeze(angularVelocity, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
            transform.position += velocity * dt;
            if (angularVelocity != Vector3.zero)
            {
                float degrees = angularVelocity.magnitude * dt * 180 / (float)Math.PI;
                transform.rotation = Quaternion.AngleAxis(degrees, angularVelocity) * transform.rotation;
            }
        }

        Vector3 Freeze(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
        {
            return new Vector3((constraints & x) != 0 ? 0 : v.x, (constraints & y) != 0 ? 0 : v.y, (constraints & z) != 0 ? 0 : v.z);
        }
    }

    public class ConstantForce : Component
    {
        public Vector3 force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // The body this collider moves with: its own or its nearest parent's.
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray that starts inside the box does not hit it, as in the engine.
            if (near > far || near < 0 || near > maxDistance)
            {
                return false;
            }
            // Only the collider and point are filled in; Unity's hit also carries distance and
            // normal.
            hitInfo.collider = this;
            hitInfo.point = ray.origin + ray.direction * near;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                // Rotation is ignored, so the box stays aligned to the world axes, whereas Unity's
                // bounds grow to enclose a turned box.
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<long> ignored = new HashSet<long>();
        static HashSet<long> touching = new HashSet<long>();

        /// <summary>
        /// Unity has an overload whose third argument of false lets the pair collide again; here a
        /// pair stays ignored until Reset.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add(Key(collider1, collider2));
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                RaycastHit hit;
                if (c.Raycast(new Ray(origin, direction), out hit, distance))
                {
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        static long Key(Collider a, Collider b)
        {
            return a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id;
        }

        static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject root in Engine.Roots)
            {
                foreach (Collider c in root.GetComponentsInChildren<Collider>())
                {
                    if (c.enabled)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        // One fixed step: bodies move, then every pair with a body is checked for contact.
        internal static void Simulate(float dt)
        {
            foreach (GameObject root in Engine.Roots)
            {
                foreach (Rigidbody body in root.GetComponentsInChildren<Rigidbody>())
                {
                    body.Move(dt);
                }
            }
            List<Collider> colliders = Colliders();
            HashSet<long> live = new HashSet<long>();
            // Solid contacts first, so triggers see where the bodies end up.
            foreach (bool triggers in new[] { false, true })
            {
                for (int i = 0; i < colliders.Count; i++)
                {
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        Collider a = colliders[i], b = colliders[j];
                        Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                        long key = Key(a, b);
                        if ((ra == null && rb == null) || ignored.Contains(key) || !a.enabled || !b.enabled || (a.isTrigger || b.isTrigger) != triggers)
                        {
                            continue;
                        }
                        live.Add(key);
                        if (ra != rb)
                        {
                            Contact(a, b, ra, rb, key);
                        }
                    }
                }
            }
            touching.IntersectWith(live);
        }

        static void Contact(Collider a, Collider b, Rigidbody ra, Rigidbody rb, long key)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 overlap = new Vector3(
                Math.Min(ba.max.x, bb.max.x) - Math.Max(ba.min.x, bb.min.x),
                Math.Min(ba.max.y, bb.max.y) - Math.Max(ba.min.y, bb.min.y),
                Math.Min(ba.max.z, bb.max.z) - Math.Max(ba.min.z, bb.min.z));
            bool inside = overlap.x > 0 && overlap.y > 0 && overlap.z > 0;
            if (a.isTrigger || b.isTrigger)
            {
                if (inside)
                {
                    string message = touching.Add(key) ? "OnTriggerEnter" : "OnTriggerStay";
                    Send(a.gameObject, message, b);
                    Send(b.gameObject, message, a);
                }
                else if (touching.Remove(key))
                {
                    Send(a.gameObject, "OnTriggerExit", b);
                    Send(b.gameObject, "OnTriggerExit", a);
                }
                return;
            }
            // Solid boxes resting side by side still touch.
            const float skin = 0.01f;
            if (overlap.x <= -skin || overlap.y <= -skin || overlap.z <= 0)
            {
                touching.Remove(key);
                return;
            }
            Vector3 va = ra == null ? Vector3.zero : ra.velocity, vb = rb == null ? Vector3.zero : rb.velocity;
            // Solid contacts raise only OnCollisionEnter; Unity also sends OnCollisionStay on each
            // step of the contact and OnCollisionExit when it ends.
            if (touching.Add(key))
            {
                Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb });
                Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va });
            }
            if (inside && a.enabled && b.enabled)
            {
                // The push is only along x or y, by the smaller overlap, with no mass or
                // bounciness; Unity's solver separates along any contact normal.
                Vector3 axis = overlap.x < overlap.y ? Vector3.right : Vector3.up;
                float side = Vector3.Dot(ba.center - bb.center, axis) >= 0 ? 1 : -1;
                Separate(ra, rb, axis * (side * Math.Min(overlap.x, overlap.y)));
            }
        }

        // Pushes the bodies apart; where they were closing in, they go on together along the push
        // and a lone body stops against the fixed collider.
        static void Separate(Rigidbody ra, Rigidbody rb, Vector3 push)
        {
            Vector3 n = push.normalized;
            float va = ra == null ? 0 : Vector3.Dot(ra.velocity, n), vb = rb == null ? 0 : Vector3.Dot(rb.velocity, n);
            float together = ra != null && rb != null ? (va + vb) / 2 : 0;
            float share = ra != null && rb != null ? 0.5f : 1;
            bool closing = va - vb < 0;
            if (ra != null)
            {
                ra.transform.position += push * share;
                ra.velocity += closing ? n * (together - va) : Vector3.zero;
            }
            if (rb != null)
            {
                rb.transform.position -= push * share;
                rb.velocity += closing ? n * (together - vb) : Vector3.zero;
            }
        }

        static void Send(GameObject target, string message, object value)
        {
            target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
