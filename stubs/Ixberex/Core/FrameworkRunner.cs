// Stand-in for the Ixberex framework (in-house): the hidden behaviour for delayed calls, ticks, data flushes and application events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    internal sealed class FrameworkRunner : MonoBehaviour
    {
        private class DelayedCall
        {
            public MonoBehaviour host;
            public bool hasHost;
            public Action action;
            public int frame;
            public double remaining;
        }

        private static FrameworkRunner s_Runner;
        private static readonly List<DelayedCall> s_Calls = new List<DelayedCall>();
        private static readonly List<Action> s_Updates = new List<Action>();

        static FrameworkRunner()
        {
            EngineHost.ResetHooks += () =>
            {
                s_Runner = null;
                s_Calls.Clear();
                s_Updates.Clear();
            };
        }

        internal static void Ensure()
        {
            if (s_Runner == null)
            {
                s_Runner = new GameObject("[Ixberex]").AddComponent<FrameworkRunner>();
            }
        }

        // Runs every frame from the Update of the hidden behaviour.
        internal static void AddUpdate(Action update)
        {
            Ensure();
            s_Updates.Add(update);
        }

        // Calls action once, `seconds` of game time from now; a delay <= 0 means the next frame.
        // With a host, nothing happens if the host was destroyed by then.
        internal static void Delay(MonoBehaviour host, Action action, float seconds)
        {
            Ensure();
            s_Calls.Add(new DelayedCall
            {
                host = host,
                hasHost = host != null,
                action = action,
                frame = Time.frameCount,
                remaining = seconds,
            });
        }

        private void Update()
        {
            foreach (Action update in s_Updates.ToArray())
            {
                Run(update);
            }
            foreach (DelayedCall call in s_Calls.ToArray())
            {
                if (call.frame >= Time.frameCount)
                {
                    continue;
                }
                call.remaining -= Time.deltaTime;
                if (call.remaining > 1e-4)
                {
                    continue;
                }
                s_Calls.Remove(call);
                if (!call.hasHost || call.host != null)
                {
                    Run(call.action);
                }
            }
        }

        private void LateUpdate()
        {
            DataDirtyRecorder.FlushAll();
        }

        private void OnApplicationPause(bool paused)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationPauseChange, paused);
        }

        private void OnApplicationFocus(bool focused)
        {
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationFocusChange, focused);
        }

        private void OnApplicationQuit()
        {
            MonoSingleton.isApplicationQuit = true;
            TSingleton<EventSystem>.S.Send(EngineEventID.OnApplicationQuit);
            DataDirtyRecorder.FlushAll();
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log.e(e.ToString());
            }
        }
    }
}
