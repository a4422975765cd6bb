// Stand-in for the Unity engine: 2D physics. At each fixed step bodies move by their velocity (jointed ones follow their
// connected body), and colliders that begin to overlap (as axis-aligned bounds; an edge collider as its segments) get
// OnTriggerEnter2D or OnCollisionEnter2D. Raycasts find the nearest collider's bounds on the mask's layers.
// No forces between bodies, no layer matrix, no stay or exit messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        internal Vector2 moved;
        public Vector2 velocity;
        public float drag;

        public Rigidbody2D() { Physics2D.bodies.Add(this); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        internal readonly int id = ++Physics2D.lastId;
        public bool isTrigger;
        public Vector2 offset;

        public Collider2D() { Physics2D.colliders.Add(this); }

        internal virtual Vector2[] Corners()
        {
            return new[] { offset };
        }

        // World bounds as boxes (x0, y0, x1, y1): one for a shape, one a segment for an edge collider.
        internal virtual List<float[]> Boxes()
        {
            return new List<float[]> { Box(Corners(), 0, -1) };
        }

        internal float[] Box(Vector2[] points, int from, int to)
        {
            float[] b = { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue };
            for (int i = from; i < points.Length && (to < 0 || i <= to); i++)
            {
                Vector3 p = transform.TransformPoint(points[i]);
                b[0] = Mathf.Min(b[0], p.x); b[1] = Mathf.Min(b[1], p.y);
                b[2] = Mathf.Max(b[2], p.x); b[3] = Mathf.Max(b[3], p.y);
            }
            return b;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2[] Corners()
        {
            Vector2 h = size * 0.5f;
            return new[] { offset - h, offset + h, offset + new Vector2(h.x, -h.y), offset + new Vector2(-h.x, h.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override List<float[]> Boxes()
        {
            Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return new List<float[]> { new[] { c.x - r, c.y - r, c.x + r, c.y + r } };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        internal override Vector2[] Corners()
        {
            Vector2[] c = new Vector2[points.Length];
            for (int i = 0; i < c.Length; i++) c[i] = points[i] + offset;
            return c;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override List<float[]> Boxes()
        {
            Vector2[] c = new Vector2[points.Length];
            for (int i = 0; i < c.Length; i++) c[i] = points[i] + offset;
            List<float[]> boxes = new List<float[]>();
            for (int i = 0; i + 1 < c.Length || i == 0 && c.Length == 1; i++) boxes.Add(Box(c, i, i + 1));
            return boxes;
        }
    }

    // A jointed object follows its connected body at each fixed step: a fixed joint keeps its offset, a distance or spring
    // joint the distance between the anchors (a spring's distance if set, else as at the first step).
    public class Joint2D : Behaviour
    {
        Rigidbody2D configuredFor;
        Vector2 offset;
        float length;
        public Rigidbody2D connectedBody;

        public Joint2D() { Physics2D.joints.Add(this); }

        internal void Follow(float dt)
        {
            if (!isActiveAndEnabled || connectedBody == null || !connectedBody.go.activeInHierarchy) return;
            AnchoredJoint2D aj = this as AnchoredJoint2D;
            Vector2 own = aj != null ? aj.anchor : Vector2.zero, other = aj != null ? aj.connectedAnchor : Vector2.zero;
            Vector2 from = transform.TransformPoint(own), to = connectedBody.transform.TransformPoint(other);
            if (configuredFor != connectedBody)
            {
                // As placed: before the connected body's move in this step.
                configuredFor = connectedBody;
                offset = (Vector2)transform.position - ((Vector2)connectedBody.transform.position - connectedBody.moved);
                length = (from - (to - connectedBody.moved)).magnitude;
            }
            Vector2 move;
            if (this is FixedJoint2D) move = (Vector2)connectedBody.transform.position + offset - (Vector2)transform.position;
            else
            {
                SpringJoint2D spring = this as SpringJoint2D;
                float keep = spring != null && spring.distance > 0f ? spring.distance : length;
                Vector2 dir = (from - to).normalized;
                move = to + (dir.x == 0f && dir.y == 0f ? Vector2.up : dir) * keep - from;
            }
            transform.position += (Vector3)move;
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            if (body == null) return;
            body.moved += move;
            body.velocity = body.moved * (1f / dt);
        }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
    }

    public class DistanceJoint2D : AnchoredJoint2D { }

    public class FixedJoint2D : AnchoredJoint2D { }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public float distance;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public float distance { get; set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static partial class Physics2D
    {
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Joint2D> joints = new List<Joint2D>();
        internal static int lastId;
        static HashSet<long> touching = new HashSet<long>();

        static Physics2D()
        {
            UnityHost.OnReset += () => { bodies.Clear(); colliders.Clear(); joints.Clear(); touching.Clear(); };
        }

        static bool Live(Collider2D c) { return !c.destroyed && c.go != null && c.enabled_ && c.go.activeInHierarchy; }

        static Rigidbody2D BodyOf(Collider2D c)
        {
            for (Transform t = c.transform; t != null; t = t.parentT)
            {
                Rigidbody2D b = t.gameObject.GetComponent<Rigidbody2D>();
                if (b != null) return b;
            }
            return null;
        }

        // One fixed step, after FixedUpdate: bodies move, jointed ones follow, then the pairs that begin to overlap get their messages.
        internal static void Step(float dt)
        {
            bodies.RemoveAll(b => b.destroyed);
            foreach (Rigidbody2D body in bodies.ToArray())
            {
                body.moved = Vector2.zero;
                if (!body.go.activeInHierarchy) continue;
                body.velocity = body.velocity * (1f / (1f + body.drag * dt));
                body.moved = body.velocity * dt;
                body.transform.position += (Vector3)body.moved;
            }
            joints.RemoveAll(j => j.destroyed);
            foreach (Joint2D joint in joints.ToArray()) joint.Follow(dt);
            Contacts();
        }

        class Shape { public Collider2D c; public Rigidbody2D body; public List<float[]> boxes; public float[] all; }

        static void Contacts()
        {
            colliders.RemoveAll(c => c.destroyed);
            List<Shape> live = new List<Shape>();
            foreach (Collider2D c in colliders)
            {
                if (!Live(c)) continue;
                Shape s = new Shape { c = c, body = BodyOf(c), boxes = c.Boxes() };
                s.all = new[] { float.MaxValue, float.MaxValue, float.MinValue, float.MinValue };
                foreach (float[] b in s.boxes)
                {
                    // A body's colliders cover the way it moved in the step, so a fast one can't pass through.
                    if (s.body != null)
                    {
                        b[0] = Mathf.Min(b[0], b[0] - s.body.moved.x); b[2] = Mathf.Max(b[2], b[2] - s.body.moved.x);
                        b[1] = Mathf.Min(b[1], b[1] - s.body.moved.y); b[3] = Mathf.Max(b[3], b[3] - s.body.moved.y);
                    }
                    s.all[0] = Mathf.Min(s.all[0], b[0]); s.all[1] = Mathf.Min(s.all[1], b[1]);
                    s.all[2] = Mathf.Max(s.all[2], b[2]); s.all[3] = Mathf.Max(s.all[3], b[3]);
                }
                live.Add(s);
            }
            // Sweep along x: only shapes whose x ranges meet are compared.
            live.Sort((p, q) => p.all[0].CompareTo(q.all[0]));
            HashSet<long> now = new HashSet<long>();
            List<object[]> enter = new List<object[]>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count && live[j].all[0] <= live[i].all[2]; j++)
                {
                    Shape a = live[i], b = live[j];
                    if ((object)a.body == b.body || a.all[1] > b.all[3] || b.all[1] > a.all[3]) continue;
                    float[] hit = Overlap(a.boxes, b.boxes);
                    if (hit == null) continue;
                    long key = a.c.id < b.c.id ? ((long)a.c.id << 32) | (uint)b.c.id : ((long)b.c.id << 32) | (uint)a.c.id;
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add(new object[] { a, b, hit });
                }
            touching = now;
            foreach (object[] e in enter)
            {
                Shape a = (Shape)e[0], b = (Shape)e[1];
                float[] n = (float[])e[2];
                if (a.c.isTrigger || b.c.isTrigger)
                {
                    Send(a.c, b.c, "OnTriggerEnter2D", b.c);
                    Send(b.c, a.c, "OnTriggerEnter2D", a.c);
                    continue;
                }
                Send(a.c, b.c, "OnCollisionEnter2D", Hit(b, new Vector2(n[0], n[1])));
                Send(b.c, a.c, "OnCollisionEnter2D", Hit(a, new Vector2(-n[0], -n[1])));
            }
        }

        static void Send(Collider2D to, Collider2D other, string message, object value)
        {
            if (Live(to) && Live(other)) to.go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        // Unity names the other body's object when it has one, else the other collider's object.
        static Collision2D Hit(Shape other, Vector2 normal)
        {
            Collision2D c = new Collision2D();
            c.gameObject = other.body != null ? other.body.gameObject : other.c.gameObject;
            c.contacts = new[] { new ContactPoint2D { normal = normal } };
            return c;
        }

        // The first pair of boxes that overlap gives the normal for the first shape: along the axis of least
        // overlap, pointing from the second shape to the first (as Unity's contact normal points to the receiver).
        static float[] Overlap(List<float[]> sa, List<float[]> sb)
        {
            foreach (float[] a in sa)
                foreach (float[] b in sb)
                {
                    float ox = Mathf.Min(a[2], b[2]) - Mathf.Max(a[0], b[0]), oy = Mathf.Min(a[3], b[3]) - Mathf.Max(a[1], b[1]);
                    if (ox < 0f || oy < 0f) continue;
                    if (ox < oy) return new[] { a[0] + a[2] >= b[0] + b[2] ? 1f : -1f, 0f };
                    return new[] { 0f, a[1] + a[3] >= b[1] + b[3] ? 1f : -1f };
                }
            return null;
        }


        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, ~(1 << 2)); }

        // The nearest collider on the mask's layers whose bounds the ray crosses within the distance (a ray that starts
        // inside one hits it at 0; a zero direction finds a collider at the origin).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            float[] o = { origin.x, origin.y }, v = { d.x, d.y };
            foreach (Collider2D c in colliders.ToArray())
            {
                if (!Live(c) || (layerMask & (1 << c.go.layer)) == 0) continue;
                foreach (float[] b in c.Boxes())
                {
                    float t0 = 0f, t1 = distance;
                    for (int k = 0; k < 2 && t0 <= t1; k++)
                    {
                        if (v[k] == 0f) { if (o[k] < b[k] || o[k] > b[k + 2]) t0 = float.PositiveInfinity; continue; }
                        float a = (b[k] - o[k]) / v[k], z = (b[k + 2] - o[k]) / v[k];
                        t0 = Mathf.Max(t0, Mathf.Min(a, z)); t1 = Mathf.Min(t1, Mathf.Max(a, z));
                    }
                    if (t0 <= t1 && (best.collider == null || t0 < best.distance)) best = new RaycastHit2D { collider = c, distance = t0 };
                }
            }
            return best;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
    }
}
