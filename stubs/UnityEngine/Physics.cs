// Stand-in for the Unity engine: the simplest 2D physics that lets the scripts meet.
// Colliders are axis-aligned boxes (a circle is the box around it), rotation is ignored.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 Extents { get; }
        internal Vector2 Min => (Vector2)transform.position - Extents;
        internal Vector2 Max => (Vector2)transform.position + Extents;
        internal Rigidbody2D Body => GetComponent<Rigidbody2D>() ?? transform.parent?.GetComponent<Rigidbody2D>();
        internal bool Overlaps(Collider2D o) => Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Extents => new Vector2(size.x * Mathf.Abs(transform.lossyScale.x), size.y * Mathf.Abs(transform.lossyScale.y)) * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extents => new Vector2(radius * Mathf.Abs(transform.lossyScale.x), radius * Mathf.Abs(transform.lossyScale.y));
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Colliders() =>
            Engine.Live().SelectMany(go => go.GetComponents<Collider2D>()).Where(Usable).ToList();

        /// <summary>Enabled, on an active object, and not destroyed earlier in this step.</summary>
        static bool Usable(Collider2D c) => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.dieAt > Time.time;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0).Where(c =>
            {
                float dx = point.x - System.Math.Clamp(point.x, c.Min.x, c.Max.x), dy = point.y - System.Math.Clamp(point.y, c.Min.y, c.Max.y);
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();

        /// <summary>One fixed step after FixedUpdate: gravity and landing, then trigger messages.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Colliders();
            List<Collider2D> ground = colliders.Where(c => !c.isTrigger && c.Body == null).ToList();
            foreach (Rigidbody2D body in Engine.Live().SelectMany(go => go.GetComponents<Rigidbody2D>()).ToList())
            {
                // Every body falls at the same rate and only lands on top of bodiless solid
                // colliders. There is no mass, gravity scale or sideways blocking, whereas Unity
                // resolves contacts in every direction.
                body.velocity.y += Gravity * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && c.gameObject == body.gameObject))
                    foreach (Collider2D floor in ground.Where(g => solid.Overlaps(g) && solid.transform.position.y > g.Max.y))
                    {
                        body.transform.position += new Vector3(0, floor.Max.y - solid.Min.y);
                        if (body.velocity.y < 0) body.velocity.y = 0;
                    }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D,
                    // OnTriggerExit2D and collision messages.
                    if (!Usable(a) || !Usable(b) || !(a.isTrigger || b.isTrigger) || a.Body == null && b.Body == null || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    if (Usable(a) && Usable(b)) Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }

        internal static void Clear() => touching.Clear();
    }
}
