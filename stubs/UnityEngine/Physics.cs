// Stand-in for the Unity engine: 2D physics (after each frame, bodies move by velocity times the fixed steps run; no collisions, raycasts hit nothing).
namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        static float lastFixedTime = Time.fixedTime;
        public Vector2 velocity;
        public float drag;

        static Rigidbody2D()
        {
            UnityHost.AfterFrame += Simulate;
            UnityHost.OnReset += () => lastFixedTime = 0f;
        }

        static void Simulate()
        {
            float step = Time.fixedTime - lastFixedTime;
            lastFixedTime = Time.fixedTime;
            if (step <= 0f) return;
            foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity = body.velocity * Mathf.Pow(1f + body.drag * Time.fixedDeltaTime, -step / Time.fixedDeltaTime);
                body.transform.position += (Vector3)(body.velocity * step);
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class CircleCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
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

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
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
