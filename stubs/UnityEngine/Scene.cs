// Stand-in for UnityEngine (Unity engine): the running scene: its objects, lifecycle messages, coroutines and deferred destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> PendingDestroys = new List<(Object obj, double time)>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        private static bool s_InEndOfFrame;

        internal static double Now
        {
            get { return Time.s_Time; }
        }

        internal static List<GameObject> Roots()
        {
            return Objects.FindAll(go => !go.m_Destroyed && go.transform.m_Parent == null);
        }

        internal static void Clear()
        {
            Objects.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            PendingDestroys.Clear();
        }

        // ---- lifecycle ----

        // A component added to a scene object.
        internal static void Register(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
                Activate(mb);
            }
        }

        // A tree built outside the scene (an Instantiate copy) joins it.
        internal static void Register(GameObject root)
        {
            Enter(root);
            if (root.activeInHierarchy)
            {
                ChangeActive(root, true);
            }
        }

        private static void Enter(GameObject go)
        {
            go.m_InScene = true;
            Objects.Add(go);
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour mb)
                {
                    Behaviours.Add(mb);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Enter(child.gameObject);
            }
        }

        // Called on the object whose activeInHierarchy changed; walks the children that follow it.
        internal static void ChangeActive(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    if (active)
                    {
                        Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                    }
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    ChangeActive(child.gameObject, active);
                }
            }
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        // The object left the active hierarchy: OnDisable, and its coroutines stop.
        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Call(mb, "OnDisable");
            }
            foreach (Coroutine co in Coroutines)
            {
                if (co.m_Owner == (object)mb)
                {
                    co.Stop();
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_GameObject.m_InScene || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.m_InScene && go.activeInHierarchy)
                {
                    ChangeActive(go, false);
                }
                Transform t = go.transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                }
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && c.m_GameObject.m_InScene)
                {
                    Deactivate(mb);
                    if (mb.m_Awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && go.m_InScene && !mb.m_Destroyed)
                {
                    Call(mb, "OnDestroy");
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
        }

        internal static void RunPendingDestroys()
        {
            var due = new List<Object>();
            PendingDestroys.RemoveAll(p =>
            {
                if (p.time <= Now + 1e-6)
                {
                    due.Add(p.obj);
                    return true;
                }
                return false;
            });
            foreach (Object obj in due)
            {
                if (obj)
                {
                    DestroyNow(obj);
                }
            }
            Objects.RemoveAll(go => go.m_Destroyed);
            Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        // ---- frame phases ----

        internal static void RunStarts()
        {
            bool any = true;
            for (int pass = 0; any && pass < 10; pass++)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                {
                    if (!mb.m_Destroyed && mb.m_EnableCalled && !mb.m_Started)
                    {
                        mb.m_Started = true;
                        any = true;
                        if (Call(mb, "Start") is IEnumerator routine)
                        {
                            mb.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        // Update, FixedUpdate or LateUpdate on every started, active and enabled behaviour.
        internal static void RunPhase(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_EnableCalled && !mb.m_Destroyed)
                {
                    Call(mb, message);
                }
            }
        }

        // ---- messages ----

        // A method found by name at any access level, from the behaviour's class up to MonoBehaviour.
        private static MethodInfo FindMethod(Type type, string name, bool allowArgument)
        {
            var key = (type, name, allowArgument);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters
                        && m.GetParameters().Length <= (allowArgument ? 1 : 0))
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, false);
            return method == null ? null : Invoke(mb, method, null);
        }

        internal static bool SendMessage(MonoBehaviour mb, string name, object value, bool allowArgument)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, allowArgument);
            if (method == null)
            {
                return false;
            }
            Invoke(mb, method, method.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        // An exception in a message is logged and the frame goes on, as in Unity.
        private static object Invoke(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine to its next yield and records what it waits for.
        private static void Step(Coroutine co)
        {
            co.m_WaitFor = null;
            co.m_EndOfFrame = false;
            co.m_ResumeTime = 0;
            co.m_ResumeFrame = Time.s_FrameCount + 1;
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co.m_Done)
            {
                co.m_Done = true;
                // A coroutine waiting for this one goes on at once, in the same frame.
                foreach (Coroutine waiting in Coroutines.ToArray())
                {
                    if (waiting.m_WaitFor == co && !waiting.m_Done)
                    {
                        Step(waiting);
                    }
                }
                return;
            }
            // Any other yielded value, null included, resumes after the next frame's Update pass;
            // Unity holds a WaitForFixedUpdate until after FixedUpdate instead.
            switch (co.m_Routine.Current)
            {
                case WaitForSeconds wait:
                    co.m_ResumeTime = Now + wait.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.m_EndOfFrame = true;
                    co.m_ResumeFrame = s_InEndOfFrame ? Time.s_FrameCount + 1 : Time.s_FrameCount;
                    break;
                case Coroutine other:
                    co.m_WaitFor = other;
                    break;
                case IEnumerator nested:
                    Coroutine child = StartCoroutine(co.m_Owner, nested);
                    child.m_Nested = true;
                    co.m_WaitFor = child;
                    break;
            }
        }

        // endOfFrame: the WaitForEndOfFrame pass after LateUpdate; otherwise the pass after Update.
        internal static void ResumeCoroutines(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.m_Done || co.m_EndOfFrame != endOfFrame)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.Stop();
                    continue;
                }
                if (co.m_WaitFor != null ? !co.m_WaitFor.m_Done
                    : Time.s_FrameCount < co.m_ResumeFrame || Now + 1e-6 < co.m_ResumeTime)
                {
                    continue;
                }
                Step(co);
            }
            Coroutines.RemoveAll(co => co.m_Done);
            s_InEndOfFrame = false;
        }
    }
}
