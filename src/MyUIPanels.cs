/*
 * Two UI panels: one lets the player spend coins to raise the prestige level, the other shows a
 * localized guide line. The prestige panel caches level, cost and diamond reward in OnPanelOpen,
 * and the button handlers and RefreshUI read those cached values. A plain upgrade sets coins to
 * zero. A super upgrade runs only after a rewarded ad succeeds and keeps half of what is left
 * after the cost. Either path then raises the level, pays diamonds through a trail effect, hides
 * the panel and opens a confirmation. While open the panel listens for coin changes; it stops
 * listening when hiding begins and closes itself when the hide animation ends.
 */
using Ixberex;

using DG.Tweening;

using UnityEngine;

using UnityEngine.UI;

namespace SydaTia.Game

{
    public class UpgradePrestigePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TitleText;

        [SerializeField]
        private Text m_TipText;

        [SerializeField] 
        private Text m_PrestigeLevel1Text;

        [SerializeField] 
        private Text m_PrestigeLevel2Text;

        [SerializeField] 
        private Text m_Income1Text;
        
        [SerializeField]
        private Text m_Income2Text;
        
        [SerializeField]
        private Text m_AddDiamondText;

        [SerializeField]
        private Text m_KeepTipText;

        [SerializeField] 
        private Text m_DiamondText;

        [SerializeField] 
        private Text m_FoodText;

        [SerializeField] 
        private Text m_KnifeText;

        [SerializeField] 
        private Text m_TableText;

        [SerializeField]
        private Text m_CostTitleText;

        [SerializeField]
        private Text m_CostText; 
        
        [SerializeField]
        private Text m_UpgradeBtnText;
        
        [SerializeField]
        private Button m_UpgradeBtn;

        [SerializeField]
        private Text m_SuperUpgradeBtnText;

        [SerializeField]
        private Button m_SuperUpgradeBtn;

        [SerializeField]
        private Button m_CloseBtn;
        
        [SerializeField]
        private Text m_NormalUpgradeTip;

        [SerializeField]
        private Text m_SuperUpgradeTip;

        private int m_CountryId;

        private int m_AreaId;

        /// <summary>
        /// Cost of the next level, looked up when the panel opens with the level capped at 13.
        /// </summary>
        private double m_UpgradeCost;

        /// <summary>
        /// Diamonds paid per upgrade, set to 20 on open.
        /// </summary>
        private int m_RewardDiamondCount;

        /// <summary>
        /// Level read when the panel opens; both buttons and both table lookups treat 13 as the
        /// cap.
        /// </summary>
        private int m_CurPrestigeLevel;

        private bool m_IsUpgraded;

        private Color m_NormalColor = new Color(53 / 255f, 49 / 255f, 108 / 255f);

        protected override void OnUIInit()
        {
            base.OnUIInit();

            Init();
        }

        #region UI

