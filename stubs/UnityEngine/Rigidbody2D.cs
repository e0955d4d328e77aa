// Stands in for the engine's Rigidbody2D: on each fixed step, unless kinematic, velocity gains gravity
// (Physics2D.gravity * gravityScale) and the forces added since the last step, and moves the transform; angular
// velocity (degrees a second) turns it about z unless fixedAngle. The moment of inertia comes from the collider on
// the same object (box or circle), else it is the mass. No torque, no turn: a body scaled to nothing does not spin.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        public bool fixedAngle;
        Vector2 m_Force;
        float m_Torque;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        public float rotation
        {
            get => transform.eulerAngles.z;
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else m_Force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic || fixedAngle || torque == 0) return;
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / Inertia() * Mathf.Rad2Deg;
            else m_Torque += torque;
        }

        float Inertia()
        {
            Collider2D c = GetComponent<Collider2D>();
            Vector3 s = transform.lossyScale;
            if (c is BoxCollider2D box)
            {
                float w = box.size.x * s.x, h = box.size.y * s.y;
                return mass * (w * w + h * h) / 12f;
            }
            if (c is CircleCollider2D circle)
            {
                float r = circle.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return mass * r * r / 2f;
            }
            return mass;
        }

        internal void Step(float dt)
        {
            if (GetComponent<Rigidbody2D>() != this) return; // a second body on one object is not simulated
            if (isKinematic) { m_Force = Vector2.zero; m_Torque = 0; return; }
            velocity += (Physics2D.gravity * gravityScale + m_Force / mass) * dt;
            if (fixedAngle) angularVelocity = 0;
            else if (m_Torque != 0) angularVelocity += m_Torque / Inertia() * Mathf.Rad2Deg * dt;
            m_Force = Vector2.zero;
            m_Torque = 0;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }
}
