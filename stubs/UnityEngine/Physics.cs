// Stand-in for Unity's physics, plain: bodies fall and move by their velocity; colliders whose world
// bounds start to overlap get one enter message (trigger or collision); no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Step first moves every non-kinematic body on active objects, then runs Contacts once for 3D
    /// colliders and once for 2D ones. Contacts builds world shapes and tests each pair, skipping
    /// pairs that share a rigidbody or where neither has one. It keeps the overlapping pairs in the
    /// shared pairs set, so a message goes out only on the step a pair first appears.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Physics.Shape Shape() => Physics.Box(transform, Vector3.zero, Vector3.one);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Physics.Shape Shape() => Physics.Box(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Physics.Shape Shape() => Physics.Circle(transform, center, radius);
    }

    /// <summary>
    /// This collider has no mesh shape and falls back to the base unit box at its transform, unlike
    /// Unity, which tests the mesh itself.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Physics.Shape Shape() => Physics.Box(transform, offset, Vector3.one);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Physics.Shape Shape() => Physics.Box(transform, offset, new Vector3(size.x, size.y, 0));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Z scale can enlarge the radius here; Unity's CircleCollider2D scales its radius by x and
        /// y only.
        /// </summary>
        internal override Physics.Shape Shape() => Physics.Circle(transform, offset, radius);
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Component, Component)> pairs = new HashSet<(Component, Component)>();

        internal struct Shape
        {
            public bool circle;
            public Vector3 center, extents;
            public float radius;
        }

        // World bounds of a box, rotated and scaled: the axis-aligned box around it.
        internal static Shape Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale, half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            Quaternion r = t.rotation;
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
                Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
                Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
            return new Shape { center = t.TransformPoint(center), extents = ext };
        }

        internal static Shape Circle(Transform t, Vector3 center, float radius)
        {
            Vector3 s = t.lossyScale;
            return new Shape { circle = true, center = t.TransformPoint(center), radius = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))) };
        }

        static bool Overlap(Shape a, Shape b, bool flat)
        {
            if (flat) { a.center.z = b.center.z = 0; a.extents.z = b.extents.z = 0; }
            if (a.circle && b.circle) return Vector3.Distance(a.center, b.center) <= a.radius + b.radius;
            if (a.circle || b.circle)
            {
                Shape c = a.circle ? a : b, box = a.circle ? b : a;
                Vector3 p = new Vector3(
                    Mathf.Clamp(c.center.x, box.center.x - box.extents.x, box.center.x + box.extents.x),
                    Mathf.Clamp(c.center.y, box.center.y - box.extents.y, box.center.y + box.extents.y),
                    Mathf.Clamp(c.center.z, box.center.z - box.extents.z, box.center.z + box.extents.z));
                return Vector3.Distance(p, c.center) <= c.radius;
            }
            return Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x
                && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y
                && Math.Abs(a.center.z - b.center.z) <= a.extents.z + b.extents.z;
        }

        internal static void Step()
        {
            List<GameObject> live = Engine.Live().Where(g => g.activeInHierarchy).ToList();
            float dt = Time.deltaTime;
            foreach (Rigidbody b in live.SelectMany(g => g.GetComponents<Rigidbody>()).Where(b => !b.isKinematic))
            {
                if (b.useGravity) b.velocity += gravity * dt;
                b.transform.position += b.velocity * dt;
            }
            foreach (Rigidbody2D b in live.SelectMany(g => g.GetComponents<Rigidbody2D>()).Where(b => !b.isKinematic))
            {
                b.velocity += Physics2D.gravity * b.gravityScale * dt;
                b.transform.position += (Vector3)(b.velocity * dt);
            }
            Contacts(live.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).Cast<Component>().ToList(), false);
            Contacts(live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).Cast<Component>().ToList(), true);
        }

        static void Contacts(List<Component> colliders, bool flat)
        {
            List<Shape> shapes = colliders.Select(c => flat ? ((Collider2D)c).Shape() : ((Collider)c).Shape()).ToList();
            List<Component> bodies = colliders.Select(c => flat ? (Component)((Collider2D)c).attachedRigidbody : ((Collider)c).attachedRigidbody).ToList();
            HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
            List<(int, int)> entered = new List<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // A kinematic body counts like any other here, so two kinematic colliders
                    // still exchange enter messages; Unity does not report that pair by default.
                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    if (!Overlap(shapes[i], shapes[j], flat)) continue;
                    var key = (colliders[i], colliders[j]);
                    now.Add(key);
                    if (!pairs.Contains(key)) entered.Add((i, j));
                }
            }
            // Pairs that stop overlapping simply drop out of the set: no Stay or Exit message is
            // sent, unlike Unity.
            pairs.RemoveWhere(p => (p.Item1 is Collider2D) == flat);
            pairs.UnionWith(now);
            foreach ((int i, int j) in entered)
            {
                Component a = colliders[i], b = colliders[j];
                bool trigger = flat ? ((Collider2D)a).isTrigger || ((Collider2D)b).isTrigger : ((Collider)a).isTrigger || ((Collider)b).isTrigger;
                Send(a, b, bodies[i], trigger, flat);
                Send(b, a, bodies[j], trigger, flat);
            }
        }

        // The message goes to the collider's object and, when elsewhere, its rigidbody's object.
        static void Send(Component self, Component other, Component body, bool trigger, bool flat)
        {
            string message = (trigger ? "OnTriggerEnter" : "OnCollisionEnter") + (flat ? "2D" : "");
            object arg = trigger ? other : flat ? new Collision2D { collider = (Collider2D)other } : (object)new Collision { collider = (Collider)other };
            Engine.PhysicsMessage(self.gameObject, message, arg);
            if (body != null && body.gameObject != self.gameObject) Engine.PhysicsMessage(body.gameObject, message, arg);
        }
    }
}
