// Stand-in for UnityEngine (Unity engine): Object with Unity's "fake null", Instantiate, Destroy and the Find helpers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        private int m_InstanceId = ++s_NextId;
        private string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.m_Destroyed;
            bool bNull = (object)b == null || b.m_Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.m_Destroyed;
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceId = ++s_NextId;
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, false, null, null);
        }

        // The object goes at the end of the frame (or after t seconds of game time).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Scene.PendingDestroys.Add((obj, Scene.Now + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                Scene.DestroyNow(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // Active objects of the scene only; prefabs are not part of it.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (GameObject go in Scene.Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T self)
                {
                    result.Add(self);
                }
                foreach (Component c in go.m_Components)
                {
                    if (c is T t)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }
    }
}