        private void Init()
        {
            m_TitleText.text = TDLanguageTable.Get("prestige_title");
            m_TipText.text = TDLanguageTable.Get("prestige_tip");
            m_Income1Text.text = TDLanguageTable.Get("prestige_incomerate");
            m_Income2Text.text = TDLanguageTable.Get("prestige_incomerate");
            m_FoodText.text = TDLanguageTable.Get("shop_tab1");
            m_KeepTipText.text = TDLanguageTable.Get("prestige_keeptitle");
            m_DiamondText.text = TDLanguageTable.Get("common_diamond");
            m_KnifeText.text = TDLanguageTable.Get("shop_tab2");
            m_TableText.text = TDLanguageTable.Get("shop_tab3");
            m_UpgradeBtnText.text = TDLanguageTable.Get("prestige_normal");
            m_SuperUpgradeBtnText.text = TDLanguageTable.Get("prestige_super");
            m_CostTitleText.text = TDLanguageTable.Get("prestige_costtitle");
            m_NormalUpgradeTip.text = TDLanguageTable.Get("prestige_normaltip");
            m_SuperUpgradeTip.text = TDLanguageTable.Get("prestige_supertip");

            // German text gets a smaller font and the second income label moves 10 units left.
            if (I18Mgr.S.language == SystemLanguage.German)
            {
                m_Income1Text.fontSize = 22;
                m_Income2Text.fontSize = 22;
                m_Income2Text.GetComponent<RectTransform>().anchoredPosition3D += new Vector3(-10, 0, 0);
            }

            m_UpgradeBtn.onClick.AddListener(() =>
            {
                // At level 13 or above the button does nothing, before any coin check.
                if (m_CurPrestigeLevel >= 13)
                {
                    return;
                }
                
                // Equal coins are enough, since the test is greater-or-equal against the cached
                // cost.
                if (GameDataMgr.S.GetPlayerInfoData().GetCoinNum() >= m_UpgradeCost)
                {
                    OnUpgradePrestige(false);
                }
                else
                {
                    UIMgr.S.OpenTopPanel(UIID.ToastPanel, null, TDLanguageTable.Get("common_nogold"));
                }
            });

            m_SuperUpgradeBtn.onClick.AddListener(() =>
            {
                if (m_CurPrestigeLevel >= 13)
                {
                    return;
                }
                
                if (GameDataMgr.S.GetPlayerInfoData().GetCoinNum() >= m_UpgradeCost)
                {
                    // When no ad is ready the click has no effect and shows no toast; the coin
                    // toast appears only when coins are short.
                    if (AdsMgrExtend.S.AdsIsReadyByName())
                    {
                        AudioMgr.S.PlaySound("Sound_LevelUp");
                        // The upgrade itself waits for OnAdComplete, so closing or failing the ad
                        // leaves coins and level untouched.
                        AdDisplayer.Builder()
                         .SetForceShow(true)
                         .SetOnAdShowResultCallback(OnAdComplete)
                         .SetPlacementID("MainReward")
                         .Show("UpgradePrestige");
                    }
                }
                else
                {
                    UIMgr.S.OpenTopPanel(UIID.ToastPanel, null, TDLanguageTable.Get("common_nogold"));
                }
            });

            m_CloseBtn.onClick.AddListener(() =>
            {
                AudioMgr.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });
        }

