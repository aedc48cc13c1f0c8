using System;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Keeps PlayerInfoData.lastPlayTime (local-time seconds since 1970) current while the game
    /// runs. It stamps nothing on start or resume: the offline reward reads the old value then.
    /// </summary>
    public class PlayerInfoTimeObserver : ITimeObserver
    {
        private int m_TickCount;

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTotalSeconds()
        {
            return -1;
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
            m_TickCount++;
            SetLastPlayTime();
        }

        public void OnPause()
        {
            SetLastPlayTime();
        }

        public void OnResume()
        {
        }

        public void OnFinished()
        {
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }

        private void SetLastPlayTime()
        {
            long seconds = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
            TSingleton<GameDataMgr>.S.GetPlayerInfoData().SetLastPlayTime(seconds.ToString());
        }
    }
}
