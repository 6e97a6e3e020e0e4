// Stand-in for the game engine's API: plain 2D physics. Colliders are boxes or circles (scaled by
// the object's scale, rotation ignored); dynamic bodies fall, move and are pushed out of solid
// colliders; trigger contacts send OnTriggerEnter2D and OnTriggerExit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }

        /// <summary>Half the width and height of the box around the shape.</summary>
        internal abstract Vector2 Extents { get; }
        internal abstract bool TouchesCircle(Vector2 point, float radius);
        internal abstract float EntryDistance(Vector2 origin, Vector2 direction);

        internal bool Touches(Collider2D other)
        {
            if (other is CircleCollider2D circle) return TouchesCircle(circle.Center, circle.Radius);
            if (this is CircleCollider2D own) return other.TouchesCircle(own.Center, own.Radius);
            Vector2 d = Center - other.Center, a = Extents, b = other.Extents;
            return Math.Abs(d.x) <= a.x + b.x && Math.Abs(d.y) <= a.y + b.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Extents
        {
            get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
        }

        internal override bool TouchesCircle(Vector2 point, float radius)
        {
            Vector2 c = Center, e = Extents;
            float dx = Math.Max(Math.Abs(point.x - c.x) - e.x, 0), dy = Math.Max(Math.Abs(point.y - c.y) - e.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal override float EntryDistance(Vector2 origin, Vector2 direction)
        {
            Vector2 c = Center, e = Extents;
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { c.x - e.x, c.y - e.y }, hi = { c.x + e.x, c.y + e.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 Extents => new Vector2(Radius, Radius);

        internal override bool TouchesCircle(Vector2 point, float r)
        {
            Vector2 d = Center - point;
            return d.x * d.x + d.y * d.y <= (Radius + r) * (Radius + r);
        }

        internal override float EntryDistance(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - Center;
            float b = m.x * direction.x + m.y * direction.y, c = m.x * m.x + m.y * m.y - Radius * Radius;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

        /// <summary>The force acts for one physics step: the velocity gains force / mass times the step.</summary>
        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        static List<Collider2D> Colliders() => Engine.Live().SelectMany(go => go.components.OfType<Collider2D>()).Where(c => !c.destroyed).ToList();

        /// <summary>
        /// The default mask of -1 takes every layer; Unity's default skips the Ignore Raycast
        /// layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.TouchesCircle(point, radius)).ToArray();

        /// <summary>The first collider along the ray; one that holds the origin is hit at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            float length = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            var hit = new RaycastHit2D();
            if (length == 0) return hit;
            Vector2 dir = direction * (1 / length);
            float best = distance;
            foreach (Collider2D c in Colliders())
            {
                float t = c.EntryDistance(origin, dir);
                if (t >= 0 && t <= best) { best = t; hit = new RaycastHit2D { collider = c }; }
            }
            return hit;
        }

        /// <summary>Moves the bodies by one step, pushes dynamic ones out of solid colliders, then sends trigger messages.</summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            var bodies = Engine.Live().SelectMany(go => go.components.OfType<Rigidbody2D>()).Where(b => !b.destroyed).ToList();
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType == RigidbodyType2D.Kinematic))
                body.transform.position += (Vector3)(body.velocity * dt);
            // Colliders on dynamic bodies never count as solid, so two dynamic bodies pass through
            // each other, unlike in Unity. Mass plays no part in PushOut.
            var solids = colliders.Where(c => !c.isTrigger && c.attachedRigidbody?.bodyType != RigidbodyType2D.Dynamic).ToList();
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.velocity += gravity * (body.gravityScale * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (Collider2D own in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                    foreach (Collider2D solid in solids)
                        PushOut(body, own, solid);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && a.gameObject != b.gameObject && a.Touches(b))
                        now.Add((a, b));
                }
            // Only enter and exit messages exist; Unity also sends OnTriggerStay2D on each step
            // that a contact lasts.
            foreach ((Collider2D a, Collider2D b) in now)
                if (contacts.TryAdd((a, b), true)) Notify(a, b, "OnTriggerEnter2D");
            foreach ((Collider2D a, Collider2D b) in contacts.Keys.ToList())
                if (!now.Contains((a, b))) { contacts.Remove((a, b)); Notify(a, b, "OnTriggerExit2D"); }
        }

        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
        {
            Vector2 d = own.Center - solid.Center, a = own.Extents, b = solid.Extents;
            float px = a.x + b.x - Math.Abs(d.x), py = a.y + b.y - Math.Abs(d.y);
            if (px <= 1e-5f || py <= 1e-5f) return;
            if (px < py)
            {
                float sign = d.x >= 0 ? 1 : -1;
                body.transform.position += new Vector3(sign * px, 0, 0);
                if (body.velocity.x * sign < 0) body.velocity = new Vector2(0, body.velocity.y);
            }
            else
            {
                float sign = d.y >= 0 ? 1 : -1;
                body.transform.position += new Vector3(0, sign * py, 0);
                if (body.velocity.y * sign < 0) body.velocity = new Vector2(body.velocity.x, 0);
            }
        }

        /// <summary>Both objects hear of the contact, and so does the object of each one's body.</summary>
        static void Notify(Collider2D a, Collider2D b, string message)
        {
            foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
            {
                if (self.IsDestroyed) continue;
                Engine.Send(self.gameObject, message, other);
                Rigidbody2D body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) Engine.Send(body.gameObject, message, other);
            }
        }
    }
}
