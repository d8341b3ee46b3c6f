// Stand-in for UnityEngine (Unity's engine API): colliders and the ray and point queries the game makes, with real box math in each collider's local space. Written for this project from its callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);

        // The nearest collider on an active object that the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (var go in Engine.s_Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider>())
                {
                    float d;
                    if (c.Intersect(ray, out d) && d < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = d };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public abstract class Collider : Component
    {
        // The ray in the collider's local space: origin and the step of one world unit along it.
        internal abstract bool Intersect(Ray ray, out float distance);

        internal void ToLocal(Ray ray, out Vector3 origin, out Vector3 step)
        {
            origin = transform.InverseTransformPoint(ray.origin);
            step = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
        }
    }

    // Takes the mesh of the object's MeshFilter when added, as Unity does; the ray is tested against its triangles.
    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        void Awake()
        {
            var filter = GetComponent<MeshFilter>();
            if (sharedMesh == null && filter != null) sharedMesh = filter.sharedMesh;
        }

        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = float.MaxValue;
            if (sharedMesh == null) return false;
            Vector3 o, d;
            ToLocal(ray, out o, out d);
            var v = sharedMesh.vertices;
            var t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                float hit;
                if (Triangle(o, d, v[t[i]], v[t[i + 1]], v[t[i + 2]], out hit) && hit < distance) distance = hit;
            }
            return distance < float.MaxValue;
        }

        // Möller–Trumbore, both faces.
        static bool Triangle(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0f;
            Vector3 e1 = b - a, e2 = c - a;
            var p = Cross(d, e2);
            float det = Dot(e1, p);
            if (Mathf.Abs(det) < 1e-8f) return false;
            var s = o - a;
            float u = Dot(s, p) / det;
            if (u < 0f || u > 1f) return false;
            var q = Cross(s, e1);
            float w = Dot(d, q) / det;
            if (w < 0f || u + w > 1f) return false;
            t = Dot(e2, q) / det;
            return t >= 0f;
        }

        static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

        static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        // Slab test in the collider's local space; the distance is measured along the world ray.
        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 o, d;
            ToLocal(ray, out o, out d);
            o -= center;
            float tMin = float.MinValue, tMax = float.MaxValue;
            float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(da[i]) < 1e-8f)
                {
                    if (Mathf.Abs(oa[i]) > ha[i]) return false;
                    continue;
                }
                float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            if (tMax < tMin || tMax < 0f) return false;
            distance = Mathf.Max(tMin, 0f);
            return true;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal abstract Vector2 LocalSize { get; }

        // The collider's box in world space.
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(LocalSize.x * s.x), Mathf.Abs(LocalSize.y * s.y), 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            var d = (Vector2)transform.InverseTransformPoint(point) - offset;
            return Mathf.Abs(d.x) <= LocalSize.x * 0.5f && Mathf.Abs(d.y) <= LocalSize.y * 0.5f;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize { get { return size; } }
    }

    public static class Physics2D
    {
        // Every enabled collider on an active object that contains the world point.
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            var hits = new List<Collider2D>();
            foreach (var go in Engine.s_Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled && c.OverlapPoint(point)) hits.Add(c);
                }
            }
            return hits.ToArray();
        }
    }
}
