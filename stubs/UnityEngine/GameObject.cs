// Stand-in for UnityEngine (Unity engine): GameObject with activation, tags, layers and component lookup.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, where setting a tag that is
        /// not defined in the tag manager throws.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        // Objects built for prefabs stay out of the scene: no lifecycle until Instantiate copies them.
        internal GameObject(string name, bool inScene, bool rect)
        {
            this.name = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            if (inScene)
            {
                m_InScene = true;
                Scene.Objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.m_Parent;
                return m_ActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (m_InScene && wasActive != activeInHierarchy)
            {
                Scene.ChangeActive(this, !wasActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            if (componentType == typeof(RectTransform))
            {
                return ReplaceTransform();
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            if (m_InScene)
            {
                Scene.Register(component);
            }
            return component;
        }

        // A plain Transform becomes a RectTransform, keeping its place, values and children.
        private RectTransform ReplaceTransform()
        {
            if (transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = transform;
            var rect = new RectTransform();
            rect.m_GameObject = this;
            rect.m_LocalPosition = old.m_LocalPosition;
            rect.m_LocalRotation = old.m_LocalRotation;
            rect.m_LocalScale = old.m_LocalScale;
            rect.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rect;
                rect.m_Children.Add(child);
            }
            m_Components[0] = rect;
            old.m_Destroyed = true;
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            Collect(this, type, result, true, includeInactive);
            return result.Count > 0 ? result[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(this, typeof(T), result, true, includeInactive);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Component c = t.gameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        private static void Collect<T>(GameObject go, Type type, List<T> result, bool children, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    result.Add((T)(object)c);
                }
            }
            if (children)
            {
                foreach (Transform child in go.transform.m_Children)
                {
                    Collect(child.gameObject, type, result, true, includeInactive);
                }
            }
        }

        // Calls the method on every MonoBehaviour of this object, enabled or not.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // No activeInHierarchy check is made here, so an inactive object still gets the call;
            // Unity sends no messages to inactive objects.
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    received |= Scene.SendMessage(mb, methodName, value, true);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Scene.Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[0])
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform found = go.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }
}
