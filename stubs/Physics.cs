// Stand-in for Unity's 2D physics (engine absent): no forces or motion. After each fixed step, enabled circle colliders
// that begin to overlap get the contact messages Unity sends; raycasts test circle colliders on the mask's layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
        static int s_next = 8;
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Built-in layers keep Unity's numbers; any other name gets the next user layer (8, 9, ...).</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            if (!s_layers.TryGetValue(layerName, out int l)) { if (s_next > 31) return -1; l = s_next++; s_layers[layerName] = l; }
            return l;
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // the pairs of colliders (by instance id) that overlapped at the last step
        static Dictionary<long, (Collider2D a, Collider2D b)> s_contacts = new Dictionary<long, (Collider2D, Collider2D)>();

        /// <summary>The nearest collider on the mask's layers that the ray meets within distance (one the ray starts in too).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D hit = default;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 to = (Vector2)c.transform.position - origin;
                float along = Vector2.Dot(to, d), r = c.worldRadius, miss = to.sqrMagnitude - along * along;
                if (miss > r * r) continue;
                float at = to.sqrMagnitude <= r * r ? 0f : along - Mathf.Sqrt(r * r - miss);
                if (at >= 0f && at <= distance) { distance = at; hit.collider = c; }
            }
            return hit;
        }

        // After a fixed step, as Unity reports contacts: colliders that begin to overlap get OnCollisionEnter2D, or
        // OnTriggerEnter2D where one is a trigger; a trigger pair that no longer overlaps gets OnTriggerExit2D. A pair
        // needs a Rigidbody2D on one side; the colliders of one body never meet.
        internal static void Simulate()
        {
            var cs = Colliders();
            var pos = cs.ConvertAll(c => (Vector2)c.transform.position);
            var rbs = cs.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<long, (Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    if (ReferenceEquals(rbs[i], rbs[j])) continue;
                    float r = cs[i].worldRadius + cs[j].worldRadius;
                    if ((pos[i] - pos[j]).sqrMagnitude >= r * r) continue;
                    var p = cs[i].GetInstanceID() < cs[j].GetInstanceID() ? (cs[i], cs[j]) : (cs[j], cs[i]);
                    now[((long)p.Item1.GetInstanceID() << 32) | (uint)p.Item2.GetInstanceID()] = p;
                }
            var before = s_contacts;
            s_contacts = now;
            foreach (var e in now) if (!before.ContainsKey(e.Key)) Contact(e.Value.Item1, e.Value.Item2, true);
            foreach (var e in before)
                if (!now.ContainsKey(e.Key) && e.Value.a && e.Value.b && (e.Value.a.isTrigger || e.Value.b.isTrigger)) Contact(e.Value.a, e.Value.b, false);
        }

        static void Contact(Collider2D a, Collider2D b, bool enter)
        {
            if (!(a.isTrigger || b.isTrigger))
            {
                Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                return;
            }
            Host.Send(a.gameObject, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", b);
            Host.Send(b.gameObject, enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", a);
        }

        // the enabled circle colliders of active scene objects
        static List<CircleCollider2D> Colliders()
        {
            var l = new List<CircleCollider2D>();
            foreach (var go in Host.s_objects)
                if (!go.m_destroyed && !go.IsAsset && go.activeInHierarchy)
                    foreach (var c in go.m_components) if (c is CircleCollider2D cc && cc.m_enabled && !cc.m_destroyed) l.Add(cc);
            return l;
        }
    }

    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        /// <summary>The Rigidbody2D on the collider's object or the nearest parent's, as in Unity.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float worldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
    }

    public class Collision2D
    {
        public Collision2D() { }
        public Collision2D(GameObject other) { gameObject = other; }
        // the incoming collider's: Unity gives the object of its Rigidbody2D, if it has one
        internal Collision2D(Collider2D other) : this(other.attachedRigidbody != null ? other.attachedRigidbody.gameObject : other.gameObject) { }
        public GameObject gameObject { get; set; }
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public Collider2D collider => gameObject != null ? gameObject.GetComponent<Collider2D>() : null;
    }
}
