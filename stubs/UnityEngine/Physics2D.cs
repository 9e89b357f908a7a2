// Stand-in for Unity's Camera, 2D colliders and Physics2D: orthographic screen<->world mapping and point/ray hit tests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = Color.black;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var go in Engine.AllObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (var c in go.components)
                        if (c is Camera cam && cam.enabled && !cam.destroyed)
                        {
                            if (go.tag == "MainCamera") return cam;
                            // When no enabled camera is tagged MainCamera, the first enabled
                            // camera found is returned, whereas Unity's Camera.main gives null in
                            // that case.
                            if (first == null) first = cam;
                        }
                }
                return first;
            }
        }

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;
        /// <summary>
        /// The mapping is always orthographic and axis-aligned, because the orthographic flag and
        /// the camera's rotation are ignored; Unity uses a perspective projection when orthographic
        /// is false and applies the camera's rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        /// <summary>
        /// The ray always points along world +z from the near plane, whatever the camera's
        /// rotation, unlike Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        /// <summary>
        /// Rotation is ignored, so the offset is scaled but not turned; Unity rotates the offset
        /// with the transform.
        /// </summary>
        internal Vector2 Center { get { var s = transform.lossyScale; var p = transform.position; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); } }
        public abstract Bounds bounds { get; }
        public bool OverlapPoint(Vector2 point) => Contains(point);
        internal abstract bool Contains(Vector2 p);
        internal abstract float RayDistance(Vector2 origin, Vector2 dir); // < 0 when missed; dir is unit length
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f); } }
        public override Bounds bounds { get { var h = Half; return new Bounds(new Vector3(Center.x, Center.y, transform.position.z), new Vector3(h.x * 2, h.y * 2, 0)); } }
        /// <summary>
        /// The test is axis-aligned, so a rotated box covers the same area as an unrotated one,
        /// unlike in Unity.
        /// </summary>
        internal override bool Contains(Vector2 p) { var c = Center; var h = Half; return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y; }
        internal override float RayDistance(Vector2 o, Vector2 d)
        {
            if (Contains(o)) return 0f;
            var c = Center; var h = Half;
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = c[i] - h[i], hi = c[i] + h[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return -1f; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            return tmin;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        float R { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds => new Bounds(new Vector3(Center.x, Center.y, transform.position.z), new Vector3(R * 2, R * 2, 0));
        internal override bool Contains(Vector2 p) => (p - Center).sqrMagnitude <= R * R;
        internal override float RayDistance(Vector2 o, Vector2 d)
        {
            if (Contains(o)) return 0f;
            Vector2 m = o - Center;
            float b = Vector2.Dot(m, d), c = m.sqrMagnitude - R * R, disc = b * b - c;
            if (disc < 0 || b > 0) return -1f;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        static IEnumerable<Collider2D> Colliders(int layerMask) =>
            Engine.AllObjects().Where(g => g.activeInHierarchy && ((1 << g.layer) & layerMask) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed);

        // Overlapping hits: the one nearest the camera (lowest z), then the one later in the hierarchy (drawn on top).
        static Collider2D Top(IEnumerable<Collider2D> hits) =>
            hits.Select((c, i) => (c, i)).OrderBy(x => x.c.transform.position.z).ThenByDescending(x => x.i).Select(x => x.c).FirstOrDefault();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            if (direction.sqrMagnitude < 1e-12f)
            {
                var c = Top(Colliders(layerMask).Where(x => x.Contains(origin)));
                return c == null ? default : new RaycastHit2D { collider = c, point = origin };
            }
            Vector2 d = direction.normalized;
            var best = Colliders(layerMask).Select(x => (c: x, t: x.RayDistance(origin, d)))
                .Where(x => x.t >= 0 && x.t <= distance).OrderBy(x => x.t).FirstOrDefault();
            if (best.c == null) return default;
            // normal is left at zero, unlike Unity, which gives the surface normal at the hit
            // point.
            return new RaycastHit2D { collider = best.c, point = origin + d * best.t, distance = best.t, fraction = float.IsInfinity(distance) ? 0f : best.t / distance };
        }

        public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, DefaultRaycastLayers);
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) => Top(Colliders(layerMask).Where(x => x.Contains(point)));
        public static Collider2D[] OverlapPointAll(Vector2 point) => Colliders(DefaultRaycastLayers).Where(x => x.Contains(point)).ToArray();

        // The collider under a screen point: through Camera.main, or screen == world without a camera.
        internal static Collider2D PickScreen(Vector3 screenPoint)
        {
            var cam = Camera.main;
            Vector2 world = cam != null ? (Vector2)cam.ScreenToWorldPoint(screenPoint) : (Vector2)screenPoint;
            return OverlapPoint(world, DefaultRaycastLayers);
        }
    }
}
