// Stand-in for Unity's physics: every collider is an axis-aligned box taken from its transform;
// trigger enter/stay/exit, a CharacterController that stops at solid boxes, Rigidbodies that fall
// and rest on them, and a box raycast. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal struct Box
    {
        public Vector3 min, max;

        /// <summary>
        /// Every shape becomes the world-axis-aligned box around its eight transformed corners, so
        /// a rotated collider fills a larger box here than Unity's oriented collider would.
        /// </summary>
        public static Box Of(Transform t, Vector3 center, Vector3 size)
        {
            Box b = new Box { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = t.TransformPoint(corner);
                for (int a = 0; a < 3; a++)
                {
                    b.min[a] = Math.Min(b.min[a], p[a]);
                    b.max[a] = Math.Max(b.max[a], p[a]);
                }
            }
            return b;
        }

        /// <summary>Touching faces do not overlap.</summary>
        public bool Overlaps(Box o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;

        public Box Shift(int axis, float d)
        {
            Box b = this;
            b.min[axis] += d;
            b.max[axis] += d;
            return b;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual Box WorldBox() => Box.Of(transform, Vector3.zero, Vector3.one);
        internal bool Active => !destroyed && enabled && !go.isTemplate && go.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Box WorldBox() => Box.Of(transform, center, size);
    }

    /// <summary>Radius 0.5: its bounding box is the unit box.</summary>
    public class SphereCollider : Collider { }

    /// <summary>
    /// Unity builds a MeshCollider from its mesh, but here it collides as the unit box from
    /// Collider.WorldBox, and convex changes nothing.
    /// </summary>
    public class MeshCollider : Collider
    {
        public bool convex;
    }

    /// <summary>Radius 0.5, height 2.</summary>
    public class CharacterController : Collider
    {
        [NonSerialized] bool grounded;

        public bool isGrounded => grounded;

        internal override Box WorldBox() => Box.Of(transform, Vector3.zero, new Vector3(1, 2, 1));

        /// <summary>Moves axis by axis, stopping flush at solid colliders it did not already overlap.</summary>
        public void Move(Vector3 motion)
        {
            if (!Active) return;
            Vector3 moved = Physics.Sweep(this, WorldBox(), motion, out bool hitBelow);
            transform.position += moved;
            if (motion.y != 0) grounded = hitBelow && motion.y < 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float mass = 1f;
        public bool freezeRotation;

        /// <summary>A force applied over one physics step, as ForceMode.Force.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * (1f / 60f);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static List<Collider> Colliders() =>
            Engine.objects.SelectMany(go => go.components).OfType<Collider>().Where(c => c.Active).ToList();

        internal static Vector3 Sweep(Component body, Box box, Vector3 motion, out bool hitBelow)
        {
            Transform root = body.transform;
            List<Box> solid = Colliders()
                .Where(c => !c.isTrigger && !c.transform.IsChildOf(root))
                .Select(c => c.WorldBox()).Where(b => !b.Overlaps(box)).ToList();
            hitBelow = false;
            Vector3 moved = Vector3.zero;
            foreach (int axis in new[] { 0, 2, 1 })
            {
                float d = motion[axis];
                if (d == 0) continue;
                Box next = box.Shift(axis, d);
                foreach (Box s in solid.Where(s => s.Overlaps(next)))
                {
                    d = d > 0 ? Math.Min(d, s.min[axis] - box.max[axis]) : Math.Max(d, s.max[axis] - box.min[axis]);
                    if (axis == 1 && motion.y < 0) hitBelow = true;
                }
                if (Math.Sign(d) != Math.Sign(motion[axis])) d = 0;
                box = box.Shift(axis, d);
                moved[axis] = d;
            }
            return moved;
        }

        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in Engine.objects.SelectMany(go => go.components).OfType<Rigidbody>().ToList())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy || dt == 0) continue;
                // Unity skips gravity for a Rigidbody with useGravity off or isKinematic on, but
                // this stub has neither field and pulls every active Rigidbody down.
                rb.velocity += gravity * dt;
                Collider own = rb.GetComponents<Collider>().FirstOrDefault(c => c.Active && !c.isTrigger);
                if (own == null) { rb.transform.position += rb.velocity * dt; continue; }
                Vector3 wanted = rb.velocity * dt;
                Vector3 moved = Sweep(rb, own.WorldBox(), wanted, out _);
                rb.transform.position += moved;
                for (int a = 0; a < 3; a++)
                    if (moved[a] != wanted[a]) rb.velocity = AxisZero(rb.velocity, a);
            }
            Triggers();
        }

        static Vector3 AxisZero(Vector3 v, int axis)
        {
            v[axis] = 0;
            return v;
        }

        static void Triggers()
        {
            List<Collider> all = Colliders();
            List<Box> boxes = all.Select(c => c.WorldBox()).ToList();
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Unity sends trigger messages only when one of the pair has a Rigidbody or
                    // CharacterController, but this stub sends them for any trigger overlap
                    // between colliders on different objects.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && boxes[i].Overlaps(boxes[j]))
                        now[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = (a, b);
                }
            foreach (var pair in touching)
                if (!now.ContainsKey(pair.Key)) Send(pair.Value.a, pair.Value.b, m => m.triggerExit);
            foreach (var pair in now)
                Send(pair.Value.a, pair.Value.b, touching.ContainsKey(pair.Key) ? m => m.triggerStay : m => m.triggerEnter);
            touching = now;
        }

        static void Send(Collider a, Collider b, Func<Callbacks, Action<Collider>> pick)
        {
            Deliver(a.gameObject, b, pick);
            Deliver(b.gameObject, a, pick);
        }

        static void Deliver(GameObject target, Collider other, Func<Callbacks, Action<Collider>> pick)
        {
            if (target.destroyed) return;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                Action<Collider> call = mb.calls == null ? null : pick(mb.calls);
                if (call != null) Engine.Call(() => call(other));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                Box b = c.WorldBox();
                // Unity's Raycast misses colliders that contain the origin, but here tMin starts
                // at 0, so such a collider counts as a hit at distance 0.
                float tMin = 0, tMax = float.MaxValue;
                for (int a = 0; a < 3 && tMin <= tMax; a++)
                {
                    if (Math.Abs(dir[a]) < 1e-8f)
                    {
                        if (origin[a] < b.min[a] || origin[a] > b.max[a]) tMin = float.MaxValue;
                        continue;
                    }
                    float t1 = (b.min[a] - origin[a]) / dir[a], t2 = (b.max[a] - origin[a]) / dir[a];
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                }
                if (tMin <= tMax && tMin < best)
                {
                    best = tMin;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * tMin, distance = tMin };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
