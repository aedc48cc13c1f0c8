/*
 * Lets the player unlock a trial item by watching rewarded ads, with the required count chosen
 * from the item's shop cost type. On open it reads the item id from OnTrialMgr, fills the icon and
 * text, resets the count and places a particle renderer just below the panel's sorting order. It
 * also hides the no-thanks button until a coroutine shows it two seconds later. Each successful
 * rewarded ad raises the global counters and the local count. Reaching the target grants the item
 * as food or knife and hides the panel, which closes once the hide animation ends.
 */
using System.Collections;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TryFinishPanelNew : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_AdText;
        [SerializeField]
        private Text m_AdTipText;
        [SerializeField]
        private Text m_NoThxText;
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Button m_AdBtn;
        [SerializeField]
        private Button m_NoThxBtn;
        [SerializeField]
        private Text m_UnlockTip;
        [SerializeField]
        private Renderer m_ParticleRenderer;

        private int m_Id;
        private int m_AdCount;
        private int m_NeedAdCount;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");
            // Pulses the ad button between its current scale and 0.8 over half a second each way.
            // The -1 loop count makes it repeat indefinitely, and the tween is set up once here
            // rather than on every open.
            m_AdBtn.transform.DOScale(Vector3.one*0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);

            m_AdBtn.onClick.AddListener(() =>
           { 
               if(TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
               {
                   TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick", false, null, -1);
                   AdDisplayer.Builder()
                                .SetForceShow(true)
                                .SetOnAdShowResultCallback((isAdShowSuccess, isRewardSuccess, isClick, rewardId) => OnAdComplete(isAdShowSuccess, isRewardSuccess, isClick, rewardId))
                                .SetPlacementID("MainReward")
                                .Show("UnlockTryNewItem");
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

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1, null);
            // Puts the particle renderer one sorting order below the panel's m_SortingOrder, so it
            // is drawn behind content at that order; the assignment is deferred through
            // CallWithDelay.
            this.CallWithDelay(() =>
            {
                m_ParticleRenderer.sortingOrder = m_SortingOrder - 1;
            }, -1);

            //增加2s后出现skip按钮
            m_NoThxBtn.gameObject.SetActive(false);

            // Started on every open, right after the button is deactivated, so the button comes
            // back two seconds after each open.
            StartCoroutine(ShowNoThanksBtn());

            m_Id = TSingleton<OnTrialMgr>.S.GetOnTrialId();

            //icon
            string iconName = TDShopConfigTable.GetIconName(m_Id);
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);
            m_Icon.SetNativeSize();

            //text
            string itemName = TDLanguageTable.Get(TDShopConfigTable.GetItemName(m_Id));
            m_UnlockTip.text = string.Format(TDLanguageTable.Get("tryunlock_content"), itemName);

            m_AdCount = 0;
            // AD and TotalAD cost types need 4 ads, Diamond 3, Gold 2 and any other type 1; for
            // example, a Diamond item shows "0/3" on open.
            switch (TDShopConfigTable.GetCostType(m_Id))
            {
                case ShopItemCostType.AD:
                    m_NeedAdCount = 4;
                    break;
                case ShopItemCostType.TotalAD:
                    {
                        m_NeedAdCount = 4;
                    }
                    break;
                case ShopItemCostType.Diamond:
                    m_NeedAdCount = 3;
                    break;
                case ShopItemCostType.Gold:
                    m_NeedAdCount = 2;
                    break;
                default:
                    m_NeedAdCount = 1;
                    break;
            }
            
            m_AdText.text = TDLanguageTable.Get("tryunlock_adbtn") + m_AdCount + "/" + m_NeedAdCount;
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        //广告回调
        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // Failed or unrewarded views change nothing, and the panel stays open for another try.
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                m_AdCount++;
                m_AdText.text = TDLanguageTable.Get("tryunlock_adbtn") + m_AdCount + "/" + m_NeedAdCount;

                // Example: with 4 needed, the fourth successful ad grants the item, using the id
                // read at open.
                if(m_AdCount >= m_NeedAdCount)
                {
                    // Food and knife trials are granted through the shop data with true as the
                    // second argument; any other type only hides the panel.
                    if(TSingleton<OnTrialMgr>.S.GetOnTrialType() == ShopItemType.Food)
                    {
                        TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(m_Id, true);
                    }
                    else if (TSingleton<OnTrialMgr>.S.GetOnTrialType() == ShopItemType.Knife)
                    {
                        TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(m_Id, true);
                    }
                    HideSelfWithAnim();
                }

            }
        }

        IEnumerator ShowNoThanksBtn()
        { 
            yield return new WaitForSeconds(2f);
            // Only reactivates the button; no colour fade is applied here.
            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
