/*
 * Shows a coin reward that is rolled on open and offers to triple it through a rewarded ad, using
 * a pulsing ad button and an ad tip text. Each open rolls the reward and sets the rate to 1. A
 * rewarded ad sets the rate to 3 and hides the panel, and the no-thanks button, active after two
 * seconds, sends its event and hides the panel as well. The reward and rate are sent from
 * OnPanelHideComplete, so either way out hands over the coins before the panel closes.
 */
using DG.Tweening;
using Ixberex;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BoxRewardMoneyPanelNew : AbstractAnimPanel
    {
        [SerializeField]
        Text m_MoneyText;
        [SerializeField]
        Text m_AdBtnText;
        [SerializeField]
        Text m_AdTipText;
        [SerializeField]
        Text m_NoThxText;

        [SerializeField]
        Button m_NoThxBtn;
        [SerializeField]
        Button m_AdMoneyRateBtn;

        /// <summary>
        /// The multiplier is 1 by default and becomes 3 only after a rewarded ad in the current
        /// open.
        /// </summary>
        int m_Rate = 1;
        double m_Reward;
        

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_AdBtnText.text = TDLanguageTable.Get("treasurebox_adbtn");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");

            // Pulses the ad button to 0.8 scale and back every 0.5 s without end; it is started
            // once at init.
            m_AdMoneyRateBtn.transform.DOScale(Vector3.one * 0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);

            m_NoThxBtn.onClick.AddListener(() =>
            {
                SendEvent<EventID>(EventID.OnNoThxBtnClicked);

                HideSelfWithAnim();
            });

            // With no ad ready, the tap does nothing; otherwise the result goes to OnAdComplete.
            m_AdMoneyRateBtn.onClick.AddListener(() =>
            {
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

                    AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnAdComplete)
                        .SetPlacementID("MainReward")
                        .Show("BoxMoneyRate");
                }
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            m_NoThxBtn.gameObject.SetActive(false);

            StartCoroutine(ShowNoThanksBtn());
            
            int minNum = 300;
            int mawNum = 480;

            // Random.Range excludes the upper bound, so rateNum falls in 300 to 479.
            int rateNum = UnityEngine.Random.Range(minNum, mawNum);

            double baseCutValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
            int preistgeFactor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);

            // For example, a cut value of 6, a prestige factor of 1 and a rateNum of 450 give 6 /
            // 1.5 * 1 * 450 = 1800 base coins.
            m_Reward = baseCutValue / 1.5 * preistgeFactor * rateNum;
            // Reset on each open so a rate tripled in a previous open is not reused.
            m_Rate = 1;

            m_MoneyText.text = StringHelper.MinifyFormat(m_Reward);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            // This runs after every hide, whether from no-thanks or from the ad, so the reward is
            // always sent, scaled by m_Rate.
            TSingleton<EventSystem>.S.Send(EventID.OnGetBoxMoney,
                           m_Reward, m_Rate);

            CloseSelfPanel();
        }

        void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {

                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                // Set before hiding, so the event sent on hide completion carries the tripled
                // rate.
                m_Rate = 3;

                HideSelfWithAnim();
            }
        }

        IEnumerator ShowNoThanksBtn()
        {
            // No-thanks appears two seconds after opening, giving the ad offer the screen first.
            yield return new WaitForSeconds(2f);
            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
