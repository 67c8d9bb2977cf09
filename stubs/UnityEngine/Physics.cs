// A stand-in for Unity's engine: 2D bodies, circle colliders, contacts and line casts. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// Every collider is a circle of radius around its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;

        internal Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>
        /// The body it moves with: its rigidbody's object, else its own.
        /// </summary>
        internal Transform body
        {
            get { return attachedRigidbody ? attachedRigidbody.transform : transform; }
        }

        internal bool OverlapPoint(Vector2 point)
        {
            return (point - (Vector2)transform.position).magnitude <= radius;
        }
    }

    public class Collision2D
    {
        public Transform transform { get; internal set; }

        public override string ToString()
        {
            return "Collision2D with " + transform.name;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider ? collider.body : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders()
        {
            return Engine.Live().OfType<Collider2D>().Where(Engine.Active);
        }

        /// <summary>
        /// The nearest collider on a layer in the mask that the segment from start to end meets.
        /// </summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            Vector2 line = end - start;
            float length = line.magnitude;
            Collider2D nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (Collider2D collider in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 toCentre = (Vector2)collider.transform.position - start;
                float along = length > 0 ? Math.Clamp((toCentre.x * line.x + toCentre.y * line.y) / length, 0, length) : 0;
                float miss = (toCentre - line.normalized * along).magnitude;
                if (miss <= collider.radius)
                {
                    float distance = Math.Max(0, along - (float)Math.Sqrt(collider.radius * collider.radius - miss * miss));
                    if (distance < nearestDistance)
                    {
                        nearest = collider;
                        nearestDistance = distance;
                    }
                }
            }
            // Only the collider is filled in; point, normal, distance and fraction, which Unity
            // sets on a hit, are left at their defaults.
            return new RaycastHit2D { collider = nearest };
        }

        /// <summary>
        /// Moves the bodies by one fixed step, then sends the messages of touches begun, lasting
        /// and ended.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Live().OfType<Rigidbody2D>().Where(Engine.Active))
            {
                // Velocity is added straight to the position each step, with no gravity, drag or
                // mass. In Unity, a Rigidbody2D falls under gravityScale 1 by default.
                body.transform.position += (Vector3)(body.velocity * Engine.frameTime);
            }
            List<Collider2D> colliders = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    // Also true when neither has a body: two static colliders never touch.
                    bool sameBody = bodyA == bodyB;
                    if (!sameBody && ((Vector2)(a.transform.position - b.transform.position)).magnitude <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)))
                {
                    if (trigger)
                    {
                        Touch(a, b, "OnTriggerEnter2D");
                    }
                    else
                    {
                        // Solid contacts send only OnCollisionEnter2D and never push the two
                        // colliders apart. Unity also sends OnCollisionStay2D and
                        // OnCollisionExit2D, and it resolves overlaps between non-trigger
                        // colliders.
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { transform = b.body });
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { transform = a.body });
                    }
                }
                else if (trigger)
                {
                    Touch(a, b, "OnTriggerStay2D");
                }
            }
            foreach (var (a, b) in touching.Where(t => !now.Contains(t) && (t.Item1.isTrigger || t.Item2.isTrigger)))
            {
                Touch(a, b, "OnTriggerExit2D");
            }
            touching = now;
        }

        static void Touch(Collider2D a, Collider2D b, string message)
        {
            Engine.SendToObject(a.gameObject, message, b);
            Engine.SendToObject(b.gameObject, message, a);
        }
    }
}
