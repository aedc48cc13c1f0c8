/*
 * Offers a timed trial of one locked food or knife item for a rewarded ad, showing only the item's
 * icon, a pulsing ad button and an ad tip. Each open picks the item type and id and sets the icon.
 * It also keeps no-thanks inactive for two seconds and, after a short delay, places the particle
 * renderer one sorting step below the panel. A rewarded ad starts the trial for the stored type
 * and id and hides the panel. No-thanks sends its event and hides the panel, and hide completion
 * closes it.
 */
using DG.Tweening;
using Ixberex;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class BoxTryNewPanelNew : AbstractAnimPanel
    {
        [SerializeField]
        Text m_AdText;
        [SerializeField]
        Text m_AdTipText;
        [SerializeField]
        Text m_NoThxText;
        [SerializeField]
        Image m_Icon;

        [SerializeField]
        Button m_AdBtn;
        [SerializeField]
        Button m_NoThxBtn;

        [SerializeField]
        Renderer m_ParticleRender;

        /// <summary>
        /// Set on each open and read by OnAdComplete, so the trial matches the icon shown.
        /// </summary>
        int m_Id;
        ShopItemType m_ItemType;


        protected override void OnUIInit()
        {
            base.OnUIInit();

            // The trial length in seconds, inserted into the try_btn text; it is read once at
            // init.
            int trialSeconds = AbTestActor.GeTrialTestValue();
            m_AdText.text = string.Format(TDLanguageTable.Get("try_btn"), trialSeconds);
            // German alone gets a fixed font size of 23 for the button text; other languages keep
            // the size set on the component.
            if(TSingleton<I18Mgr>.S.language == SystemLanguage.German)
            {
                m_AdText.fontSize = 23;
            }
            m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");

            // Pulses the ad button to 0.8 scale and back every 0.5 s without end; it is started
            // once at init.
            m_AdBtn.transform.DOScale(Vector3.one * 0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);

            // This panel logs no click event; with no ad ready the tap does nothing.
            m_AdBtn.onClick.AddListener(() =>
            {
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

            // Runs 0.2 s after opening; a lower sortingOrder draws earlier, so the particles
            // render one step beneath content at m_SortingOrder.
            this.CallWithDelay(() =>
            {
                m_ParticleRender.GetComponent<Renderer>().sortingOrder = m_SortingOrder - 1;

            }, 0.2f);


            // The button stays inactive until ShowNoThanksBtn activates it two seconds later.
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
                // When both kinds, or neither, have locked items, Range(0, 2) yields 0 or 1, so
                // the two kinds are equally likely.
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

            // The icon is looked up in the shop table by the chosen id; unlike the titled variant,
            // no item name is shown.
            string iconName = TDShopConfigTable.GetIconName(m_Id);
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);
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


                // Starts the trial with the type and id chosen when the panel opened.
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
            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
