// Plain stand-in for Unity (the engine): colliders, raycasts and overlap queries, used so the game scripts run without Unity.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Each collider turns its transform into a world-space Shape, either a sphere or an oriented
    /// box, whenever a query runs. The Raycast overloads all pass into Cast, which tests every live
    /// collider whose layer is in the mask and keeps the nearest hit within maxDistance.
    /// CheckSphere and OverlapSphere test a query sphere against each collider's shape. Sphere–box
    /// pairs use the box point closest to the sphere's center, box pairs use a separating-axis test
    /// over up to fifteen axes, and Eps makes surfaces that only touch count as a miss.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        internal abstract Shape GetShape();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override Shape GetShape()
        {
            Transform t = transform;
            Vector3 s = Vector3.Scale(size, t.lossyScale);
            Quaternion r = t.rotation;
            return new Shape
            {
                sphere = false,
                c = t.TransformPoint(center),
                half = new Vector3(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2),
                ax0 = r * Vector3.right, ax1 = r * Vector3.up, ax2 = r * Vector3.forward,
            };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        internal override Shape GetShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Shape { sphere = true, c = t.TransformPoint(center), r = Math.Abs(radius) * k };
        }
    }

    public struct RaycastHit
    {
        internal Collider _collider;
        internal Vector3 _point;
        internal float _distance;
        public Collider collider => _collider;
        /// <summary>
        /// In Unity this returns the transform of the attached Rigidbody when there is one, but
        /// this stub always returns the collider's own transform.
        /// </summary>
        public Transform transform => _collider?.transform;
        public Vector3 point => _point;
        public float distance => _distance;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);   // everything but "Ignore Raycast"

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
            => Cast(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
            => Cast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            => Cast(origin, direction, maxDistance, DefaultRaycastLayers, out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(origin, direction, maxDistance, layerMask, out hitInfo);

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            var s = new Shape { sphere = true, c = position, r = radius };
            foreach (Collider c in Host.LiveColliders())
                if (InMask(c, layerMask) && Shape.Overlap(s, c.GetShape())) return true;
            return false;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var s = new Shape { sphere = true, c = position, r = radius };
            var list = new List<Collider>();
            foreach (Collider c in Host.LiveColliders())
                if (InMask(c, layerMask) && Shape.Overlap(s, c.GetShape())) list.Add(c);
            return list.ToArray();
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int mask, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d.magnitude < 0.5f) return false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Host.LiveColliders())
            {
                if (!InMask(c, mask)) continue;
                float t = c.GetShape().RayDistance(origin, d);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hit._collider = c; hit._distance = t; hit._point = origin + d * t;
                }
            }
            return !float.IsPositiveInfinity(best);
        }
    }

    /// <summary>World-space shape of a collider: a sphere, or an oriented box (center, half extents, axes).</summary>
    internal struct Shape
    {
        const float Eps = 1e-4f;   // surfaces that only touch do not count as overlapping
        public bool sphere;
        public Vector3 c, half, ax0, ax1, ax2;
        public float r;

        Vector3 Axis(int i) => i == 0 ? ax0 : i == 1 ? ax1 : ax2;
        float Half(int i) => i == 0 ? half.x : i == 1 ? half.y : half.z;

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.sphere && b.sphere) return (a.c - b.c).magnitude < a.r + b.r - Eps;
            if (a.sphere) return SphereBox(a, b);
            if (b.sphere) return SphereBox(b, a);
            return BoxBox(a, b);
        }

        static bool SphereBox(Shape s, Shape b)
        {
            Vector3 d = s.c - b.c, closest = b.c;
            for (int i = 0; i < 3; i++)
            {
                Vector3 ax = b.Axis(i);
                closest = closest + ax * Mathf.Clamp(Vector3.Dot(d, ax), -b.Half(i), b.Half(i));
            }
            return (s.c - closest).magnitude < s.r - Eps;
        }

        static bool BoxBox(Shape a, Shape b)
        {
            Vector3 t = b.c - a.c;
            var axes = new List<Vector3>(15);
            for (int i = 0; i < 3; i++) { axes.Add(a.Axis(i)); axes.Add(b.Axis(i)); }
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    Vector3 x = Vector3.Cross(a.Axis(i), b.Axis(j));
                    if (x.magnitude > 1e-5f) axes.Add(x.normalized);
                }
            foreach (Vector3 l in axes)
            {
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += a.Half(i) * Math.Abs(Vector3.Dot(a.Axis(i), l));
                    rb += b.Half(i) * Math.Abs(Vector3.Dot(b.Axis(i), l));
                }
                if (Math.Abs(Vector3.Dot(t, l)) >= ra + rb - Eps) return false;
            }
            return true;
        }

        /// <summary>Distance along the (unit) ray to the surface, or -1. A ray starting inside the shape misses it, as in Unity.</summary>
        public float RayDistance(Vector3 o, Vector3 d)
        {
            if (sphere)
            {
                Vector3 m = o - c;
                float bq = Vector3.Dot(m, d), cq = Vector3.Dot(m, m) - r * r;
                if (cq <= 0) return -1;               // inside
                float disc = bq * bq - cq;
                if (disc < 0) return -1;
                float t = -bq - (float)Math.Sqrt(disc);
                return t >= 0 ? t : -1;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 p = o - c;
            for (int i = 0; i < 3; i++)
            {
                Vector3 ax = Axis(i);
                float e = Vector3.Dot(p, ax), f = Vector3.Dot(d, ax), h = Half(i);
                if (Math.Abs(f) < 1e-9f)
                {
                    if (e < -h || e > h) return -1;
                    continue;
                }
                float t1 = (-h - e) / f, t2 = (h - e) / f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return -1;
            }
            if (tmax < 0 || tmin < 0) return -1;      // behind, or starting inside
            return tmin;
        }
    }
}
