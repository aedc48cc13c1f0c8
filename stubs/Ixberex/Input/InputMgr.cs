// Stand-in for the Ixberex framework (in-house): InputMgr and IInputObserver (touches from EasyTouch), and IEntityController.
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Ixberex
{
    public interface IInputObserver
    {
        void On_TouchStart(Gesture gesture);
        void On_TouchDown(Gesture gesture);
        void On_TouchUp(Gesture gesture);
        void On_Swipe(Gesture gesture);
        void On_Drag(Gesture gesture, bool isTouchStartFromUI);
        void On_LongTap(Gesture gesture);
    }

    public interface IEntityController
    {
        void Init();
        void Update();
        void Reset();
        void Release();
    }

    // Passes EasyTouch's touches on to the registered observers, in the order they were added.
    public class InputMgr : TSingleton<InputMgr>
    {
        private readonly List<IInputObserver> m_Observers = new List<IInputObserver>();
        private bool m_Inited;

        public void Init()
        {
            if (m_Inited)
            {
                return;
            }
            m_Inited = true;
            new GameObject("EasyTouch").AddComponent<EasyTouch>();
            EasyTouch.On_TouchStart += OnTouchStart;
            EasyTouch.On_TouchUp += OnTouchUp;
        }

        public void AddTouchObserver(IInputObserver observer)
        {
            if (!m_Observers.Contains(observer))
            {
                m_Observers.Add(observer);
            }
        }

        public void RemoveTouchObserver(IInputObserver observer)
        {
            m_Observers.Remove(observer);
        }

        private void OnTouchStart(Gesture gesture)
        {
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchStart(gesture);
            }
        }

        private void OnTouchUp(Gesture gesture)
        {
            foreach (IInputObserver observer in m_Observers.ToArray())
            {
                observer.On_TouchUp(gesture);
            }
        }
    }
}
