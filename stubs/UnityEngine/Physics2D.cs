// Stand-in for Unity's 2D physics: colliders (boxes and circles in world units, no rotation),
// overlap detection each frame sending trigger (or collision) Enter once, Stay, and Exit, to every
// MonoBehaviour of both objects, and RaycastAll with a zero direction (the colliders at a point).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Offset is added unscaled and unrotated here, while Unity transforms it with the object.
        /// </summary>
        internal Vector2 center => (Vector2)transform.position + offset;
        internal virtual bool Contains(Vector2 p) => false;
        internal virtual Vector2 halfExtents => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 halfExtents => size / 2;
        /// <summary>
        /// The box is not scaled by the transform, unlike in Unity.
        /// </summary>
        internal override bool Contains(Vector2 p) => Math.Abs(p.x - center.x) <= size.x / 2 && Math.Abs(p.y - center.y) <= size.y / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = .5f;
        internal override Vector2 halfExtents => new Vector2(radius, radius);
        internal override bool Contains(Vector2 p) => (p - center).sqrMagnitude <= radius * radius;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Collision2D(Collider2D collider) { this.collider = collider; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider.transform;
        public float distance;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private static List<Collider2D> Active() =>
            Engine.Live().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>
        /// Direction and distance are ignored: every collider containing the origin is returned
        /// with distance 0. Unity casts along the direction and orders hits by distance.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) =>
            Active().Where(c => c.Contains(origin)).Select(c => new RaycastHit2D { collider = c }).ToArray();

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.center - cb.center).magnitude <= ca.radius + cb.radius;
            if (b is CircleCollider2D) (a, b) = (b, a);
            if (a is CircleCollider2D c)
            {
                // Circle against box: the box's closest point to the circle's centre.
                var bx = b.center; var h = b.halfExtents;
                var p = new Vector2(Mathf.Clamp(c.center.x, bx.x - h.x, bx.x + h.x), Mathf.Clamp(c.center.y, bx.y - h.y, bx.y + h.y));
                return (p - c.center).sqrMagnitude <= c.radius * c.radius;
            }
            var d = a.center - b.center;
            return Math.Abs(d.x) <= a.halfExtents.x + b.halfExtents.x && Math.Abs(d.y) <= a.halfExtents.y + b.halfExtents.y;
        }

        internal static void Simulate()
        {
            var cols = Active();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Overlaps count here with or without a Rigidbody2D, while Unity needs a body on at
            // least one side.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (cols[i].gameObject != cols[j].gameObject && Overlap(cols[i], cols[j])) now.Add((cols[i], cols[j]));
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
            {
                contacts.Remove(pair);
                if (pair.Item1 && pair.Item2) Notify(pair, "Exit");
            }
            foreach (var pair in now)
            {
                // A pair may be broken up by an earlier callback in the same pass.
                if (!pair.Item1.isActiveAndEnabled || !pair.Item2.isActiveAndEnabled) continue;
                Notify(pair, contacts.Add(pair) ? "Enter" : "Stay");
            }
        }

        private static void Notify((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Send(pair.a, pair.b, trigger, phase);
            Send(pair.b, pair.a, trigger, phase);
        }

        private static void Send(Collider2D to, Collider2D other, bool trigger, string phase)
        {
            foreach (var mb in to.gameObject.components.OfType<MonoBehaviour>().Where(m => !m.destroyed).ToList())
            {
                if (trigger) Engine.Send(mb, "OnTrigger" + phase + "2D", other);
                else Engine.Send(mb, "OnCollision" + phase + "2D", new Collision2D(other));
            }
        }
    }
}
