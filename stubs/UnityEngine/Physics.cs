// Stand-in for UnityEngine.Physics, RaycastHit, LayerMask, Collider, BoxCollider and MeshCollider (Unity engine,
// not available here). Boxes are axis-aligned in world space: no rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The world-space box around the collider.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        // center and size are in the object's local space, scaled by its lossy scale.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 s = Transform.Mul(scale, size);
                return new Bounds(transform.position + Transform.Mul(scale, center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "GUI", 8 }, { "Actors", 9 }, { "Rooms", 10 }, { "Buildings", 11 }, { "MissingItems", 12 }, { "Slots", 13 }
        };

        // -1 for a name not in the table.
        public static int NameToLayer(string layerName)
        {
            int layer;
            return Layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        // The nearest enabled BoxCollider of an active object in the masked layers that the ray enters within distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Engine.objects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    BoxCollider box = c as BoxCollider;
                    float t;
                    if (box != null && box.enabled && Enter(ray, box.bounds, out t) && t <= distance && (!found || t < hitInfo.distance))
                    {
                        found = true;
                        hitInfo.collider = box;
                        hitInfo.distance = t;
                        hitInfo.point = ray.GetPoint(t);
                    }
                }
            }
            return found;
        }

        // Slab test: where the ray enters the box (a ray starting inside hits nothing, as in Unity).
        static bool Enter(Ray ray, Bounds b, out float t)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z };
            float[] hi = { b.max.x, b.max.y, b.max.z };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        t = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            t = enter;
            return enter <= exit && enter >= 0f;
        }
    }
}
