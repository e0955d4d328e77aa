// Stands in for the engine's Collider2D, BoxCollider2D and CircleCollider2D: isTrigger, enabled, offset and size or
// radius, the world bounds they cover (through the transform, so with its lossy scale), and attachedRigidbody (the
// Rigidbody2D on the same object or a parent). Physics2D.Simulate tests them for overlap.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        public Bounds bounds => WorldBounds();
        internal virtual Bounds WorldBounds() => new Bounds(transform.TransformPoint(offset), Vector3.zero);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        // The box covering the four transformed corners.
        internal override Bounds WorldBounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3(offset.x + size.x * (i % 2 - 0.5f), offset.y + size.y * (i / 2 - 0.5f), 0));
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return new Bounds(transform.TransformPoint(offset), new Vector3(r * 2, r * 2, 0));
        }
    }
}
