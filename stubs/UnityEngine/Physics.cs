// Stand-in for Unity's 2D physics (UnityEngine): plain boxes, unrotated. Bodies fall and move;
// colliders without a body are static. A landing from above puts the body on top and stops it, a
// hit from a side pushes it out and stops its sideways motion, and a resting box settles on the face
// its centre is over. OnCollisionEnter2D goes to both objects when a contact begins. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        internal Vector2 force;
        /// <summary>Adds force/mass to the velocity over the next fixed step.</summary>
        public void AddForce(Vector2 force) { this.force = this.force + force; }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        internal Rect Box()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
            return new Rect(p.x - w / 2, p.y - h / 2, w, h);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    internal static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        const float Skin = 1e-3f;
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Simulate(float dt)
        {
            List<BoxCollider2D> all = Player.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider2D>()).Where(c => c != null && c.enabled).ToList();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            List<(BoxCollider2D, BoxCollider2D)> began = new List<(BoxCollider2D, BoxCollider2D)>();
            foreach (BoxCollider2D b in all)
            {
                Rigidbody2D body = b.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                Rect prev = b.Box();
                body.velocity = body.velocity + (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.force = Vector2.zero;
                b.transform.position = b.transform.position + (Vector3)(body.velocity * dt);
                foreach (BoxCollider2D s in all)
                {
                    if (s == b || s.GetComponent<Rigidbody2D>() != null) continue;
                    Rect a = b.Box(), o = s.Box();
                    if (a.xMin < o.xMax && a.xMax > o.xMin && a.yMin < o.yMax && a.yMax > o.yMin) Resolve(b, body, prev, a, o);
                    a = b.Box();
                    if (a.xMin <= o.xMax + Skin && a.xMax >= o.xMin - Skin && a.yMin <= o.yMax + Skin && a.yMax >= o.yMin - Skin)
                    {
                        now.Add((b, s));
                        if (!contacts.Contains((b, s))) began.Add((b, s));
                    }
                }
            }
            contacts = now;
            foreach ((BoxCollider2D b, BoxCollider2D s) in began)
            {
                Player.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = s.gameObject });
                Player.SendToObject(s.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            }
        }

        static void Resolve(BoxCollider2D b, Rigidbody2D body, Rect prev, Rect a, Rect o)
        {
            Vector3 p = b.transform.position;
            Vector2 v = body.velocity;
            if (prev.yMin >= o.yMax - Skin)
            {
                p.y += o.yMax - a.yMin;
                v = Vector2.zero;
                Settle(b.transform, a);
            }
            else if (prev.yMax <= o.yMin + Skin)
            {
                p.y -= a.yMax - o.yMin;
                v.y = Math.Min(v.y, 0);
            }
            else
            {
                p.x += prev.center() < o.center() ? o.xMin - a.xMax : o.xMax - a.xMin;
                v.x = 0;
            }
            b.transform.position = p;
            body.velocity = v;
        }

        /// <summary>Upright while the tilt is within the box's own corner angle, else on a side or upside down.</summary>
        static void Settle(Transform t, Rect box)
        {
            float angle = t.eulerAngles.z, signed = angle > 180 ? angle - 360 : angle, abs = Math.Abs(signed);
            float tip = (float)(Math.Atan2(box.width, box.height) * 180 / Math.PI);
            float target = abs <= tip ? 0 : abs >= 180 - tip ? 180 : Math.Sign(signed) * 90;
            if (Math.Abs(target - signed) > 1e-4f) t.rotation = Quaternion.AngleAxis(target, Vector3.forward);
        }

        static float center(this Rect r) { return r.x + r.width / 2; }
    }
}
