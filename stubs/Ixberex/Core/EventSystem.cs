// Stand-in for the Ixberex framework (in-house): the global EventSystem, its OnEvent handler type and EngineEventID.
using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    // Sent by the framework when Unity delivers the application messages (payload: bool for pause and focus).
    public enum EngineEventID
    {
        OnApplicationQuit = 10000,
        OnApplicationPauseChange,
        OnApplicationFocusChange,
    }

    // Keys are enums or ints, taken as ints. Delivery is synchronous, in registration order, over a
    // snapshot of the handlers; a handler that throws is logged and the others still run.
    public class EventSystem : TSingleton<EventSystem>
    {
        private readonly Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public EventSystem()
        {
            // The hidden behaviour that receives the application messages.
            FrameworkRunner.Ensure();
        }

        public void Register<T>(T key, OnEvent fun)
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                list = new List<OnEvent>();
                m_Handlers.Add(id, list);
            }
            if (!list.Contains(fun))
            {
                list.Add(fun);
            }
        }

        public void UnRegister<T>(T key, OnEvent fun)
        {
            List<OnEvent> list;
            if (m_Handlers.TryGetValue(Convert.ToInt32(key), out list))
            {
                list.Remove(fun);
            }
        }

        public void Send<T>(T key, params object[] args)
        {
            int id = Convert.ToInt32(key);
            List<OnEvent> list;
            if (!m_Handlers.TryGetValue(id, out list))
            {
                return;
            }
            foreach (OnEvent fun in list.ToArray())
            {
                try
                {
                    fun(id, args);
                }
                catch (Exception e)
                {
                    Log.e("Event " + key + " handler failed: " + e);
                }
            }
        }
    }
}