        void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // Both the show and the reward must succeed; a shown but unrewarded ad counts nothing
            // and upgrades nothing.
            if (isShowSuccess && isRewardSuccess)
            {
                DailyBuffMgr.S.AddAdCount(1);
                GameDataMgr.S.GetPlayerInfoData().AddTotalWatchADCount(1);
                OnUpgradePrestige(true);
            }
        }

        void OnUpgradePrestige(bool isSuperUpgrade)
        {
            m_IsUpgraded = true;
            AudioMgr.S.PlaySound("Sound_LevelUp");
            //扣除金币
            if (isSuperUpgrade)
            {
                // Super upgrade keeps half of what remains after paying, for example 1000 coins
                // and cost 400 give (1000 - 400) / 2 = 300.
                double remainCoinNum = (GameDataMgr.S.GetPlayerInfoData().GetCoinNum() - m_UpgradeCost) / 2.0f;
                GameDataMgr.S.GetPlayerInfoData().SetCoinNum(remainCoinNum);
            }
            else
            {
                // Plain upgrade clears every coin, not only the cost.
                GameDataMgr.S.GetPlayerInfoData().SetCoinNum(0);
            }
            
            //提升声望次数和等级
            GameDataMgr.S.GetPlayerInfoData().OnUpgradePrestigeLevel(1);
            // Read after the increment, so analytics and the confirmation text both get the new
            // level.
            int prestigeLevel = GameDataMgr.S.GetPlayerInfoData().prestigeLevel;
            DataAnalysisMgr.S.CustomEvent("PrestigeLevel", prestigeLevel.ToString());
            if (isSuperUpgrade)
            {
                DataAnalysisMgr.S.CustomEvent("AD_Prestige", prestigeLevel.ToString());
            }

            AchievementMgr.S.OnUpgradePrestige();

            //获得钻石
            Vector3 startPos = transform.position;
            // Diamonds are added inside the effect callback, so the balance changes only when the
            // trail from the panel to the diamond icon finishes.
            EffectMgr.S.ShowRewardTrailEffect("DiamondEffect", startPos, EffectMgr.S.diamondPos, () =>
            {
                GameDataMgr.S.GetPlayerInfoData().AddDiamondNum(m_RewardDiamondCount); 
            });

            // Hiding starts OnPanelHideBegin, which unregisters the coin event, and the panel
            // closes itself when the animation completes.
            HideSelfWithAnim();
            int curPrestigeLevel = GameDataMgr.S.GetPlayerInfoData().prestigeLevel;
            // The detail text's format slot receives the new prestige level.
            UIMgr.S.OpenTopPanel(UIID.ConfirmOneBtnPanel, null,
                        new ConfirmPanelData("", "effect_active_prestige",
                            TDLanguageTable.Get("effect_active_prestige_title"),
                            string.Format(TDLanguageTable.Get("effect_active_prestige_detail"), curPrestigeLevel),
                            "", null, ()=> { }));
        }

        #endregion

        #region Event

        void RegisterEvent()
        {
            // Paired with UnregisterEvent in OnPanelHideBegin, so the handler is attached only
            // while the panel is shown.
            EventSystem.S.Register(EventID.OnAddCoinNum, HandleEvent);
        }

        void UnregisterEvent()
        {
            EventSystem.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
        }

        void HandleEvent(int id, params object[] param)
        {
            EventID eventID = (EventID)id;

            switch (eventID)
            {
                case EventID.OnAddCoinNum:
                    // Redraws the cost text from the cached m_UpgradeCost; the cost itself is not
                    // looked up again here.
                    RefreshPrestigeCost();
                    break;
            }
        }

        #endregion

        #region AbstractPanel

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // Opens the engine mask panel together with this one.
            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            RegisterEvent();

            m_IsUpgraded = false;
            m_CurPrestigeLevel = GameDataMgr.S.GetPlayerInfoData().prestigeLevel;
            // Cost of the next level, clamped so level 12 and level 13 both read the entry for 13.
            m_UpgradeCost = TDPrestigeConfigTable.GetUpgradeCost(Mathf.Min(m_CurPrestigeLevel + 1, 13));

            // Reward is fixed and does not depend on the level.
            m_RewardDiamondCount = 20;

            RefreshPrestigeCost();

            RefreshUI();
        }

        private void RefreshPrestigeCost()
        {
            m_CostText.text = m_UpgradeCost.MinifyFormat();
        }

        private void RefreshUI()
        {
            m_AddDiamondText.text = m_RewardDiamondCount.ToString();
            int curPrestigeFactor = TDPrestigeConfigTable.GetFactor(m_CurPrestigeLevel);
            int nextPrestigeFactor = TDPrestigeConfigTable.GetFactor(Mathf.Min(m_CurPrestigeLevel + 1, 13));
            // Integer factor formatted with one decimal, for example 3 becomes "3.0X" (separator
            // follows the current culture); at level 13 both labels show the factor for 13.
            m_PrestigeLevel1Text.text = string.Format("{0:N1}", curPrestigeFactor) + "X";
            m_PrestigeLevel2Text.text = string.Format("{0:N1}", nextPrestigeFactor) + "X";
        }

        protected override void OnPanelHideBegin()
        {
            base.OnPanelHideBegin();

            UnregisterEvent();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            // Closing runs only after the hide animation, so every hide path ends with the panel
            // closed.
            CloseSelfPanel();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // Back key hides with animation like the close button, but without its sound, and
            // reports the key as handled.
            HideSelfWithAnim();

            return BackKeyCodeResult.PROCESS;
        }

        #endregion
    }

/// <summary>
/// 玩家引导操作文字面板
/// </summary>
public class GuideWordsPanel : AbstractPanel
{
    [Header("MyFields")]
    [SerializeField]
    private Text m_DisText;
    [SerializeField]
    private Transform m_Body;

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        // Expects args[0] as a string holding a bool and args[1] as a language key, so at least
        // two string items are required.
        if (args != null)
        {
            m_DisText.text = TDLanguageTable.Get((string)args[1]);
            // bool.Parse accepts only "true" or "false" in any letter case; other text throws, and
            // a true value also opens the mask panel.
            if (bool.Parse((string)args[0]))
                    this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
        }
    }
}

}
