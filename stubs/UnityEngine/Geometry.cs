// Stands in for Unity's geometry types (Rect, Bounds, Ray, Plane, LayerMask), GeometryUtility and Physics (rays against collider bounds; no physics engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) : this()
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public float xMin { get { return x; } }
        public float xMax { get { return x + width; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }

        public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
    }

    // An axis-aligned box.
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) : this() { this.center = center; this.size = size; }

        public Vector3 center { get; private set; }
        public Vector3 size { get; set; }
        internal Vector3 min { get { return center - size / 2; } }
        internal Vector3 max { get { return center + size / 2; } }

        public bool Intersects(Bounds bounds)
        {
            Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public struct Ray
    {
        /// <summary>
        /// This constructor is internal, so only code in this assembly can build a ray; Unity's Ray
        /// constructor is public.
        /// </summary>
        internal Ray(Vector3 origin, Vector3 direction) : this() { this.origin = origin; this.direction = direction.normalized; }

        public Vector3 origin { get; private set; }
        public Vector3 direction { get; private set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    // The points p with dot(normal, p) + distance = 0; normal points to the positive side.
    public struct Plane
    {
        internal Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, float d) { normal = inNormal.normalized; distance = d; }

        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            normal = Vector3.Cross(b - a, c - a).normalized;
            distance = -Vector3.Dot(normal, a);
        }

        internal float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }

        // Distance along the ray to the plane; false when parallel or behind the origin.
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = Math.Abs(along) < 1e-6f ? 0 : -GetDistanceToPoint(ray.origin) / along;
            return enter > 0;
        }
    }

    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class GeometryUtility
    {
        // True unless the box lies wholly on the negative side of one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 e = bounds.size / 2;
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                float reach = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
                if (plane.GetDistanceToPoint(bounds.center) + reach < 0) return false;
            }
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            // Passes -1, so every layer is hit; Unity's overload without a mask uses its default
            // raycast layers, which leave out the Ignore Raycast layer.
            return Raycast(ray, out hitInfo, distance, -1);
        }

        // Nearest enabled collider on an active object, of a layer in layerMask, whose bounds the ray enters within distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = distance;
            foreach (Collider c in Active<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // The ray is tested against the collider's axis-aligned bounds, not against its
                // shape as Unity does, so a sphere or mesh counts as hit anywhere inside its box.
                float enter = Enter(ray, c.bounds);
                if (enter >= 0 && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.point = ray.origin + ray.direction * enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        // Distance along the ray to where it enters the box; -1 if it misses or starts inside.
        static float Enter(Ray ray, Bounds box)
        {
            float enter = float.MinValue, exit = float.MaxValue;
            Vector3 o = ray.origin, d = ray.direction, min = box.min, max = box.max;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < low[i] || origin[i] > high[i]) return -1;
                    continue;
                }
                float t1 = (low[i] - origin[i]) / dir[i], t2 = (high[i] - origin[i]) / dir[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter >= 0 && enter <= exit ? enter : -1;
        }

        // The enabled components of type T on active objects of the scene.
        internal static IEnumerable<T> Active<T>() where T : Component
        {
            foreach (GameObject go in GameObject.All.ToArray())
                if (go.transform.parent == null)
                    foreach (T c in go.GetComponentsInChildren<T>())
                        if (c.isEnabled && c.gameObject.activeInHierarchy) yield return c;
        }
    }
}
