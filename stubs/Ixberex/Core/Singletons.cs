// Stand-in for the Ixberex framework (in-house): TSingleton, TMonoSingleton, TMonoSingletonAttribute and MonoSingleton.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ixberex
{
    // One lazily created instance per type, dropped when the engine host resets.
    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        static TSingleton()
        {
            EngineHost.ResetHooks += () => s_Instance = null;
        }

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }

    // The object path ("[Game]/EffectMgr") a mono singleton is created at.
    [AttributeUsage(AttributeTargets.Class)]
    public class TMonoSingletonAttribute : Attribute
    {
        public TMonoSingletonAttribute(string path)
        {
            this.path = path;
        }

        public string path { get; private set; }
    }

    public static class MonoSingleton
    {
        // Set when the application quits; cleared when the engine host resets.
        public static bool isApplicationQuit;

        static MonoSingleton()
        {
            EngineHost.ResetHooks += () => isApplicationQuit = false;
        }
    }

    // The instance already in the scene if there is one; else a new GameObject (at the attribute's
    // path, or named after the type) carrying the component, followed by OnSingletonInit().
    public class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T s_Instance;

        static TMonoSingleton()
        {
            EngineHost.ResetHooks += () => s_Instance = null;
        }

        public static T S
        {
            get
            {
                Object current = s_Instance;
                if (current != null)
                {
                    return s_Instance;
                }
                s_Instance = FindObjectOfType<T>();
                current = s_Instance;
                if (current == null)
                {
                    GameObject go = CreateObject();
                    T created = go.AddComponent<T>();
                    s_Instance = created;
                    created.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }

        private static GameObject CreateObject()
        {
            var attribute = (TMonoSingletonAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TMonoSingletonAttribute));
            string path = attribute != null ? attribute.path : typeof(T).Name;
            GameObject go = null;
            foreach (string part in path.Split('/'))
            {
                Transform found = go == null ? FindRoot(part) : go.transform.Find(part);
                if (found != null)
                {
                    go = found.gameObject;
                }
                else
                {
                    var child = new GameObject(part);
                    if (go != null)
                    {
                        child.transform.SetParent(go.transform);
                    }
                    go = child;
                }
            }
            return go;
        }

        private static Transform FindRoot(string name)
        {
            foreach (Transform t in FindObjectsOfType<Transform>())
            {
                if (t.parent == null && t.name == name)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
