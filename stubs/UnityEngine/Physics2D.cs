// Stand-in for the Unity engine: 2D physics as simple boxes; contacts start and end when boxes of a body
// start and stop overlapping (written from the project's callers; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    // Marks a body; nothing moves it.
    public class Rigidbody2D : Component { }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        // The box in the object's local space.
        internal abstract Vector2 Size { get; }

        internal Rigidbody2D Body { get { return GetComponent<Rigidbody2D>(); } }
        public Bounds bounds { get { return Renderer.Box(transform, offset, Size); } }

        // Strictly inside the box as placed in the world (a box scaled to nothing holds no point).
        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled) return false;
            Vector3 s = Vector3.Scale(transform.lossyScale, Size);
            Vector2 d = Mathf.Turn(point - (Vector2)transform.TransformPoint(offset), -transform.WorldZ);
            return Math.Abs(d.x) < Math.Abs(s.x) / 2 && Math.Abs(d.y) < Math.Abs(s.y) / 2;
        }

        internal Vector2 SpriteSize()
        {
            SpriteRenderer r = GetComponent<SpriteRenderer>();
            return r != null && r.sprite != null ? (Vector2)r.sprite.bounds.size : Vector2.one;
        }
    }

    // Takes the sprite's size when added, else 1x1.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size { get { return size; } }
        internal override void Added() { size = SpriteSize(); }
    }

    // The sprite's box.
    public class PolygonCollider2D : Collider2D
    {
        internal override Vector2 Size { get { return SpriteSize(); } }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Object o in Engine.FindAll(typeof(Collider2D)))
                if (((Collider2D)o).isActiveAndEnabled) list.Add((Collider2D)o);
            return list;
        }

        // The enabled collider of an active object containing the point, nearest the camera (lowest z).
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (Collider2D c in Colliders())
                if (c.OverlapPoint(point) && (best == null || c.transform.position.z < best.transform.position.z)) best = c;
            return best;
        }

        // Once a frame: the enter and exit messages of the pairs that started or stopped overlapping.
        internal static void Step()
        {
            List<Collider2D> all = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.Body, rb = b.Body;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    Bounds x = a.bounds, y = b.bounds;
                    if (x.min.x < y.max.x && y.min.x < x.max.x && x.min.y < y.max.y && y.min.y < x.max.y)
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            List<(Collider2D, Collider2D)> gone = new List<(Collider2D, Collider2D)>();
            foreach (var p in contacts) if (!now.Contains(p)) gone.Add(p);
            List<(Collider2D, Collider2D)> added = new List<(Collider2D, Collider2D)>();
            foreach (var p in now) if (!contacts.Contains(p)) added.Add(p);
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var p in gone) Tell(p.Item1, p.Item2, "Exit2D");
            foreach (var p in added) Tell(p.Item1, p.Item2, "Enter2D");
        }

        static void Tell(Collider2D a, Collider2D b, string what)
        {
            foreach (Collider2D[] p in new[] { new[] { a, b }, new[] { b, a } })
                if (Object.Alive(p[0]) && p[0].gameObject.activeInHierarchy)
                    p[0].gameObject.SendMessage("OnCollision" + what, new Collision2D { gameObject = p[1].gameObject });
        }
    }
}
