// Stand-in for Unity's 2D physics (engine absent): there is no simulation. Raycasts find nothing; colliders and
// rigidbodies hold their values; collision messages reach scripts only through Host.SendCollision.
using System;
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
        public static string LayerToName(int layer) { foreach (var p in s_layers) if (p.Value == layer) return p.Key; return ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get; set; }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth) => default;
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) => new RaycastHit2D[0];
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -5) => default;
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) => default;
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5) => null;
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5) => null;
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5) => new Collider2D[0];
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { }
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool OverlapPoint(Vector2 point) => false;
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        public int pathCount { get; set; } = 1;
        public void SetPath(int index, Vector2[] pts) { points = pts; }
        public Vector2[] GetPath(int index) => points;
    }
    public class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set { var e = transform.eulerAngles; e.z = value; transform.eulerAngles = e; } }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collision2D
    {
        public Collision2D() { }
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; set; }
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public Collider2D collider => gameObject != null ? gameObject.GetComponent<Collider2D>() : null;
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody => gameObject != null ? gameObject.GetComponent<Rigidbody2D>() : null;
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }
    public struct ContactPoint2D { public Vector2 point { get; set; } public Vector2 normal { get; set; } }
}
