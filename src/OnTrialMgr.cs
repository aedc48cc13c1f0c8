/*
 * Runs a timed trial of one shop item: StartOnTrial records the item, takes the trial length from
 * AbTestActor, registers with TimeUpdateMgr and announces the start. Each one-second tick and each
 * resume advance m_CurTickCount, with resume adding the whole offline time, and m_LeftTime is
 * recomputed from it. When OnFinished is called, OnTrialEnd unregisters, clears the trial state,
 * announces the end and opens one of two finish panels chosen by an A/B flag.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class OnTrialMgr : TSingleton<OnTrialMgr>, ITimeObserver
    {
        int m_CurTickCount = 0;
        /// <summary>
        /// Default of 60 seconds, replaced by the A/B value on each start.
        /// </summary>
        int m_OnTrialTime = 60;
        int m_LeftTime;

        bool m_IsOnTrialing = false; // 试用状态
        ShopItemType m_OnTrialType;
        int m_OnTrialId;

        public void Init()
        {
            m_OnTrialTime = 60;
        }

        #region 产品接口

        public void StartOnTrial(ShopItemType type, int id)
        {
            m_OnTrialType = type;
            m_OnTrialId = id;
            m_CurTickCount = 0;
            m_OnTrialTime = AbTestActor.GeTrialTestValue();
            // Starts full so GetLeftTime is right before the first tick.
            m_LeftTime = m_OnTrialTime;
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);
            m_IsOnTrialing = true;

            TSingleton<EventSystem>.S.Send(EventID.OnTrialStart, m_OnTrialType, m_OnTrialId);
        }

        /// <summary>
        /// 手动结束试用
        /// </summary>
        public void EndTrialManually()
        {
            // Only moves the count to the full length; the trial state is cleared later, in
            // OnTrialEnd via OnFinished, and m_LeftTime is not updated here.
            m_CurTickCount = m_OnTrialTime;
        }

        public ShopItemType GetOnTrialType()
        {
            return m_OnTrialType;
        }

        public bool IsFoodOnTrial() 
        {
            // Also requires m_IsOnTrialing, since m_OnTrialType keeps its value after a trial
            // ends.
            return m_IsOnTrialing && m_OnTrialType == ShopItemType.Food;
        }

        public bool IsKnifeOnTrial()
        {
            return m_IsOnTrialing && m_OnTrialType == ShopItemType.Knife;
        }

        public int GetOnTrialId()
        {
            return m_OnTrialId;
        }

        void OnTrialEnd()
        {
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(this);

            m_IsOnTrialing = false;

            m_CurTickCount = 0;

            TSingleton<EventSystem>.S.Send(EventID.OnTrialEnd, m_OnTrialType);

            if(AbTestActor.IsTrialChange())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.TryNewFinishPanelNew);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.TryNewFinishPanel);
            }
        }

        #endregion

        #region 内部接口

        /// <summary>
        /// 获取试用剩余时间
        /// </summary>
        /// <returns></returns>
        public int GetLeftTime()
        {
            return m_LeftTime;
        }

        void SetLeftTime()
        {
            // E.g. a 60-second trial after 45 ticks leaves 15; floored at 0 because offline time
            // can push the count past the total.
            m_LeftTime = m_OnTrialTime - m_CurTickCount;
            m_LeftTime = Mathf.Max(m_LeftTime, 0);
        }

        #endregion

        #region ITimeObserver Functions

        public int GetTickCount()
        {
            return m_CurTickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_OnTrialTime;
        }

        public void OnFinished()
        {
            OnTrialEnd();
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
            //trial的倒计时需要在试用状态下一直继续，并且此处不应该考虑区域加成等加成状态
            m_CurTickCount += TSingleton<OfflineTimeMgr>.S.GetOfflineSecondsInInt();
            // Recomputed at once so GetLeftTime reflects the offline jump.
            SetLeftTime();
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
            m_CurTickCount++;
            SetLeftTime();
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }
        #endregion
    }
}
