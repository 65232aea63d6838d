// Stand-in for Unity (not Unity itself): 2D physics as queries against axis-aligned collider boxes,
// triggers and contacts, and plain movement by velocity with no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size => Vector2.zero;

        /// <summary>
        /// In this stub every collider is an axis-aligned box, scaled by the product of its own and
        /// all parent scales, with rotation ignored. Capsules are treated as their full box, and
        /// polygons as the box around their points. Unity tests the true shapes, so raycasts,
        /// overlaps and contacts here can differ from Unity's.
        /// </summary>
        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 s = transform.localScale;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                s = Vector3.Scale(s, t.localScale);
            }
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 half = new Vector2(Math.Abs(Size.x * s.x), Math.Abs(Size.y * s.y)) / 2;
            return (center - half, center + half);
        }

        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                if (body != null)
                {
                    return body;
                }
            }
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        internal override Vector2 Size => size;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        internal override Vector2 Size => points.Length == 0 ? Vector2.zero : new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y));
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.rotation * force, mode);
    }

    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.fixedDeltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }
    }

    public struct ContactFilter2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask) => Host.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = ~4)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            if (d.magnitude == 0)
            {
                return default;
            }
            foreach (Collider2D c in Colliders(layerMask))
            {
                var (min, max) = c.Bounds();
                float near = 0, far = distance;
                Vector2 normal = -d;
                bool hit = true;
                for (int axis = 0; axis < 2 && hit; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Math.Abs(v) < 1e-9f)
                    {
                        hit = o >= lo && o <= hi;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2)
                    {
                        (t1, t2) = (t2, t1);
                    }
                    if (t1 > near)
                    {
                        near = t1;
                        normal = axis == 0 ? new Vector2(-Math.Sign(v), 0) : new Vector2(0, -Math.Sign(v));
                    }
                    far = Math.Min(far, t2);
                    hit = near <= far;
                }
                if (hit && near < best.distance)
                {
                    best = new RaycastHit2D { collider = c, point = origin + d * near, normal = normal, distance = near };
                }
            }
            return best.collider == null ? default : best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = ~4) => Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = ~4)
        {
            return Colliders(layerMask).Where(c =>
            {
                var (min, max) = c.Bounds();
                var closest = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                return Vector2.Distance(closest, point) <= radius;
            }).ToArray();
        }

        /// <summary>
        /// In this stub bodies only move by velocity plus scaled gravity. Unlike Unity, overlapping
        /// colliders are never pushed apart, and angular velocity, drag and body type have no
        /// effect.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Host.Live<Rigidbody2D>())
            {
                body.velocity += gravity * body.gravityScale * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = Colliders(-1);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.Body(), bodyB = b.Body();
                    var (minA, maxA) = a.Bounds();
                    var (minB, maxB) = b.Bounds();
                    if (bodyA == bodyB || minA.x > maxB.x || minB.x > maxA.x || minA.y > maxB.y || minB.y > maxA.y)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!contacts.Contains((a, b)))
                    {
                        if (trigger)
                        {
                            Tell(a, b, "OnTriggerEnter2D");
                        }
                        else
                        {
                            Vector2 relative = (bodyA == null ? Vector2.zero : bodyA.velocity) - (bodyB == null ? Vector2.zero : bodyB.velocity);
                            // For solid colliders this stub reports only the entering contact.
                            // Unlike Unity, OnCollisionStay2D and OnCollisionExit2D are never
                            // sent.
                            a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = relative });
                            b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = -relative });
                        }
                    }
                    else if (trigger)
                    {
                        Tell(a, b, "OnTriggerStay2D");
                    }
                }
            }
            foreach (var (a, b) in contacts)
            {
                if (!now.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b) && (a.isTrigger || b.isTrigger))
                {
                    Tell(a, b, "OnTriggerExit2D");
                }
            }
            contacts = now;
        }

        // A disabled collider leaves its contacts at once, as Unity's callbacksOnDisable does.
        internal static void Exit(Collider2D collider)
        {
            foreach (var (a, b) in contacts.Where(p => p.Item1 == collider || p.Item2 == collider).ToList())
            {
                contacts.Remove((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, b, "OnTriggerExit2D");
                }
            }
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }
    }
}
