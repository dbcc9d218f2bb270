// Stand-in of Unity's 2D physics (UnityEngine): bodies move by their velocity each step and
// overlapping colliders send OnCollisionEnter2D / OnTriggerEnter2D / OnTriggerExit2D. The test is
// swept, so a fast shot does not pass a collider between two steps. No bounce or push-apart.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        /// <summary>Linear damping: the velocity loses this share a second.</summary>
        public float drag;
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;
        internal Vector2? moveTarget;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        /// <summary>Degrees about z; turns the transform.</summary>
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }

        public void MovePosition(Vector2 target) => moveTarget = target;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual float WorldRadius => 0;

        public Vector2 ClosestPoint(Vector2 point)
        {
            Vector2 centre = transform.position;
            Vector2 d = point - centre;
            return d.magnitude <= WorldRadius ? point : centre + d.normalized * WorldRadius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        static bool Live(GameObject g) => g.activeInHierarchy && !g.pendingDestroy;

        /// <summary>
        /// Default mask -1 takes every layer, unlike Unity, whose default,
        /// Physics2D.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 &&
                                   Vector2.Distance(c.transform.position, point) <= radius + c.WorldRadius).ToArray();

        static List<Collider2D> Colliders() =>
            Engine.SceneObjects().Where(Live).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>One physics step: move the bodies, then send the contact messages.</summary>
        internal static void Step(float dt)
        {
            var moved = new Dictionary<Rigidbody2D, Vector2>();
            foreach (Rigidbody2D body in Engine.SceneObjects().Where(Live).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                Vector2 start = body.position;
                // No gravity is applied here, unlike Unity, where a dynamic body falls under
                // Physics2D.gravity scaled by gravityScale, which is 1 by default.
                body.velocity = (body.velocity + body.force / body.mass * dt) * (1f / (1f + dt * body.drag));
                body.force = Vector2.zero;
                // Only FreezePositionX and FreezePositionY together stop a body here, and either
                // one alone changes nothing, unlike Unity, which freezes each axis on its own.
                bool frozen = (body.constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition;
                if (frozen) body.velocity = Vector2.zero;
                else if (body.moveTarget.HasValue) body.position = body.moveTarget.Value;
                else if (body.velocity != Vector2.zero) body.position = start + body.velocity * dt;
                body.moveTarget = null;
                moved[body] = body.position - start;
            }

            List<Collider2D> all = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    Vector2 da = ra != null && moved.TryGetValue(ra, out Vector2 ma) ? ma : Vector2.zero;
                    Vector2 db = rb != null && moved.TryGetValue(rb, out Vector2 mb) ? mb : Vector2.zero;
                    Vector2 end = (Vector2)a.transform.position - (Vector2)b.transform.position;
                    Vector2 begin = end - (da - db);
                    if (SegmentDistance(begin, end) > a.WorldRadius + b.WorldRadius) continue;
                    var pair = a.order < b.order ? (a, b) : (b, a);
                    now.Add(pair);
                    if (!contacts.Contains(pair)) entered.Add(pair);
                }

            var exited = contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && (p.Item1.isTrigger || p.Item2.isTrigger) &&
                                             Live(p.Item1.gameObject) && Live(p.Item2.gameObject)).ToList();
            contacts = now;
            foreach (var (a, b) in entered)
            {
                if (a.gameObject.pendingDestroy || b.gameObject.pendingDestroy) { contacts.Remove((a, b)); continue; }
                if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            // Only trigger exits are sent: there is no OnCollisionExit2D and no Stay message here,
            // unlike Unity, which sends both.
            foreach (var (a, b) in exited) { Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a); }
        }

        static void Send(Collider2D to, string message, object argument)
        {
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed) Engine.Call(m, message, argument);
        }

        /// <summary>Least distance from the origin to the segment from a to b.</summary>
        static float SegmentDistance(Vector2 a, Vector2 b)
        {
            Vector2 d = b - a;
            float len = d.sqrMagnitude;
            float t = len > 0 ? Mathf.Clamp01(-Vector2.Dot(a, d) / len) : 0;
            return (a + d * t).magnitude;
        }
    }
}
