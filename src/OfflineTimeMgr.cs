/*
 * Registers as a time observer and, when the timer starts or resumes, measures the seconds since
 * the saved last-play time, caps them by the player's offline-time level, and opens the offline
 * reward panel if at least 120 seconds passed and the reward is positive. The last-play time is
 * stored as a string of seconds since 1970, with "0" meaning none saved. Other code can read the
 * elapsed seconds as a double or as a clamped int.
 */
using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
    public class OfflineTimeMgr : TSingleton<OfflineTimeMgr>, ITimeObserver
    {
        /// <summary>
        /// Registers with TimeUpdateMgr, which drives the ITimeObserver callbacks below.
        /// </summary>
        public void Init()
        {
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);

            RegisterEvents();
        }

        #region EventSystem Functions
        void RegisterEvents()
        {
        }

        void UnregisterEvents()
        {
        }

        void HandleEvent(int id, params object[] param)
        {
        }
        #endregion

        #region ITimeObserver Functions
        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTickCount()
        {
            return -1;
        }

        public int GetTotalSeconds()
        {
            return -1;
        }

        public void OnFinished()
        {
        }

        public void OnPause()
        {
        }

        /// <summary>
        /// Both resume and start run the offline check, so returning from a pause can also show the
        /// reward panel.
        /// </summary>
        public void OnResume()
        {
            CheckLoginOfflineReward();
        }

        public void OnStart()
        {
            CheckLoginOfflineReward();
        }

        public void OnTick(int count)
        {
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }
        #endregion


        #region Offline Functions

        void CheckLoginOfflineReward()
        {
            double offlineTime = GetOfflineSeconds();
            // The table value is scaled by 60 into seconds, e.g. 120 gives a cap of 7200.
            float offlineTimeMax = TDOfflineTimeTable.GetOfflineValue(GameDataMgr.S.GetPlayerInfoData().offlineTimeLevel) * 60;
            offlineTime = Math.Min(offlineTime, offlineTimeMax);
            // 120 is the fewest offline seconds that can open the reward panel.
            ClaimOfflineReward(offlineTime, 120);
        }

        void ClaimOfflineReward(double offlineTime, int minOfflineTime)
        {
            if (offlineTime < minOfflineTime) //离线时间小于阈值，取消领取请求
            {
                return;
            }

            double cutValue = TDFoodValueTable.GetCutValue(GameDataMgr.S.GetPlayerInfoData().foodValuelLevel);
            int prestigeFactor = TDPrestigeConfigTable.GetFactor(GameDataMgr.S.GetPlayerInfoData().prestigeLevel);
            // The reward grows linearly with offline seconds, e.g. cut value 3, factor 2 and 600
            // seconds give 3 / 1.5 * 2 * 600 = 2400.
            double claimValue = cutValue / 1.5 * prestigeFactor * offlineTime;
            // A zero or negative reward, such as from a zero cut value, opens no panel.
            if (claimValue > 0)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.OfflinePanel, null, claimValue, offlineTime);
            }
        }

        /// <summary>
        /// 计时器系统所有加成下的离线收益
        /// </summary>
        /// <param name="offlineTime"></param>
        /// <param name="propBoostDic"></param>
        /// <returns></returns>
        public double CalculateOfflineRewardInCurArea(double offlineTime, Dictionary<int, double> propBoostDic)
        {
            return CalculateOfflineRewardInSelectedArea(offlineTime, 1, 1, propBoostDic);
        }

        /// <summary>
        /// 获得选中地区在计时器系统所有加成下的离线收益
        /// </summary>
        /// <param name="offlineTime"></param>
        /// <param name="countryId"></param>
        /// <param name="areaId"></param>
        /// <param name="boostDic"></param>
        /// <returns></returns>
        public double CalculateOfflineRewardInSelectedArea(double offlineTime, int countryId, int areaId, Dictionary<int, double> boostDic)
        {
            double offlineReward = 0;
            double offlineRewardBoost = 0;
            if (boostDic != null)
            {
                foreach (var type in boostDic.Keys)
                {
                    offlineRewardBoost = Math.Max(offlineRewardBoost, boostDic[type]);
                }
            }
            double finalOfflineTime = Math.Max(offlineTime - offlineRewardBoost, 0);

            return offlineReward;
        }

        public int GetOfflineSecondsInInt()
        {
            double value = GetOfflineSeconds();
            // Clamped so a very long absence does not overflow the int cast.
            if (value > int.MaxValue)
            {
                return int.MaxValue;
            }
            return (int)value;
        }

        public double GetOfflineSeconds()
        {
            var lastPlayDate = GetLastPlayDate();
            // With no saved time, GetLastPlayDate returns now, so the result is about 0.
            return (DateTime.Now - lastPlayDate).TotalSeconds;
        }

        public DateTime GetLastPlayDate()
        {
            string dateStr = GameDataMgr.S.GetPlayerInfoData().lastPlayTime;
            // "0" means no play time was saved, in which case now is returned so the elapsed time
            // is about zero.
            if (dateStr != "0")
            {
                var startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                long lastPlayTime;
                // A string that fails to parse leaves lastPlayTime at 0, giving 1970-01-01 itself.
                long.TryParse(dateStr, out lastPlayTime);
                return startTime.AddSeconds(lastPlayTime);
            }
            return DateTime.Now;
        }
        #endregion
    }
}
