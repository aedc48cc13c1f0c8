/*
 * Holds the gold and box cutting state as flags that only take new values once Enable is set,
 * directly or through Init. OnGoldCutFinish ends a cut, resets the flags and opens the random
 * reward panel for gold or the nine-box panel for a box.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class GoldBoxMgr : Ixberex.TSingleton<GoldBoxMgr>
    {
        #region external fields
        public bool OnGold
        {
            get
            {
                return m_OnGold;
            }
            set
            {
                if(m_Enable)
                    m_OnGold = value;
                // The event is sent whenever the flag ends up true, also when the write was
                // ignored or the value did not change.
                if (m_OnGold)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGoldStateIn);
                }
            }
        }
        public bool OnBox
        {
            get
            {
                return m_OnBox;
            }
            set
            {
                if (m_Enable)
                    m_OnBox = value;
                // As with OnGold, the same OnGoldStateIn event is sent while the box flag is true.
                if (m_OnBox)
                {
                    TSingleton<EventSystem>.S.Send(EventID.OnGoldStateIn);
                }
            }
        }
        public bool GoldObjLoaded
        {
            get
            {
                return m_GoldObjLoaded;
            }
            set
            {
                if(m_Enable)
                    m_GoldObjLoaded = value;
            }
        }
        public bool IsCuttingGold
        {
            get
            {
                return m_IsCuttingGold;
            }
            set
            {
                if(m_Enable)
                    m_IsCuttingGold = value;
            }
        }
        public bool Enable
        {
            get
            {
                return m_Enable;
            }
            set
            {
                m_Enable = value;
            }
        }
        #endregion

        #region private fields
        private bool m_OnGold = false;
        private bool m_OnBox = false;
		private bool m_GoldObjLoaded = false;
        private bool m_IsCuttingGold = false;
        private bool m_Enable = false; //相应引导性关卡，当引导结束后在True
        #endregion
        #region external API
        public void Init()
        {
            m_Enable = true;
        }

        /// <summary>
        /// Writes the fields directly, so these resets apply even while Enable is false.
        /// </summary>
        public void OnGoldCutFinish()
        {
            m_IsCuttingGold = false;
            m_GoldObjLoaded = false;
            // Gold takes priority and returns early, so a box flag set at the same time stays true
            // for a later finish.
            if (m_OnGold)
            {
                m_OnGold = false;
                MainGamePanel.ShowRandomRewardPanel();
                return;
            }

            if (m_OnBox)
            {
                m_OnBox = false;
                TMonoSingleton<Ixberex.UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
            }
        }
        #endregion
    }
}
