// Stand-in for Unity's 2D physics: bodies move by velocity, circle colliders, trigger enter and
// exit, overlap queries; walls block nothing. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / mass;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        /// <summary>
        /// Any collider that is not a circle counts here as a circle of radius 0.5, whatever its
        /// shape; Unity tests each collider's real shape.
        /// </summary>
        internal virtual float size => 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float size => radius;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.ActiveComponents<Collider2D>().Where(c => c.enabled).ToList();
        static bool Overlap(Collider2D a, Vector3 center, float radius) => Vector3.Distance(a.transform.position, center) < a.size + radius;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c => Overlap(c, point, radius)).ToArray();

        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Engine.ActiveComponents<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * step);

            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A pair with no trigger sends nothing here, while Unity raises collision
                    // messages such as OnCollisionEnter2D for solid colliders that touch.
                    if ((a.isTrigger || b.isTrigger) && (a.attachedRigidbody != null || b.attachedRigidbody != null)
                        && a.gameObject != b.gameObject && Overlap(a, b.transform.position, b.size)) now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList()) Send("OnTriggerEnter2D", a, b);
            foreach ((Collider2D a, Collider2D b) in touching.Except(now).ToList())
                if (a != null && b != null && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Send("OnTriggerExit2D", a, b);
            touching = now;
        }

        static void Send(string message, Collider2D a, Collider2D b)
        {
            foreach (MonoBehaviour script in a.gameObject.GetComponents<MonoBehaviour>()) if (a) Engine.Call(script, message, b);
            foreach (MonoBehaviour script in b.gameObject.GetComponents<MonoBehaviour>()) if (b) Engine.Call(script, message, a);
        }
    }
}
