// Stand-in for Unity's 2D physics (engine absent): there is no simulation. Raycasts find nothing; colliders hold
// their enabled state; collision messages reach scripts only through Host.SendCollision.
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
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }

    public class Collision2D
    {
        public Collision2D() { }
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; set; }
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public Collider2D collider => gameObject != null ? gameObject.GetComponent<Collider2D>() : null;
    }
}
