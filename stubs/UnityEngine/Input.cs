// Stand-in for UnityEngine (Unity engine): Input (keys, touches, mouse), Touch, TouchPhase and KeyCode, all fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static int s_PendingTaps;
        private static bool s_Releasing;
        private static bool s_MouseDown;
        private static bool s_MouseHeld;
        private static bool s_MouseUp;
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        // A pressed key is down and held for one frame and released in the next.
        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_MouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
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
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pending);
            s_Pending.Clear();
            s_MouseDown = false;
            s_MouseUp = false;
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            if (s_Releasing)
            {
                s_Releasing = false;
                s_MouseHeld = false;
                s_MouseUp = true;
                s_Touches = new[] { new Touch { fingerId = 0, position = centre, phase = TouchPhase.Ended, tapCount = 1 } };
            }
            else if (s_PendingTaps > 0)
            {
                s_PendingTaps--;
                s_Releasing = true;
                s_MouseDown = true;
                s_MouseHeld = true;
                mousePosition = new Vector3(centre.x, centre.y, 0f);
                s_Touches = new[] { new Touch { fingerId = 0, position = centre, phase = TouchPhase.Began, tapCount = 1 } };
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
            s_Up.Clear();
            s_PendingTaps = 0;
            s_Releasing = false;
            s_MouseDown = false;
            s_MouseHeld = false;
            s_MouseUp = false;
            s_Touches = new Touch[0];
            mousePosition = new Vector3(0f, 0f, 0f);
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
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
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
