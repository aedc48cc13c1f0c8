// Stand-in for UnityEngine (Unity engine): Component, Behaviour and MonoBehaviour with coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        /// <summary>
        /// Read-only here; Unity's Component.tag can also be set.
        /// </summary>
        public string tag
        {
            get { return m_GameObject.tag; }
        }

        /// <summary>
        /// An undefined tag just compares unequal here, where Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return m_GameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    if (this is MonoBehaviour mb)
                    {
                        Scene.EnabledChanged(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableCalled;

        // Runs the routine up to its first yield now; null (with an error) on an inactive object, as in Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.m_InScene || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scene.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running routine. It waits for a frame, a game time, the end of the frame or another coroutine.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal bool m_EndOfFrame;
        internal Coroutine m_WaitFor;
        internal bool m_Nested;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Stop()
        {
            m_Done = true;
            if (m_WaitFor != null && m_WaitFor.m_Nested)
            {
                m_WaitFor.Stop();
            }
        }
    }
}
