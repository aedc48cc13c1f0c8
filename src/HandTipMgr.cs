/*
 * Shows a pooled hand pointer over the main game button or the prestige button once the player has
 * waited long enough and can afford the upgrade. Init must run first to register the "HandTip"
 * pool and take the MonoBehaviour used for delayed calls. The two buttons are handled alike but
 * separately. A WaitToStart call arms a timer, and Update, called from outside, advances it. When
 * the timer passes ten seconds while coins exceed the cost, the hand appears for three seconds.
 * Showing a hand disarms the timer, and DontShow cancels a pending wait or removes a visible hand.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class HandTipMgr : TSingleton<HandTipMgr>
    {
	    #region MEMBER FIELD
	    /// <summary>
	    /// Seconds of waiting before a tip may show; Update compares these against the float
	    /// timers.
	    /// </summary>
	    private int m_ShowMainBtnTipTime = 10;
	    private int m_ShowPrestigeBtnTipTime = 10;
	    
	    /// <summary>
	    /// Seconds a shown hand stays on screen before the delayed callback recycles it.
	    /// </summary>
	    private float m_ShowHandTime = 3f;
        private ResLoader m_ResLoader;
        
        // 主按钮
        private MainGameButtonController m_MainGameBtnController;
        private float m_CurShowMainBtnTime;
        private RectTransform m_MainBtnHandTipParent;
        private bool m_IsWaitingToShowMainBtnTip;
        private bool m_IsShowingMainBtnHandTip;
        private GameObject m_MainBtnHandTip;
        
        // 转生按钮
        private float m_CurShowPrestigeBtnTime;
        private bool m_IsShowingPrestigeBtnHandTip;
        private bool m_IsWaitingToShowPrestigeBtnTip;
        private GameObject m_PrestigeBtnHandTip;
        private RectTransform m_PrestigeBtnHandTipParent;
        
        MonoBehaviour m_Mono;
        #endregion

        #region MEMBER METHOD
        public void Init()
        {
	        // Delayed calls run on GameplayMgr's MonoBehaviour, because this class is not a
	        // component.
	        m_Mono = GameplayMgr.S.GetComponent<MonoBehaviour>();
            m_ResLoader = ResLoader.Allocate("HandTipLoader");
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("HandTip", m_ResLoader.LoadSync("HandTip") as GameObject, 2, 2);
        }
        
        public void Update()
        {
	        if (m_IsWaitingToShowMainBtnTip)
	        {
		        m_CurShowMainBtnTime += Time.deltaTime;
		        // All three conditions must hold in the same frame: more than 10 s waited, coins
		        // strictly above the main button's upgrade cost, and no main hand already visible.
		        // Until then the timer keeps counting, so the hand appears as soon as the player
		        // can afford the upgrade.
		        if (m_CurShowMainBtnTime > m_ShowMainBtnTipTime 
		            && TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() > m_MainGameBtnController.GetUpgradeCost()
		            && !m_IsShowingMainBtnHandTip)
		        {
			        ShowMainBtnHandTip();
		        }
	        }

	        if (m_IsWaitingToShowPrestigeBtnTip)
	        {
		        m_CurShowPrestigeBtnTime += Time.deltaTime;
		        // The cost compared here is the one for the next prestige level, prestigeLevel +
		        // 1.
		        if (m_CurShowPrestigeBtnTime > m_ShowPrestigeBtnTipTime
		            && TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >
		            TDPrestigeConfigTable.GetUpgradeCost(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel + 1)
		            && !m_IsShowingPrestigeBtnHandTip)
		        {
			        ShowPrestigeBtnHandTip();
		        }
	        }
        }
        
        public void WaitToStartMainBtnTip(MainGameButtonController btnController, RectTransform parent)
        {
            // A call made while already waiting neither restarts the timer nor swaps the
            // controller, and an inactive parent arms nothing.
            if (!m_IsWaitingToShowMainBtnTip && parent.gameObject.activeSelf)
            {
                m_IsWaitingToShowMainBtnTip = true;
                m_MainGameBtnController = btnController;
                m_MainBtnHandTipParent = parent;
                m_CurShowMainBtnTime = 0f;
            }
        }

        public void DontShowMainBtnTip()
        {
	        // Cancelling a pending wait returns early, so any hand still on screen is left to its
	        // delayed recycle.
	        if (m_IsWaitingToShowMainBtnTip)
	        {
		        ResetMainBtnTip();
		        return;
	        }

	        if (m_MainBtnHandTip != null)
	        {
		        RecycleMainBtnHandTip();
	        }
        }
        
        private void RecycleMainBtnHandTip()
        {
	        TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_MainBtnHandTip);
	        m_IsShowingMainBtnHandTip = false;
	        m_MainBtnHandTip = null;
        }
        
        private void ResetMainBtnTip()
        {
	        m_IsWaitingToShowMainBtnTip = false;
	        m_MainGameBtnController = null;
	        m_MainBtnHandTipParent = null;
	        m_CurShowMainBtnTime = 0f;
        }

        private void ShowMainBtnHandTip()
        {
            m_IsShowingMainBtnHandTip = true;
            m_MainBtnHandTip = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("HandTip");
            // The main hand goes under the given parent's grandparent, at that parent's local
            // position; the prestige hand goes under the button's own parent instead.
            m_MainBtnHandTip.GetComponent<RectTransform>().SetParent(m_MainBtnHandTipParent.parent.parent);
            m_MainBtnHandTip.transform.localScale = Vector3.one;
            m_MainBtnHandTip.transform.localPosition = m_MainBtnHandTipParent.localPosition;
            m_MainBtnHandTip.transform.localEulerAngles = Vector3.zero;

            m_Mono.CallWithDelay(() =>
            {
	            // The null check skips recycling when DontShowMainBtnTip has already removed the
	            // hand during the 3 s delay.
	            if (m_MainBtnHandTip != null)
	            {
		            RecycleMainBtnHandTip();
	            }
            }, m_ShowHandTime);
            // Disarming the wait right after showing means the next hand needs a fresh
            // WaitToStartMainBtnTip call.
            ResetMainBtnTip();
        }

        public void WaitToStartPrestigeBtnTip(RectTransform btn)
        {
	        // Unlike the main button, the button's active state is not checked before arming.
	        if (!m_IsWaitingToShowPrestigeBtnTip)
	        {
		        m_IsWaitingToShowPrestigeBtnTip = true;
		        m_PrestigeBtnHandTipParent = btn;
		        m_CurShowPrestigeBtnTime = 0f;
	        }
        }

        public void DontShowPrestigeBtnTip()
        {
	        if (m_IsWaitingToShowPrestigeBtnTip)
	        {
		        ResetPrestigeBtnTip();
		        return;
	        }

	        if (m_PrestigeBtnHandTip != null)
	        {
		        RecyclePrestigeBtnHandTip();
	        }
        }

        private void ShowPrestigeBtnHandTip()
        {
	        m_IsShowingPrestigeBtnHandTip = true;
	        m_PrestigeBtnHandTip = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("HandTip");
	        m_PrestigeBtnHandTip.GetComponent<RectTransform>().SetParent(m_PrestigeBtnHandTipParent.parent);
	        m_PrestigeBtnHandTip.transform.localScale = Vector3.one;
	        m_PrestigeBtnHandTip.transform.localPosition = m_PrestigeBtnHandTipParent.localPosition;
	        m_PrestigeBtnHandTip.transform.localEulerAngles = Vector3.zero;

	        m_Mono.CallWithDelay(() =>
	        {
		        // Skips the recycle when DontShowPrestigeBtnTip has already removed the hand
		        // during the delay.
		        if (m_PrestigeBtnHandTip != null)
		        {
			        RecyclePrestigeBtnHandTip();
		        }
	        }, m_ShowHandTime);
	        ResetPrestigeBtnTip();
        }

        /// <summary>
        /// Clearing the flag and the reference lets Update show a new prestige hand later.
        /// </summary>
        private void RecyclePrestigeBtnHandTip()
        {
	        TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_PrestigeBtnHandTip);
	        m_IsShowingPrestigeBtnHandTip = false;
	        m_PrestigeBtnHandTip = null;
        }
        private void ResetPrestigeBtnTip()
        {
	        m_IsWaitingToShowPrestigeBtnTip = false;
	        m_PrestigeBtnHandTipParent = null;
	        m_CurShowPrestigeBtnTime = 0f;
        }
        #endregion
    }
}
