// Stand-in for UnityEngine (Unity engine): Physics.Raycast against the scene's colliders, LayerMask, Collider family, Rigidbody.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        // Every active, enabled collider on the masked layers is tested; the nearest hit wins.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            foreach (GameObject go in Scene.Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
                {
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is Collider collider && collider.enabled && collider.Raycast(ray, maxDistance, out RaycastHit hit)
                        && (!found || hit.distance < hitInfo.distance))
                    {
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return collider == null ? null : collider.GetComponentInParent<Rigidbody>(); }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The world-space box around the collider's local box.
        public Bounds bounds
        {
            get
            {
                LocalBox(out Vector3 center, out Vector3 size);
                var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3(center.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f),
                        center.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f), center.z + size.z * ((i & 4) == 0 ? -0.5f : 0.5f));
                    Vector3 p = transform.TransformPoint(corner);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // Colliders without a shape of their own count as a unit box.
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.one;
        }

        // The ray goes into the collider's local space and meets its box there (a slab test).
        internal virtual bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            LocalBox(out Vector3 center, out Vector3 size);
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] min = { center.x - size.x / 2f, center.y - size.y / 2f, center.z - size.z / 2f };
            float[] max = { center.x + size.x / 2f, center.y + size.y / 2f, center.z + size.z / 2f };
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    axis = i;
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0f || enter > maxDistance)
            {
                return false;
            }
            float[] n = new float[3];
            n[axis] = d[axis] > 0f ? -1f : 1f;
            Vector3 normal = transform.TransformDirection(new Vector3(n[0], n[1], n[2]));
            hit = new RaycastHit { point = ray.origin + ray.direction * enter, normal = normal, distance = enter, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
        }

        internal override bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Vector3 scale = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            Vector3 c = transform.TransformPoint(center);
            Vector3 m = ray.origin - c;
            Vector3 d = ray.direction;
            float b = m.x * d.x + m.y * d.y + m.z * d.z;
            float cc = m.x * m.x + m.y * m.y + m.z * m.z - r * r;
            float discriminant = b * b - cc;
            if (cc <= 0f || b > 0f || discriminant < 0f)
            {
                return false;
            }
            float t = -b - (float)Math.Sqrt(discriminant);
            if (t > maxDistance)
            {
                return false;
            }
            Vector3 point = ray.origin + d * t;
            hit = new RaycastHit { point = point, normal = (point - c) * (1f / r), distance = t, collider = this };
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity = Vector3.zero;

        // State only: the force changes the velocity as one physics step would; nothing moves.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    // Layers: Unity's built-in ones plus "<dataPath>/ProjectSettings/Layers.txt" (one "number name" pair a line).
    public struct LayerMask
    {
        private static Dictionary<int, string> s_Names;

        public int value { get; set; }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { value = mask };
        }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in Names())
            {
                if (pair.Value == layerName)
                {
                    return pair.Key;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return Names().TryGetValue(layer, out string name) ? name : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static Dictionary<int, string> Names()
        {
            if (s_Names == null)
            {
                s_Names = new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };
                string file = Path.Combine(Application.dataPath, "ProjectSettings", "Layers.txt");
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2);
                        if (parts.Length == 2 && int.TryParse(parts[0], out int number))
                        {
                            s_Names[number] = parts[1].Trim();
                        }
                    }
                }
            }
            return s_Names;
        }

        internal static void Reset()
        {
            s_Names = null;
        }
    }
}
