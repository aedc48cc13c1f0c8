// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): Gesture and the EasyTouch component that turns Input presses into touch events.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public int touchCount;
        public Vector2 startPosition;
        public Vector2 position;

        // The host's taps land on the game view, never on a UI object.
        public bool IsOverUIElement()
        {
            return UnityEngine.EventSystems.EventSystem.current != null
                && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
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

        // One finger: a touch if there is one, else the left mouse button.
        private void Update()
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    Begin(touch.fingerId, Input.touchCount, touch.position);
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    End(touch.position);
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                Begin(0, 1, Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                End(Input.mousePosition);
            }
        }

        private void Begin(int fingerIndex, int touchCount, Vector2 position)
        {
            m_Current = new Gesture();
            m_Current.fingerIndex = fingerIndex;
            m_Current.touchCount = touchCount;
            m_Current.startPosition = position;
            m_Current.position = position;
            if (On_TouchStart != null)
            {
                On_TouchStart(m_Current);
            }
        }

        private void End(Vector2 position)
        {
            if (m_Current == null)
            {
                return;
            }
            m_Current.position = position;
            Gesture gesture = m_Current;
            m_Current = null;
            if (On_TouchUp != null)
            {
                On_TouchUp(gesture);
            }
        }
    }
}
