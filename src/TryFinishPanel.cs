/*
 * Lets the player keep a trial item by watching a number of rewarded ads. On open it reads the
 * trial item id from OnTrialMgr, shows the item's icon and name, resets the watched count and
 * picks the required count from the item's shop cost type. Each successful rewarded ad raises the
 * global ad counters and this panel's count. Reaching the target grants the item as food or knife
 * and hides the panel. The no-thanks button is hidden on open, reappears after two seconds through
 * a coroutine, and sends OnNoThxBtnClicked when pressed.
 */
using System.Collections;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TryFinishPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_AdText;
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

        /// <summary>
        /// Id of the trial item, read on each open and used both for display and when granting the
        /// item.
        /// </summary>
        private int m_Id;
        /// <summary>
        /// Number of rewarded ads watched since this open; reset to 0 in OnPanelOpen.
        /// </summary>
        private int m_AdCount;
        private int m_NeedAdCount;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_TitleText.text = TDLanguageTable.Get("tryunlock_title");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");

            m_AdBtn.onClick.AddListener(() =>
           { 
               // With no ad ready, the click does nothing: no sound and no feedback.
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

            //增加2s后出现skip按钮，同时文字渐变
            m_NoThxBtn.gameObject.SetActive(false);

            StartCoroutine(ShowNoThanksBtn());

            m_Id = TSingleton<OnTrialMgr>.S.GetOnTrialId();

            //icon
            string iconName = TDShopConfigTable.GetIconName(m_Id);
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(iconName);
            // SetNativeSize resizes the image to the sprite's own pixel size, so icons of
            // different sizes keep their proportions.
            m_Icon.SetNativeSize();

            //text
            string itemName = TDLanguageTable.Get(TDShopConfigTable.GetItemName(m_Id));
            m_UnlockTip.text = string.Format(TDLanguageTable.Get("tryunlock_content"), itemName);

            m_AdCount = 0;
            // Required ads by cost type: AD and TotalAD need 4, Diamond 3, Gold 2 and any other
            // type 1.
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
            
            // Shows the localized label followed by the progress, for example the label plus "0/3"
            // for a Diamond-cost item.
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
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                m_AdCount++;
                m_AdText.text = TDLanguageTable.Get("tryunlock_adbtn") + m_AdCount + "/" + m_NeedAdCount;

                // Example: a Gold item needs 2, so the second successful ad brings m_AdCount to 2
                // and grants it; the >= check would also grant if the count ever passed the
                // target.
                if(m_AdCount >= m_NeedAdCount)
                {
                    // Only food and knife trials are granted; for any other type the panel still
                    // hides without granting anything.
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

        private void ShowNoThxBtn()
        {
            m_NoThxBtn.transform.localScale = Vector3.zero;

            this.CallWithDelay(() =>
            {
                m_NoThxBtn.transform.localScale = Vector3.one;
            }, 2f);
        }

        IEnumerator ShowNoThanksBtn()
        { 
            // Waits two seconds, then starts a one-second fade of the label toward the given
            // colour and shows the button at the same time.
            yield return new WaitForSeconds(2f);
            m_NoThxText.DOColor(new Color(183 / 255f, 92 / 255f, 45 / 255f, 255 / 255f), 1);
            m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
