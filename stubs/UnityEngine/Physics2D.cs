// Stand-in for the game engine's 2D physics (UnityEngine), small and axis-aligned: bodies move by
// their velocity and gravity once a frame; boxes that start to touch, one of them with a body, get
// OnTriggerEnter2D (either a trigger) or OnCollisionEnter2D; a falling body rests on a solid box
// that has no body.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // A force acts over one physics step; an impulse changes the velocity at once.
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.deltaTime / mass;
            velocity = velocity + force * scale;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual Vector2 HalfSize()
        {
            return Vector2.zero;
        }
    }

    /// <summary>An axis-aligned box around its object's position, scaled with the object.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfSize()
        {
            // The box ignores the object's rotation and stays axis-aligned, while in the engine a
            // box collider turns with its object.
            Vector3 scale = transform.lossyScale;
            return new Vector2(System.Math.Abs(size.x * scale.x) / 2f, System.Math.Abs(size.y * scale.y) / 2f);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    internal static class Physics
    {
        const float Gravity = -9.81f;

        // The pairs of boxes touching after the last step.
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>(Object.FindObjectsOfType<Collider2D>());
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity = body.velocity + new Vector2(0f, Gravity * body.gravityScale * dt);
                float bottomBefore = Bottom(body.gameObject);
                body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
                Collider2D own = body.GetComponent<Collider2D>();
                if (own == null || own.isTrigger)
                    continue;
                foreach (Collider2D floor in colliders)
                    if (!floor.isTrigger && floor.GetComponent<Rigidbody2D>() == null && body.velocity.y <= 0f
                        && Touch(own, floor) && bottomBefore >= Top(floor) - 1e-3f)
                    {
                        Vector3 p = body.transform.position;
                        body.transform.position = new Vector3(p.x, p.y + Top(floor) - Bottom(body.gameObject), p.z);
                        body.velocity = Vector2.zero;
                    }
            }
            // Only enter messages are sent here: a pair that stops touching just drops out of the
            // set, with no OnTriggerExit2D or OnCollisionExit2D, unlike the engine.
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !Touch(a, b))
                        continue;
                    touching.Add((a, b));
                    if (before.Contains((a, b)) || before.Contains((b, a)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        StandIn.Deliver(a.gameObject, "OnTriggerEnter2D", b);
                        StandIn.Deliver(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        StandIn.Deliver(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        StandIn.Deliver(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                return false;
            Vector3 pa = a.transform.position, pb = b.transform.position;
            Vector2 ha = a.HalfSize(), hb = b.HalfSize();
            return System.Math.Abs(pa.x - pb.x) <= ha.x + hb.x && System.Math.Abs(pa.y - pb.y) <= ha.y + hb.y;
        }

        static float Top(Collider2D c)
        {
            return c.transform.position.y + c.HalfSize().y;
        }

        static float Bottom(GameObject go)
        {
            Collider2D c = go.GetComponent<Collider2D>();
            return c == null ? go.transform.position.y : go.transform.position.y - c.HalfSize().y;
        }
    }
}
