// Stand-in for the engine's physics, plainly: sphere and axis-aligned box colliders, bodies that
// move by their velocity each step, trigger and collision messages, and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 HalfSize => default;
        internal virtual float Radius => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    /// <summary>Axis-aligned; may be flat.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 HalfSize => size * 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * (Time.deltaTime / mass);
        /// <summary>
        /// IsSleeping always gives false and WakeUp does nothing here, while Unity puts bodies to
        /// sleep when they come to rest and WakeUp wakes them.
        /// </summary>
        public bool IsSleeping() => false;
        public void WakeUp() { }
    }

    public class Collision
    {
        public Collider collider { get; }

        internal Collision(Collider collider) => this.collider = collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector2 textureCoord;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        /// <summary>Moves the bodies, then tells both objects of each touching pair where one has a body.</summary>
        internal static void Step()
        {
            // Bodies move only by their velocity, with no gravity and no push-apart on contact,
            // whereas Unity applies gravity by default and keeps solid colliders from passing
            // through each other.
            foreach (var body in Engine.Components<Rigidbody>())
                body.transform.position += body.velocity * Time.deltaTime;
            var colliders = Engine.Components<Collider>().Select(c => (collider: c, body: c.rigidbody != null)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i].collider, b = colliders[j].collider;
                    if (!colliders[i].body && !colliders[j].body || a.gameObject == b.gameObject || ignored.Contains((a, b))
                        || a.destroyed || b.destroyed || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool before = touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = before ? "OnTriggerStay" : "OnTriggerEnter";
                        Engine.Send(a.gameObject, message, b, false);
                        Engine.Send(b.gameObject, message, a, false);
                    }
                    else if (!before)
                    {
                        // Solid contacts get only OnCollisionEnter; Unity also sends
                        // OnCollisionStay while they touch and OnCollisionExit when they part.
                        Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b), false);
                        Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a), false);
                    }
                }
            // A destroyed object gets no exit message.
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed && (pair.Item1.isTrigger || pair.Item2.isTrigger)))
            {
                Engine.Send(a.gameObject, "OnTriggerExit", b, false);
                Engine.Send(b.gameObject, "OnTriggerExit", a, false);
            }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, half = a.HalfSize + b.HalfSize;
            var gap = new Vector3(Math.Max(0, Math.Abs(d.x) - half.x), Math.Max(0, Math.Abs(d.y) - half.y), Math.Max(0, Math.Abs(d.z) - half.z));
            return gap.magnitude <= a.Radius + b.Radius;
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        /// <summary>Hits the nearest collider on the mask's layers; textureCoord is where it hit across a box, in the box's own rotation.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            direction = direction * (1 / direction.magnitude);
            float nearest = distance;
            foreach (var collider in Engine.Components<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 from = origin - collider.transform.position, half = collider.HalfSize;
                // With enter starting at 0, a ray whose origin lies inside a collider hits it at
                // distance 0, unlike Unity, whose ray casts skip colliders that contain the
                // origin.
                float enter = 0, exit = nearest;
                if (collider is SphereCollider sphere)
                {
                    float along = -(from.x * direction.x + from.y * direction.y + from.z * direction.z);
                    float miss = (from + direction * along).sqrMagnitude, r2 = sphere.radius * sphere.radius;
                    if (miss > r2) continue;
                    float inside = (float)Math.Sqrt(r2 - miss);
                    enter = Math.Max(0, along - inside);
                    exit = Math.Min(exit, along + inside);
                }
                else
                    for (int axis = 0; axis < 3 && enter <= exit; axis++)
                    {
                        if (Math.Abs(direction[axis]) < 1e-6f)
                        {
                            if (Math.Abs(from[axis]) > half[axis]) enter = float.MaxValue;
                            continue;
                        }
                        float t1 = (-half[axis] - from[axis]) / direction[axis], t2 = (half[axis] - from[axis]) / direction[axis];
                        enter = Math.Max(enter, Math.Min(t1, t2));
                        exit = Math.Min(exit, Math.Max(t1, t2));
                    }
                if (enter > exit || enter > nearest) continue;
                nearest = enter;
                var local = Quaternion.Inverse(collider.transform.rotation) * (from + direction * enter);
                hitInfo.collider = collider;
                hitInfo.textureCoord = collider is BoxCollider box
                    ? new Vector2(local.x / box.size.x + 0.5f, local.z / box.size.z + 0.5f) : default;
            }
            return hitInfo.collider != null;
        }
    }
}
