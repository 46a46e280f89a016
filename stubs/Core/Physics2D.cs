// Stand-in for Unity's 2D physics (UnityEngine): colliders, Rigidbody2D, layer masks, overlap and ray queries,
// and the trigger/collision messages for overlapping pairs. Plain: shapes are axis-aligned, bodies only move.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.TransformPoint(offset);

        internal Vector2 Scale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal virtual bool IsCircle => false;
        internal virtual float Radius => 0;
        internal virtual Vector2 HalfSize => Vector2.zero;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool IsCircle => true;
        internal override float Radius => radius * Mathf.Max(Scale.x, Scale.y);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 HalfSize => size * Scale / 2;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The capsule is tested as a plain box of this size, without the rounded ends Unity gives
        /// it.
        /// </summary>
        internal override Vector2 HalfSize => size * Scale / 2;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        [NonSerialized] private Vector2? moveTarget;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        public void MovePosition(Vector2 target) => moveTarget = target;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Mass is taken as 1 here; Unity divides the force by the body's mass in both modes.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            if (moveTarget.HasValue)
            {
                position = moveTarget.Value;
                moveTarget = null;
            }
            else if (velocity != Vector2.zero)
            {
                position += velocity * dt;
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>The project's layer names by index (project settings; the host fills them).</summary>
        public static readonly string[] Names = new string[32];

        static LayerMask()
        {
            Names[0] = "Default";
        }

        private int mask;

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int i = NameToLayer(n);
                if (i >= 0) m |= 1 << i;
            }
            return m;
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public const int DefaultRaycastLayers = ~4;

        internal static void Reset()
        {
            contacts.Clear();
            ignoredLayers.Clear();
        }

        /// <summary>The layer collision matrix (project settings): colliders on these two layers make no contacts; queries still see them.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers.Add((layer1, layer2));
            ignoredLayers.Add((layer2, layer1));
        }

        private static List<Collider2D> Live()
        {
            return PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
        }

        private static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle) return Vector2.Distance(a.Center, b.Center) < a.Radius + b.Radius;
            if (a.IsCircle) return CircleBox(a.Center, a.Radius, b);
            if (b.IsCircle) return CircleBox(b.Center, b.Radius, a);
            Vector2 d = a.Center - b.Center;
            Vector2 h = a.HalfSize + b.HalfSize;
            return Mathf.Abs(d.x) < h.x && Mathf.Abs(d.y) < h.y;
        }

        private static bool CircleBox(Vector2 center, float radius, Collider2D box)
        {
            Vector2 c = box.Center;
            Vector2 h = box.HalfSize;
            Vector2 nearest = new Vector2(Mathf.Clamp(center.x, c.x - h.x, c.x + h.x), Mathf.Clamp(center.y, c.y - h.y, c.y + h.y));
            return Vector2.Distance(center, nearest) < radius;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Live().Where(c => InMask(c, layerMask) && (c.IsCircle
                ? Vector2.Distance(point, c.Center) < radius + c.Radius
                : CircleBox(point, radius, c))).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = default;
            float bestT = distance;
            foreach (Collider2D c in Live().Where(c => InMask(c, layerMask)))
            {
                float t = c.IsCircle ? RayCircle(origin, dir, c.Center, c.Radius) : RayBox(origin, dir, c.Center, c.HalfSize);
                if (t >= 0 && t <= bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        private static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d);
            float cc = m.sqrMagnitude - r * r;
            if (cc <= 0) return 0;
            float disc = b * b - cc;
            if (b > 0 || disc < 0) return -1;
            return -b - Mathf.Sqrt(disc);
        }

        private static float RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
        {
            float tmin = 0;
            float tmax = float.MaxValue;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y;
                float da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? c.x - h.x : c.y - h.y);
                float hi = (axis == 0 ? c.x + h.x : c.y + h.y);
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi) return -1;
                    continue;
                }
                float t1 = (lo - oa) / da;
                float t2 = (hi - oa) / da;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                body.Step(dt);
            }

            List<Collider2D> live = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i];
                    Collider2D b = live[j];
                    Rigidbody2D ra = a.attachedRigidbody;
                    Rigidbody2D rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (Overlaps(a, b)) now.Add((a, b));
                }
            }

            foreach (var pair in now.ToList())
            {
                Notify(pair, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
            }
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
            {
                // A pair with a destroyed collider gets no Exit2D here, while Unity by default
                // still sends exit messages when a collider is destroyed.
                if (pair.Item1 != null && pair.Item2 != null) Notify(pair, "Exit2D");
            }
            contacts = now;
        }

        private static void Notify((Collider2D a, Collider2D b) pair, string phase)
        {
            var (a, b) = pair;
            if (a == null || b == null) return;
            if (a.isTrigger || b.isTrigger)
            {
                PlayerLoop.SendToObject(a.gameObject, "OnTrigger" + phase, b);
                if (a != null && b != null) PlayerLoop.SendToObject(b.gameObject, "OnTrigger" + phase, a);
            }
            else
            {
                PlayerLoop.SendToObject(a.gameObject, "OnCollision" + phase, new Collision2D { collider = b });
                if (a != null && b != null) PlayerLoop.SendToObject(b.gameObject, "OnCollision" + phase, new Collision2D { collider = a });
            }
        }
    }
}
