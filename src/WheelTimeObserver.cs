/*
 * Acts as a timer observer that reports a one-second tick interval and returns its private tick
 * and total counts. Its start, tick, pause, resume and finish callbacks do nothing. Returning
 * false from ShouldRemoveWhenAreaChanged asks the timer to keep it across area changes.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class WheelTimeObserver : ITimeObserver
    {
        private int m_TickCount;
        private int m_TotalCount;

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
            return m_TotalCount;
        }

        public void OnFinished()
        {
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
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }
    }
}
