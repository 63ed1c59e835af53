// Stand-in for Unity's 2D physics (UnityEngine): box and circle colliders, rigidbodies with
// gravity, velocity and forces, solid contacts against static colliders, trigger enter messages
// and circle overlap queries. Shapes are axis-aligned; rotation is ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        void Awake() => Physics2D.Add(this);

        internal Vector2 Center
        {
            get { Vector3 s = transform.lossyScale; Vector3 p = transform.position; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); }
        }
        internal Rigidbody2D attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
        internal bool Live => enabled && gameObject.activeInHierarchy && !destroyed && (attachedRigidbody?.simulated ?? true);
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual float Radius => -1f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        [NonSerialized] internal Vector2 force;

        void Awake() => Physics2D.Add(this);

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public void AddForce(Vector2 f) => force += f;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        // The colliders and bodies of the scene, registered when they wake (as Unity does when
        // their object is first activated).
        static readonly List<Component> bodies = new List<Component>();
        internal static void Add(Component c) => bodies.Add(c);

        static List<T> Live<T>() where T : Component
        {
            bodies.RemoveAll(b => b.destroyed);
            return bodies.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();
        }

        static List<Collider2D> Colliders() => Live<Collider2D>().Where(c => c.Live).ToList();

        internal static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
        {
            push = Vector2.zero;
            Vector2 ca = a.Center, cb = b.Center;
            float ra = a.Radius, rb = b.Radius;
            if (ra >= 0 && rb >= 0)
            {
                Vector2 d = ca - cb;
                float dist = d.magnitude, pen = ra + rb - dist;
                if (pen <= 0) return false;
                push = (dist > 1e-5f ? d * (1f / dist) : Vector2.up) * pen;
                return true;
            }
            Vector2 ha = ra >= 0 ? new Vector2(ra, ra) : a.HalfSize, hb = rb >= 0 ? new Vector2(rb, rb) : b.HalfSize;
            float dx = ca.x - cb.x, dy = ca.y - cb.y;
            float px = ha.x + hb.x - Math.Abs(dx), py = ha.y + hb.y - Math.Abs(dy);
            if (px <= 0 || py <= 0) return false;
            if (ra >= 0 || rb >= 0)
            {
                // Circle against box: the closest point of the box to the circle's centre.
                Vector2 circle = ra >= 0 ? ca : cb, boxC = ra >= 0 ? cb : ca, boxH = ra >= 0 ? hb : ha;
                float r = Math.Max(ra, rb);
                Vector2 closest = new Vector2(Mathf.Clamp(circle.x, boxC.x - boxH.x, boxC.x + boxH.x), Mathf.Clamp(circle.y, boxC.y - boxH.y, boxC.y + boxH.y));
                if ((circle - closest).magnitude >= r && (circle.x != closest.x || circle.y != closest.y)) return false;
            }
            push = px < py ? new Vector2(dx < 0 ? -px : px, 0) : new Vector2(0, dy < 0 ? -py : py);
            return true;
        }

        internal static void Step(float dt)
        {
            var all = Colliders();
            var body = all.ToDictionary(c => c, c => c.attachedRigidbody);
            var statics = all.Where(c => !c.isTrigger && body[c] == null).ToList();
            foreach (var rb in Live<Rigidbody2D>())
            {
                // A kinematic body stands still here; in Unity a kinematic Rigidbody2D still moves
                // by its velocity, untouched only by gravity and forces.
                if (!rb.simulated || rb.isKinematic) { rb.force = Vector2.zero; continue; }
                rb.velocity += rb.force * (dt / rb.mass) + gravity * dt;
                rb.force = Vector2.zero;
                rb.position += rb.velocity * dt;
                var own = all.Where(c => !c.isTrigger && body[c] == rb).ToList();
                // Solid colliders of a body are pushed out of static colliders only. Two
                // rigidbodies pass through each other here, whereas Unity's dynamic bodies
                // collide.
                foreach (var other in statics)
                    foreach (var mine in own)
                        if (Overlap(mine, other, out Vector2 push))
                        {
                            rb.position += push;
                            if (push.y != 0 && Math.Sign(rb.velocity.y) == -Math.Sign(push.y)) rb.velocity = new Vector2(rb.velocity.x, 0);
                            if (push.x != 0 && Math.Sign(rb.velocity.x) == -Math.Sign(push.x)) rb.velocity = new Vector2(0, rb.velocity.y);
                        }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var moving = all.Where(c => body[c] != null).ToList();
            foreach (var a in moving)
                foreach (var b in all)
                {
                    if (a == b || (!a.isTrigger && !b.isTrigger) || body[a] == body[b]) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (now.Contains(key) || !Overlap(a, b, out _)) continue;
                    now.Add(key);
                }
            var previous = touching;
            touching = now;
            foreach (var (a, b) in now.Where(k => !previous.Contains(k)).ToList())
            {
                if (a.Live && b.Live) Send(a, b);
                if (a.Live && b.Live) Send(b, a);
            }
        }

        static void Send(Collider2D self, Collider2D other)
        {
            Engine.SendMessage(self.gameObject, "OnTriggerEnter2D", other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendMessage(rb.gameObject, "OnTriggerEnter2D", other);
        }

        /// <summary>
        /// The default mask here takes every layer, where Unity's default leaves out the Ignore
        /// Raycast layer.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            var probe = new GameObject("probe", true);
            var t = probe.AddComponent<Transform>();
            t.localPosition = point;
            var circle = probe.AddComponent<CircleCollider2D>();
            circle.radius = radius;
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(circle, c, out _)).ToArray();
        }

        internal static void Clear()
        {
            touching.Clear();
            bodies.Clear();
        }
    }
}
