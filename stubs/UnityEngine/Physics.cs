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
        public float distance { get; set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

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
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0f || enter > maxDistance)
            {
                return false;
            }
            hit = new RaycastHit { point = ray.origin + ray.direction * enter, distance = enter, collider = this };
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

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity = Vector3.zero;

        // State only: the force changes the velocity as one physics step would; nothing moves.
        public void AddForce(Vector3 force)
        {
            // isKinematic is not checked, so a kinematic body's velocity changes here too, while
            // Unity's AddForce has no effect on a kinematic Rigidbody.
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    // Layers: Unity's built-in ones plus "<dataPath>/ProjectSettings/Layers.txt" (one "number name" pair a line).
    public struct LayerMask
    {
        private static Dictionary<int, string> s_Names;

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
