/*
 * Keeps one daily buff chosen from a config table and tracks how many ads the player has watched
 * toward unlocking it, saving both the ad count and the buff id in PlayerPrefs. Init must run
 * first: it loads the saved values, and on a new day it resets the count, rolls a new random buff
 * id and opens the buff panel; otherwise it reloads the saved buff's config. AddAdCount raises the
 * count, saves it and re-evaluates activation through CheckBuffActive, which sends OnBuffActive
 * whenever the count meets the unlock count. The guarded getters and the per-type checks return
 * zero, empty or false until Init has run.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Ixberex;
using Random = UnityEngine.Random;

namespace SydaTia.Game
{
    public class DailyBuffMgr : TSingleton<DailyBuffMgr>
    {
        /// <summary>
        /// 广告次数
        /// </summary>
        int m_AdCount;
        /// <summary>
        /// 日期
        /// </summary>
        DayCheckHelper m_DayChecker;
        /// <summary>
        /// 增益是否生效
        /// </summary>
        bool m_BuffActive = false;
        /// <summary>
        /// Config row for the current buff id; it is set only in Init.
        /// </summary>
        TDDailyBuffConfig m_Config;
        /// <summary>
        /// -1 stands for no buff id and is also the PlayerPrefs default.
        /// </summary>
        int m_BuffId = -1;
        /// <summary>
        /// PlayerPrefs keys for the ad count and buff id, so progress on the same day survives a
        /// restart.
        /// </summary>
        string m_AdCountKey = "adcount";
        string m_BuffIdKey = "buffid";

        /// <summary>
        /// Set by Init; the getters and checks below test it before touching m_Config.
        /// </summary>
        bool m_IsInited = false;

        /// <summary>
        /// Unguarded, so it needs Init to have loaded m_Config.
        /// </summary>
        public BuffEnum GetBuffEnum { get { return m_Config.buffEnum; } }

        /// <summary>
        /// 当前广告观看进度
        /// </summary>
        public float GetBuffProgress
        {
            get
            {
                if (!m_IsInited)
                    return 0;

                // Cast to float first so 2 of 4 ads gives 0.5 rather than 0; it is not capped, so
                // 5 of 4 gives 1.25.
                return (float)m_AdCount / m_Config.aDUnlockCount;
            }
        }
        public float GetBuffValue
        {
            get
            {
                if (!m_IsInited)
                    return 0;

                // The critical-hit buff uses the configured value as is; other types treat it as a
                // percent, e.g. 20 becomes 0.2.
                if (m_Config.buffEnum == BuffEnum.KnifeCriticBuff)
                    return m_Config.buffVale;
                else
                    return m_Config.buffVale / 100.0f;
            }
        }
        public string GetBuffValueStr
        {
            get
            {
                if (!m_IsInited)
                    return "";

                // Raw configured number, without the percent scaling of GetBuffValue, for
                // insertion into localized text.
                return m_Config.buffVale.ToString();
            }
        }
        public int GetLeftAdCount
        {
            get
            {
                if (!m_IsInited)
                    return 0;

                // Goes negative once more ads than needed are counted, e.g. unlock count 3 with 5
                // watched gives -2.
                return m_Config.aDUnlockCount - m_AdCount;
            }
        }
        public string GetBuffContent
        {
            get
            {
                // Picks the localized template for the buff type and fills its placeholder with
                // the raw value; any other type gives an empty string.
                switch (m_Config.buffEnum)
                {
                    case BuffEnum.CostDiscountBuff:
                        return string.Format(TDLanguageTable.Get("dailybuff_costdiscount"), GetBuffValueStr);
                    case BuffEnum.FoodValueBuff:
                        return string.Format(TDLanguageTable.Get("dailybuff_foodvalue"), GetBuffValueStr);
                    case BuffEnum.KnifeCriticBuff:
                        return string.Format(TDLanguageTable.Get("dailybuff_knifecritic"), GetBuffValueStr);
                    case BuffEnum.KnifeSpeedBuff:
                        return string.Format(TDLanguageTable.Get("dailybuff_knifespeed"), GetBuffValueStr);
                    default:
                        return "";
                }
            }
        }

        public int GetUnlcokAdCount { get { return m_Config.aDUnlockCount; } }

        public void Init()
        {
            // Saved progress is loaded before the day check so an unchanged day keeps the earlier
            // count and buff.
            m_AdCount = PlayerPrefs.GetInt(m_AdCountKey, 0);
            m_BuffId = PlayerPrefs.GetInt(m_BuffIdKey, -1);
            m_IsInited = true;

            //算出当前实际日期
            m_DayChecker = new DayCheckHelper();
            // Check must run before newDay is read.
            m_DayChecker.Check();

            if (m_DayChecker.newDay)
            {
                Debug.Log("log : buff_inactive");
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("buff_inactive", null);
                //重置广告次数
                m_AdCount = 0;
                PlayerPrefs.SetInt(m_AdCountKey, m_AdCount);
                //计算当然增益
                m_BuffId = Random.Range(1, TDDailyBuffConfigTable.count + 1);
                PlayerPrefs.SetInt(m_BuffIdKey, m_BuffId);

                // Loaded before CheckBuffActive, which reads m_Config.
                m_Config = TDDailyBuffConfigTable.GetData(m_BuffId);

                // With the count just reset to 0, the buff is active only if its unlock count is 0
                // or less.
                CheckBuffActive();

                //显示增益界面
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.DailyBuffPanel);
            }
            else//不是新的一天
            {
                // Reuses the buff id saved on an earlier launch of the same day.
                m_Config = TDDailyBuffConfigTable.GetData(m_BuffId);

                CheckBuffActive();
            }
            Debug.Log("buff :" + m_Config.buffEnum);

            //初始化完成
            TSingleton<EventSystem>.S.Send(EventID.OnDailyBuffMgrInited);
        }

        public bool IsInited()
        {
            return m_IsInited;
        }

        /// <summary>
        /// A negative count lowers the total, which is then floored at 0.
        /// </summary>
        public void AddAdCount(int count = 1)
        {
            if (!m_IsInited)
                return;

            m_AdCount += count;

            m_AdCount = Mathf.Max(0, m_AdCount);

            PlayerPrefs.SetInt(m_AdCountKey, m_AdCount);

            // Sent on every call, even when the buff is already active.
            TSingleton<EventSystem>.S.Send(EventID.OnWatchedAd);

            // m_BuffActive still holds the value from before this call, so the analytics event
            // fires only on the call that first reaches the threshold.
            if (!m_BuffActive && m_AdCount >= GetUnlcokAdCount)
            {
                Debug.Log("log : buff_active");
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("buff_active", null);
            }

            // Must come after the analytics check above, since it overwrites m_BuffActive.
            CheckBuffActive();
        }
        
        /// <summary>
        /// 判断增益是否生效
        /// </summary>
        void CheckBuffActive()
        {
            // Active once the count reaches the unlock count, e.g. 3 of 3; OnBuffActive is sent on
            // every call while active, not only on the change.
            m_BuffActive = m_Config.aDUnlockCount <= m_AdCount;

            if(m_BuffActive)
                TSingleton<EventSystem>.S.Send(EventID.OnBuffActive);

            Debug.Log("buff active :" + m_BuffActive);
        }

        //判断是否生产增益
        public bool IsBuffActive()
        {
            if (!m_IsInited)
                return false;

            return m_BuffActive;
        }

        /// <summary>
        /// 判断食物价值增益是否生效
        /// </summary>
        /// <returns></returns>
        public bool FoodValueBuffActive()
        {
            if (!m_IsInited)
                return false;

            // True only when the buff is active and its type is the food-value buff; the three
            // checks below follow the same rule for their own types.
            bool buffActive = m_BuffActive && m_Config.buffEnum == BuffEnum.FoodValueBuff;
            return buffActive;
        }

        /// <summary>
        /// 判断刀速度增益是否生效
        /// </summary>
        /// <returns></returns>
        public bool KnifeSpeedBuffActive()
        {
            if (!m_IsInited)
                return false;

            bool buffActive = m_BuffActive && m_Config.buffEnum == BuffEnum.KnifeSpeedBuff;
            return buffActive;
        }

        /// <summary>
        /// 判断刀暴击增益是否生效
        /// </summary>
        /// <returns></returns>
        public bool KnifeCriticBuffActive()
        {
            if (!m_IsInited)
                return false;

            bool buffActive = m_BuffActive && m_Config.buffEnum == BuffEnum.KnifeCriticBuff;

            return buffActive;
        }

        /// <summary>
        /// 判断花费折扣增益是否生效
        /// </summary>
        /// <returns></returns>
        public bool CostDiscountBuffActive()
        {
            if (!m_IsInited)
                return false;

            bool buffActive = m_BuffActive && m_Config.buffEnum == BuffEnum.CostDiscountBuff;

            return buffActive;
        }
    }
}
