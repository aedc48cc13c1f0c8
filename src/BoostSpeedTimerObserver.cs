/*
 * Tracks a speed boost's duration in one-second ticks and calls the finish action when the timer
 * completes. The duration comes from the constructor and can be replaced through SetTotalSec. The
 * observer is dropped on an area change.
 */
using System;
using UnityEngine;

namespace SydaTia.Game
{
    public class BoostSpeedTimerObserver : ITimeObserver
    {
        private int m_TickCount;

        private int m_TotalSecs;

        private Action m_OnTimeReach;

        public BoostSpeedTimerObserver(int total)
        {
            m_TotalSecs = total;
        }

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_TotalSecs;
        }

        public void OnFinished()
        {
            // Clears the count before invoking the action, so a rerun starts from zero.
            m_TickCount = 0;
            if (m_OnTimeReach != null)
                m_OnTimeReach();
        }

        public void OnPause()
        {

        }

        public void OnResume()
        {
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
            // Ignores the count argument and adds one per call.
            m_TickCount++;
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return true;
        }

        public void SetOnFinishAction(Action ac)
        {
            m_OnTimeReach = ac;
        }

        public void SetTotalSec(int total)
        {
            m_TotalSecs = total;
        }
    }
}
