/*
 * Offers a treasure box with a coin and diamond reward that is rolled each time the panel opens
 * and can only be claimed after a rewarded ad. On opening, the panel shows the before-ad group and
 * keeps the no-thanks button inactive for two seconds. The box and the pulsing rate button both
 * start the same ad flow. A rewarded result plays the box's opening animation and swaps in the
 * after-ad group. The get button sends the stored rewards in one event and hides the panel;
 * no-thanks sends a separate event and hides it with no reward, and every hide ends by closing the
 * panel.
 */
using DG.Tweening;
using Ixberex;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace SydaTia.Game
{
    public class BigBoxPanel : AbstractAnimPanel
    {
        [SerializeField]
        Text m_TitleText;
        [SerializeField]
        Text m_MoneyText;
        [SerializeField]
        Text m_DiamondText;
        [SerializeField]
        Text m_AdBtnText;
        [SerializeField]
        Text m_WatchAdText;
        [SerializeField]
        Text m_NoThxText;
        [SerializeField]
        Text m_GetBtnText;

        [SerializeField]
        Button m_NoThxBtn;
        [SerializeField]
        Button m_BoxBtn;
        [SerializeField]
        Button m_AdMoneyRateBtn;
        [SerializeField]
        Button m_GetBtn;

        [SerializeField]
        SkeletonGraphic m_BoxSpine;

        [SerializeField]
        GameObject m_ObjBeforeAd;
        [SerializeField]
        GameObject m_ObjAfterAd;

        /// <summary>
        /// Both rewards are rolled by CalculateReward on every open and read later by the get
        /// button, so they keep their last rolled values until the next open.
        /// </summary>
        double m_CoinReward;
        int m_DiamondReward;


        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_AdBtnText.text = TDLanguageTable.Get("treasurebox_getbtn");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_WatchAdText.text = TDLanguageTable.Get("Ad_Tip");
            m_GetBtnText.text = TDLanguageTable.Get("treasurebox_okbtn");


            // Scales the rate button to 0.8 and back, 0.5 s each way; a loop count of -1 repeats
            // the tween without end, so it is started once at init rather than on each open.
            m_AdMoneyRateBtn.transform.DOScale(Vector3.one * 0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);

            m_NoThxBtn.onClick.AddListener(() =>
            {
                SendEvent<EventID>(EventID.OnNoThxBtnClicked);

                HideSelfWithAnim();
            });

            m_AdMoneyRateBtn.onClick.AddListener(() =>
            {
                OnADBtnClicked();
            });

            // Tapping the box itself does the same thing as the rate button.
            m_BoxBtn.onClick.AddListener(() =>
            {
                OnADBtnClicked();
            });

            // The hide completion only closes the panel, so this event is the one place the rolled
            // rewards leave it.
            m_GetBtn.onClick.AddListener(() =>
            {
                TSingleton<EventSystem>.S.Send(EventID.OnGetBigBoxMoneyAndDiamond, m_CoinReward, m_DiamondReward);
                HideSelfWithAnim();
            });
        }

        /// <summary>
        /// Plays animName once on track 0, then switches from its Complete callback to endName on a
        /// loop; for example, "open" plays once and "goon" then stays as the idle state.
        /// </summary>
        private void PlayBoxAnim(string animName,string endName)
        {
            var entry = m_BoxSpine.AnimationState.SetAnimation(0, animName, false);
            entry.Complete += delegate
            {
                m_BoxSpine.AnimationState.SetAnimation(0, endName, true);
            };
        }

        /// <summary>
        /// With no ad ready, a tap does nothing, not even the click sound; otherwise the ad result
        /// is delivered to OnAdComplete.
        /// </summary>
        private void OnADBtnClicked()
        {
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

                AdDisplayer.Builder()
                    .SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show("TreasureBox");
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            // The button is kept inactive here and activated by ShowNoThanksBtn two seconds later,
            // so the ad offer is seen before the way out.
            m_NoThxBtn.gameObject.SetActive(false);

            StartCoroutine(ShowNoThanksBtn());

            // The rewards must be rolled before the two texts below read them.
            CalculateReward();
            m_MoneyText.text = StringHelper.MinifyFormat(m_CoinReward);
            m_DiamondText.text = m_DiamondReward.ToString();

            // Each open returns to the pre-ad state, since an earlier open may have left the
            // after-ad group showing.
            m_ObjBeforeAd.SetActive(true);
            m_ObjAfterAd.SetActive(false);
        }

        void CalculateReward()
        {
            int minNum = 300;
            int mawNum = 480;

            // Unity's integer Random.Range excludes the upper bound, so rateNum falls in 300 to
            // 479.
            int rateNum = UnityEngine.Random.Range(minNum, mawNum);

            double baseCutValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
            int preistgeFactor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);

            // Worked example: a cut value of 3, a prestige factor of 2 and a rateNum of 400 give 3
            // / 1.5 * 2 * 400 = 1600 coins.
            m_CoinReward = baseCutValue / 1.5 * preistgeFactor * rateNum;

            // The upper bound is excluded, so the player gets 10 to 14 diamonds.
            m_DiamondReward = UnityEngine.Random.Range(10, 15);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // Only an ad that was both shown and rewarded counts; any other result leaves the
            // before-ad group up, so the player can tap again.
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                // Only this path plays the opening animation, so the box stays closed on every
                // open until an ad succeeds.
                PlayBoxAnim("open","goon");

                m_ObjBeforeAd.SetActive(false);
                m_ObjAfterAd.SetActive(true);
            }
        }

        void ShowNoThxBtn()
        {
            m_NoThxBtn.transform.localScale = Vector3.zero;

            this.CallWithDelay(() =>
            {
                m_NoThxBtn.transform.localScale = Vector3.one;
            }, 2f);
        }

        IEnumerator ShowNoThanksBtn()
        {
            yield return new WaitForSeconds(2f);

            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
