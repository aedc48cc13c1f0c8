/*
 * Offers a timed trial of one locked shop item in exchange for a rewarded ad. Each open picks a
 * food or knife item and its id, shows its icon and name in the title, logs a panel-shown
 * analytics event, and keeps the no-thanks button inactive for two seconds. The ad button logs a
 * click event, then starts the ad if one is ready. A rewarded result starts the trial for the
 * stored type and id and hides the panel. No-thanks sends its event and hides the panel, and every
 * hide ends by closing it.
 */
using DG.Tweening;
using Ixberex;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BoxTryNewPanel : AbstractAnimPanel
    {
        [SerializeField]
        Text m_TitleText;
        [SerializeField]
        Text m_AdText;
        [SerializeField]
        Text m_NoThxText;
        [SerializeField]
        Image m_Icon;

        [SerializeField]
        Button m_AdBtn;
        [SerializeField]
        Button m_NoThxBtn;

        /// <summary>
        /// Chosen in OnPanelOpen and read by OnAdComplete; only opening changes them, so the trial
        /// started is always the item shown.
        /// </summary>
        int m_Id;
        ShopItemType m_ItemType;


        protected override void OnUIInit()
        {
            base.OnUIInit();

            // The trial length in seconds, filled into the try_btn format string; it is read once
            // at init, not on each open.
            int trialSeconds = AbTestActor.GeTrialTestValue();
            m_AdText.text = string.Format(TDLanguageTable.Get("try_btn"), trialSeconds);
            m_NoThxText.text = TDLanguageTable.Get("common_noad");

            m_AdBtn.onClick.AddListener(() =>
            {
                // Logged before the readiness check, so the event counts taps even when no ad is
                // shown.
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("c_click_ad", "BoxTryNewItem");
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

                    AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnAdComplete)
                        .SetPlacementID("MainReward")
                        .Show("BoxTryNewItem");
                }
            });

            m_NoThxBtn.onClick.AddListener(() =>
            {
                SendEvent<EventID>(EventID.OnNoThxBtnClicked);

                HideSelfWithAnim();
            });
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("TryPanelShow", null);
            m_NoThxBtn.gameObject.SetActive(false);

            StartCoroutine(ShowNoThanksBtn());

            bool isHaveFoodLocked = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedFood();
            bool isHaveKnifeLocked = TSingleton<GameDataMgr>.S.GetShopData().HaveLockedKnife();

            // When only food is locked, the trial item is a food.
            if (isHaveFoodLocked && !isHaveKnifeLocked)
            {
                m_ItemType = ShopItemType.Food;
                m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedFoodId();
            }
            else if (!isHaveFoodLocked && isHaveKnifeLocked)
            {
                // When only knives are locked, the trial item is a knife.
                m_ItemType = ShopItemType.Knife;
                m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedKnifeId();
            }
            else
            {
                // When both kinds, or neither, have locked items, Range(0, 2) returns 0 or 1, so
                // each kind is picked half the time.
                if (UnityEngine.Random.Range(0, 2) > 0)
                {
                    m_ItemType = ShopItemType.Food;
                    m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedFoodId();
                }
                else
                {
                    m_ItemType = ShopItemType.Knife;
                    m_Id = TSingleton<GameDataMgr>.S.GetShopData().GetRandomLockedKnifeId();
                }
            }

            // The icon and the item name in the title both come from the shop table through the
            // chosen id.
            string iconName = TDShopConfigTable.GetIconName(m_Id);
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);

            m_TitleText.text = string.Format(TDLanguageTable.Get("try_title"), TDShopConfigTable.GetItemName(m_Id));
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {

                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                // Uses the type and id fixed when the panel opened.
                TSingleton<OnTrialMgr>.S.StartOnTrial(m_ItemType, m_Id);

                HideSelfWithAnim();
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
            // Fades the no-thanks text to a fixed color over one second as the button is
            // activated.
            m_NoThxText.DOColor(new Color(183f / 255, (float)92 / 255, (float)45 / 255), 1f);
            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
