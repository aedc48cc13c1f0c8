// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): Gesture and the EasyTouch component that turns Input touches into touch events.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 startPosition;

        // The host's taps land on the game view, never on a UI object.
        public bool IsOverUIElement()
        {
            return false;
        }
    }

    public class EasyTouch : MonoBehaviour
    {
        public static event Action<Gesture> On_TouchStart;
        public static event Action<Gesture> On_TouchUp;

        private Gesture m_Current;

        static EasyTouch()
        {
            EngineHost.ResetHooks += () =>
            {
                On_TouchStart = null;
                On_TouchUp = null;
            };
        }

        // One finger: the first touch.
        private void Update()
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    Begin(touch.position);
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    End();
                }
            }
        }

        private void Begin(Vector2 position)
        {
            m_Current = new Gesture();
            m_Current.startPosition = position;
            if (On_TouchStart != null)
            {
                On_TouchStart(m_Current);
            }
        }

        private void End()
        {
            if (m_Current == null)
            {
                return;
            }
            Gesture gesture = m_Current;
            m_Current = null;
            if (On_TouchUp != null)
            {
                On_TouchUp(gesture);
            }
        }
    }
}
