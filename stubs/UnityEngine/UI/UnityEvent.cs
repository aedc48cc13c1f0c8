// Stand-in for UnityEngine.UI (Unity UI): UnityEngine.Events (UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in the Inspector (a view): the method is sent to the target's components.
    [Serializable]
    public class PersistentCall
    {
        public GameObject m_Target;
        public string m_MethodName;
    }

    // Listeners run in the order they were added, over a snapshot taken when Invoke starts, after the
    // persistent calls. Runtime listeners are not serialized, so a copy of the object starts without them.
    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        [NonSerialized]
        private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls)
            {
                call.m_Target.SendMessage(call.m_MethodName);
            }
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [NonSerialized]
        private List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
