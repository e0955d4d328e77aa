// Stands in for the engine's 2D physics step (Physics2D, Collision2D, ContactPoint2D). Once per fixed step the bodies
// move, then every two enabled colliders on active objects where at least one has a non-kinematic Rigidbody2D (and not
// the same one) are tested for overlap of their world bounds in x and y. A pair that overlaps now but did not on the last step
// sends OnTriggerEnter2D(other collider) when either is a trigger, else OnCollisionEnter2D(Collision2D) with one
// contact at the middle of the overlap whose normal points from the other collider to the receiver along the axis of
// least overlap. Messages go to each collider's object and to its body's object when that is another one.
// There is no collision response beyond the messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_Point, m_Normal;
        internal Collider2D m_Collider, m_OtherCollider;
        public Vector2 point => m_Point;
        public Vector2 normal => m_Normal;
        public Collider2D collider => m_Collider;
        public Collider2D otherCollider => m_OtherCollider;
    }

    public class Collision2D
    {
        internal Collider2D m_Collider;
        internal ContactPoint2D[] m_Contacts;
        public Collider2D collider => m_Collider;
        public Rigidbody2D rigidbody => m_Collider.attachedRigidbody;
        public Transform transform => gameObject.transform;
        // The other body's object when it has one, else the other collider's, as the engine gives it.
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : m_Collider.gameObject;
        public ContactPoint2D[] contacts => m_Contacts;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(step);

            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!Live(a) || !Live(b)) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    float ox = Mathf.Min(ba.max.x, bb.max.x) - Mathf.Max(ba.min.x, bb.min.x);
                    float oy = Mathf.Min(ba.max.y, bb.max.y) - Mathf.Max(ba.min.y, bb.min.y);
                    if (!(ox >= 0 && oy >= 0)) continue; // bounds that are not a number overlap nothing
                    touching.Add((a, b));
                    if (s_Touching.Contains((a, b)) || s_Touching.Contains((b, a))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                        continue;
                    }
                    var point = new Vector2(Mathf.Max(ba.min.x, bb.min.x) + ox / 2, Mathf.Max(ba.min.y, bb.min.y) + oy / 2);
                    Vector2 normal = ox < oy ? new Vector2(ba.center.x >= bb.center.x ? 1 : -1, 0) : new Vector2(0, ba.center.y >= bb.center.y ? 1 : -1);
                    Send(a, "OnCollisionEnter2D", Hit(b, a, point, normal));
                    Send(b, "OnCollisionEnter2D", Hit(a, b, point, normal * -1));
                }
            s_Touching = touching;
        }

        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static Collision2D Hit(Collider2D other, Collider2D receiver, Vector2 point, Vector2 normal) => new Collision2D
        {
            m_Collider = other,
            m_Contacts = new[] { new ContactPoint2D { m_Point = point, m_Normal = normal, m_Collider = other, m_OtherCollider = receiver } }
        };

        static void Send(Collider2D to, string message, object arg)
        {
            GameObject go = to.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
