// A plain stand-in for the Unity engine's 2D physics: bodies move by their velocity, circle
// colliders report when they begin to touch, and rays cross edge colliders. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal bool Meets(Vector2 center, float otherRadius) =>
            ((Vector2)transform.position - center).magnitude < radius + otherRadius;
    }

    /// <summary>Its points are relative to its object's position.</summary>
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class LayerMask
    {
        /// <summary>The project's layer list.</summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "DestroyedEnemy" };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Object.Active<CircleCollider2D>().Where(c => c.Meets(point, radius)).ToArray();

        /// <summary>The points where the ray crosses the segments of edge colliders, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var hits = new List<RaycastHit2D>();
            foreach (EdgeCollider2D edge in Object.Active<EdgeCollider2D>())
                for (int i = 0; i + 1 < edge.points.Length; i++)
                {
                    Vector2 a = (Vector2)edge.transform.position + edge.points[i];
                    Vector2 s = edge.points[i + 1] - edge.points[i], w = a - origin;
                    float den = direction.x * s.y - direction.y * s.x;
                    if (den == 0)
                        continue;
                    float t = (w.x * s.y - w.y * s.x) / den, u = (w.x * direction.y - w.y * direction.x) / den;
                    if (t >= 0 && u >= 0 && u <= 1)
                        hits.Add(new RaycastHit2D { collider = edge, point = origin + direction * t, distance = t });
                }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>
        /// Moves the bodies, then sends OnCollisionEnter2D to both objects of each pair of circles
        /// that begins to overlap (one of them with a body, the pair not ignored).
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.Active<Rigidbody2D>().ToList())
                body.transform.position += (Vector3)(body.velocity * 0.02f);

            List<CircleCollider2D> circles = Object.Active<CircleCollider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < circles.Count; i++)
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    if (a.gameObject == b.gameObject || !a.Meets(b.transform.position, b.radius) || ignored.Contains((a, b))
                        || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
                }
            touching = now;
        }
    }
}
