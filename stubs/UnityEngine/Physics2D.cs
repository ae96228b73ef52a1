// Stand-in for UnityEngine's 2D physics queries (Unity engine, not available here): circle colliders and overlap tests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
    }

    public static class Physics2D
    {
        // Nearest (by centre) active, enabled circle collider on a masked layer whose world circle overlaps the given circle.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            var all = Overlaps(point, radius, layerMask);
            return all.Count > 0 ? all[0] : null;
        }

        // Sorted nearest first (ties keep creation order).
        static List<Collider2D> Overlaps(Vector2 point, float radius, int layerMask)
        {
            var hits = new List<(float d, Collider2D c)>();
            foreach (var c in Object.FindObjectsOfType<CircleCollider2D>())
            {
                if (c == null || !c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 s = c.transform.lossyScale;
                Vector2 centre = (Vector2)c.transform.position + c.offset;
                float r = c.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)), d = Vector2.Distance(centre, point);
                if (d <= r + radius) hits.Add((d, c));
            }
            return hits.OrderBy(h => h.d).Select(h => h.c).ToList();
        }
    }
}
