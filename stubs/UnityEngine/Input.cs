// Stand-in for UnityEngine (Unity engine): Input (keys, touches), Touch, TouchPhase and KeyCode, all fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static int s_PendingTaps;
        private static bool s_Releasing;
        private static Touch[] s_Touches = new Touch[0];

        // A pressed key is down for one frame.
        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        internal static void PressKey(KeyCode key)
        {
            s_Pending.Add(key);
        }

        internal static void Tap()
        {
            s_PendingTaps++;
        }

        // A tap is a press at the screen centre in one frame and its release in the next.
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Pending.Clear();
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            if (s_Releasing)
            {
                s_Releasing = false;
                s_Touches = new[] { new Touch { position = centre, phase = TouchPhase.Ended } };
            }
            else if (s_PendingTaps > 0)
            {
                s_PendingTaps--;
                s_Releasing = true;
                s_Touches = new[] { new Touch { position = centre, phase = TouchPhase.Began } };
            }
            else
            {
                s_Touches = new Touch[0];
            }
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Down.Clear();
            s_PendingTaps = 0;
            s_Releasing = false;
            s_Touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Only Began and Ended exist in this stub; Unity's TouchPhase also has Moved, Stationary and
    /// Canceled.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Ended
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122
    }
}
