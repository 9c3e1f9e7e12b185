// Stand-in for the Unity engine (not Unity itself): 2D physics as the scripts rely on it, by the
// rules under "Physics 2D" in shared/engine.md: gravity, and static boxes that stop a body. No
// friction, no rotation, and bodies never push each other apart.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal float mass = 1;
        public RigidbodyConstraints2D constraints;
        internal Vector2? moveTo;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;

        public void MovePosition(Vector2 position) => moveTo = position;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        internal Collision2D(Collider2D other) { collider = other; }
    }

    internal static class Physics2D
    {
        // Touching pairs from the last step, with whether the pair is a trigger.
        internal static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());

        internal static void Simulate()
        {
            var boxes = new List<(BoxCollider2D box, Rigidbody2D body)>();
            foreach (var go in Engine.SceneObjects())
                foreach (var c in go.components)
                {
                    if (c is Rigidbody2D rb)
                    {
                        bool freezeX = (rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
                        bool freezeY = (rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
                        Vector3 at = rb.transform.position;
                        if (rb.moveTo is Vector2 p) rb.transform.position = new Vector3(freezeX ? at.x : p.x, freezeY ? at.y : p.y, at.z);
                        rb.moveTo = null;
                        rb.velocity.y -= 9.81f * rb.gravityScale * Time.deltaTime;
                        if (freezeX) rb.velocity.x = 0;
                        if (freezeY) rb.velocity.y = 0;
                        rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
                    }
                    if (c is BoxCollider2D box && box.enabled) boxes.Add((box, null));
                }

            // Bodies are looked up after the moves above, once for each collider.
            for (int i = 0; i < boxes.Count; i++) boxes[i] = (boxes[i].box, boxes[i].box.attachedRigidbody);
            // A body's solid box is put back out of each solid box of no body along the axis it
            // reaches in less, and loses its velocity along that axis.
            foreach (var (a, ra) in boxes)
                foreach (var (b, rb) in boxes)
                {
                    if (ra is null || rb != null || a.isTrigger || b.isTrigger) continue;
                    Vector2 depth = Depth(a, b, out Vector2 apart);
                    if (depth.x <= 0 || depth.y <= 0) continue;
                    if (depth.x < depth.y)
                    {
                        ra.transform.position += new Vector3(apart.x < 0 ? -depth.x : depth.x, 0, 0);
                        ra.velocity.x = 0;
                    }
                    else
                    {
                        ra.transform.position += new Vector3(0, apart.y < 0 ? -depth.y : depth.y, 0);
                        ra.velocity.y = 0;
                    }
                }
            var now = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, ra) = boxes[i];
                    var (b, rb) = boxes[j];
                    if ((ra is null && rb is null) || ReferenceEquals(ra, rb) || !Overlap(a, b)) continue;
                    if (a.destroyed || b.destroyed || !a.enabled || !b.enabled) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool entered = !contacts.ContainsKey((a, b));
                    now[(a, b)] = trigger;
                    if (trigger && entered) Tell(a, b, "OnTriggerEnter2D");
                    if (trigger) Tell(a, b, "OnTriggerStay2D");
                    if (!trigger && entered) Tell(a, b, "OnCollisionEnter2D");
                }
            foreach (var pair in contacts)
                if (pair.Value && !now.ContainsKey(pair.Key)) Tell(pair.Key.Item1, pair.Key.Item2, "OnTriggerExit2D");
            contacts = now;
        }

        // Touching counts as overlapping, within rounding, so a body put back out stays in contact.
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 depth = Depth(a, b, out _);
            return depth.x >= -0.0001f && depth.y >= -0.0001f;
        }

        // How far two boxes reach into each other on each axis (negative when apart), and a's
        // centre less b's.
        static Vector2 Depth(BoxCollider2D a, BoxCollider2D b, out Vector2 apart)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            apart = new Vector2(pa.x + a.offset.x - pb.x - b.offset.x, pa.y + a.offset.y - pb.y - b.offset.y);
            return new Vector2((Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)) / 2 - Math.Abs(apart.x),
                (Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y)) / 2 - Math.Abs(apart.y));
        }

        // Each message goes to every script on both objects, with the other collider.
        static void Tell(Collider2D a, Collider2D b, string message)
        {
            Send(a, b, message);
            Send(b, a, message);
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to.gameObject.destroyed) return;
            object arg = message == "OnCollisionEnter2D" ? new Collision2D(other) : (object)other;
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, message, arg);
        }

        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) =>
                ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider2D, Collider2D) p) =>
                RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
        }
    }
}
