/*
 * Runs the settings panel: music and sound toggles, a feedback sender, a privacy-page link, and a
 * statistics section of player totals with progress bars. OnUIInit runs Init once, which sets the
 * localized titles, wires the buttons and fills the statistics. Each later open opens the mask
 * panel this one depends on and refreshes the statistics again. Closing plays the hide animation,
 * and the panel is closed only when that animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class SettingPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_MusicBtn;
        [SerializeField]
        private Button m_SoundBtn;
        [SerializeField]
        private Image m_SoundOnImage;
        [SerializeField]
        private Image m_SoundOffImage;
        [SerializeField]
        private Image m_MusicOnImage;
        [SerializeField]
        private Image m_MusicOffImage;

        [SerializeField]
        private Button m_CloseBtn;

        /// <summary>
        /// Switch knobs that UpdateUI moves to x = 27 when the channel is on and x = -27 when it is
        /// off.
        /// </summary>
        [SerializeField]
        private Image m_SoundCircle;
        [SerializeField]
        private Image m_MusicCircle;

        [SerializeField]
        private Text m_SettingTitleText;
        [SerializeField]
        private Text m_SoundText;
        [SerializeField]
        private Text m_MusicText;

        [SerializeField]
        private Text m_FeedbackTitleText;
        /// <summary>
        /// Its text is what SendFeedback mails.
        /// </summary>
        [SerializeField]
        private Text m_FeedbackContent;
        [SerializeField]
        private Text m_FeedbackBtnText;
        [SerializeField]
        private Button m_FeedbackBtn;

        /// <summary>
        /// Titles are filled once in Init from the language table. The matching Detail texts and
        /// Bars are filled by RefreshDataContent.
        /// </summary>
        [SerializeField] private Text m_DataTitle;
        [SerializeField] private Text m_Section1Title;
        [SerializeField] private Text m_Section2Title;
        [SerializeField] private Text m_Section3Title;
        [SerializeField] private Text m_Section4Title;
        [SerializeField] private Text m_DataGoldTitle;
        [SerializeField] private Text m_DataGoldDetail;
        [SerializeField] private Text m_DataDiamondTitle;
        [SerializeField] private Text m_DataDiamondDetail;
        [SerializeField] private Text m_CutCountTitle;
        [SerializeField] private Text m_CutCountDetail;
        [SerializeField] private Text m_CutFoodCountTitle;
        [SerializeField] private Text m_CutFoodCountDetail;
        [SerializeField] private Text m_CriticCutCountTitle;
        [SerializeField] private Text m_CriticCutCountDetail;
        [SerializeField] private Text m_FoodUnlockTitle;
        [SerializeField] private Text m_FoodUnlockDetail;
        [SerializeField] private Image m_FoodUnlockBar;
        [SerializeField] private Text m_KnifeUnlockTitle;
        [SerializeField] private Text m_KnifeUnlockDetail;
        [SerializeField] private Image m_KnifeUnlockBar;
        [SerializeField] private Text m_TableUnlockTitle;
        [SerializeField] private Text m_TableUnlockDetail;
        [SerializeField] private Image m_TableUnlockBar;
        [SerializeField] private Text m_ResetTimeTitle;
        [SerializeField] private Text m_ResetTimeDetail;
        [SerializeField] private Image m_ResetTimeBar;
        [SerializeField] private Text m_FoodLevelTitle;
        [SerializeField] private Text m_FoodLevelDetail;
        [SerializeField] private Image m_FoodLevelBar;
        [SerializeField] private Text m_CriticRateLevelTitle;
        [SerializeField] private Text m_CriticRateLevelDetail;
        [SerializeField] private Image m_CriticRateLevelBar;
        [SerializeField] private Text m_CriticValueLevelTitle;
        [SerializeField] private Text m_CriticValueLevelDetail;
        [SerializeField] private Image m_CriticValueLevelBar;
        [SerializeField] private Text m_OfflineLevelTitle;
        [SerializeField] private Text m_OfflineLevelDetail;
        [SerializeField] private Image m_OfflineLevelBar;
        [SerializeField] private Text m_AutoCutLevelTitle;
        [SerializeField] private Text m_AutoCutLevelDetail;
        [SerializeField] private Image m_AutoCutLevelBar;

        [SerializeField] private Button m_PrivacyBtn;
        [SerializeField] private Text m_PrivacyText;

        /// <summary>
        /// Refreshes on every open, so figures gained since the last visit are current.
        /// </summary>
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            RefreshDataContent();
        }

        protected override void OnUIInit()
        {
            base.OnUIInit();
            Init();
        }

        /// <summary>
        /// UpdateUI runs first so the switches match AudioMgr's current flags before any listener
        /// can fire.
        /// </summary>
        private void Init()
        {
            UpdateUI();

            // Flips the flag on the AudioMgr singleton and redraws the switch. The analytics event
            // is sent only when the channel is turned off, not when it is turned on.
            m_MusicBtn.onClick.AddListener(()=> {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<AudioMgr>.S.isMusicEnable = !TMonoSingleton<AudioMgr>.S.isMusicEnable;
                if (!TMonoSingleton<AudioMgr>.S.isMusicEnable)
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SettingBgmOff");
                }
                UpdateUI();
            });

            m_SoundBtn.onClick.AddListener(()=> {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                TMonoSingleton<AudioMgr>.S.isSoundEnable = !TMonoSingleton<AudioMgr>.S.isSoundEnable;
                if (!TMonoSingleton<AudioMgr>.S.isSoundEnable)
                {
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("SettingSoundOff");
                }
                UpdateUI();
            });

            // Close plays its own sound and starts the hide animation, and OnPanelHideComplete
            // then closes the panel.
            m_CloseBtn.onClick.AddListener(() => {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });

            m_FeedbackBtn.onClick.AddListener(()=> {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                SendFeedback();
            });

            // Opens the privacy policy page outside the game through Application.OpenURL.
            m_PrivacyBtn.onClick.AddListener(()=> {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                Application.OpenURL("https://www.privacy.example/privacy/policy.html");
            });

            m_PrivacyText.text = TDLanguageTable.Get("privacy_btn");
            m_SettingTitleText.text = TDLanguageTable.Get("setting_title");
            m_SoundText.text = TDLanguageTable.Get("setting_sound");
            m_MusicText.text = TDLanguageTable.Get("setting_music");
            m_FeedbackTitleText.text = TDLanguageTable.Get("Setting_FeedbackTitle");
            m_FeedbackBtnText.text = TDLanguageTable.Get("Setting_FeedbackBtn");

            #region 数据面板初始化

            m_DataTitle.text = TDLanguageTable.Get("data_title");
            m_Section1Title.text = TDLanguageTable.Get("data_section1");
            m_Section2Title.text = TDLanguageTable.Get("data_section2");
            m_Section3Title.text = TDLanguageTable.Get("data_section3");
            m_Section4Title.text = TDLanguageTable.Get("data_section4");

            m_DataGoldTitle.text = TDLanguageTable.Get("data_goldtitle");
            m_DataDiamondTitle.text = TDLanguageTable.Get("data_diamondtitle");
            m_CutCountTitle.text = TDLanguageTable.Get("data_cutcount");
            m_CutFoodCountTitle.text = TDLanguageTable.Get("data_cutthingcount");
            m_CriticCutCountTitle.text = TDLanguageTable.Get("data_criticcutcount");

            m_FoodUnlockTitle.text = TDLanguageTable.Get("data_foodunlock");
            m_KnifeUnlockTitle.text = TDLanguageTable.Get("data_knifeunlock");
            m_TableUnlockTitle.text = TDLanguageTable.Get("data_tableunlock");
            m_ResetTimeTitle.text = TDLanguageTable.Get("data_resettime");
            m_FoodLevelTitle.text = TDLanguageTable.Get("data_foodvalue");
            m_CriticRateLevelTitle.text = TDLanguageTable.Get("data_criticrate");
            m_CriticValueLevelTitle.text = TDLanguageTable.Get("data_criticvalue");
            m_OfflineLevelTitle.text = TDLanguageTable.Get("data_offline");
            m_AutoCutLevelTitle.text = TDLanguageTable.Get("data_autocut");
            #endregion
            RefreshDataContent();
        }

        /// <summary>
        /// Every switch visual is derived from AudioMgr's flags instead of local state, so calling
        /// this after any change keeps the switches in step.
        /// </summary>
        void UpdateUI()
        {
            m_MusicOffImage.enabled = !TMonoSingleton<AudioMgr>.S.isMusicEnable;
            m_MusicOnImage.enabled = TMonoSingleton<AudioMgr>.S.isMusicEnable;

            m_SoundOffImage.enabled = !TMonoSingleton<AudioMgr>.S.isSoundEnable;
            m_SoundOnImage.enabled = TMonoSingleton<AudioMgr>.S.isSoundEnable;

            if (TMonoSingleton<AudioMgr>.S.isMusicEnable)
            {
                m_MusicCircle.rectTransform.anchoredPosition = new Vector2(27, 0);
            }
            else
            {
                m_MusicCircle.rectTransform.anchoredPosition = new Vector2(-27, 0);
            }

            if (TMonoSingleton<AudioMgr>.S.isSoundEnable)
            {
                m_SoundCircle.rectTransform.anchoredPosition = new Vector2(27, 0);
            }
            else
            {
                m_SoundCircle.rectTransform.anchoredPosition = new Vector2(-27, 0);
            }
        }

        /// <summary>
        /// Runs after the hide animation, so the panel stays visible until that animation finishes.
        /// </summary>
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        /// <summary>
        /// Only an empty string is skipped; whitespace-only text is not empty and is still mailed.
        /// </summary>
        void SendFeedback()
        {
            string text = m_FeedbackContent.text;
            if (text != "")
            {
                TSingleton<MailMgr>.S.SendFeedbackMail("User", "Game", text);
            }
        }

        /// <summary>
        /// The back key gets the same animated hide as the close button, and PROCESS is returned
        /// for it.
        /// </summary>
        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS;
        }

        /// <summary>
        /// Reads the player, statistics and shop data and writes each figure as "current/total"
        /// plus a bar fill. The totals are fixed numbers written here, not read from data. For
        /// example, 6 unlocked foods out of 24 shows "6/24" and fills the bar to 0.25.
        /// </summary>
        public void RefreshDataContent()
        {
            PlayerInfoData pid = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            StaticsData sd = TSingleton<GameDataMgr>.S.GetStaticsData();
            ShopData spd = TSingleton<GameDataMgr>.S.GetShopData();

            // Coin totals can be large, so they go through MinifyFormat, while the other counts
            // print as plain integers.
            m_DataGoldDetail.text = StringHelper.MinifyFormat(pid.totalGetCoinNum);
            m_DataDiamondDetail.text = pid.totalGetDiamond.ToString();
            m_CutCountDetail.text = sd.clickTime.ToString();
            m_CutFoodCountDetail.text = sd.allFoodCutCount.ToString();
            m_CriticCutCountDetail.text = sd.criticTime.ToString();

            int current;
            int total;
            current = spd.GetUnlockedFoodCount();
            total = 24;
            m_FoodUnlockDetail.text = GetPercentString(current, total);
            m_FoodUnlockBar.fillAmount = GetPercentAmount(current, total);

            current = spd.GetUnlockedKnifeCount();
            total = 24;
            m_KnifeUnlockDetail.text = GetPercentString(current, total);
            m_KnifeUnlockBar.fillAmount = GetPercentAmount(current, total);

            current = spd.GetUnlockedTableCount();
            total = 21;
            m_TableUnlockDetail.text = GetPercentString(current, total);
            m_TableUnlockBar.fillAmount = GetPercentAmount(current, total);

            current = pid.prestigeLevel;
            total = 13;
            m_ResetTimeDetail.text = GetPercentString(current, total);
            m_ResetTimeBar.fillAmount = GetPercentAmount(current, total);

            current = pid.foodValuelLevel;
            total = 2500;
            m_FoodLevelDetail.text = GetPercentString(current, total);
            m_FoodLevelBar.fillAmount = GetPercentAmount(current, total);

            current = pid.knifeCriticLevel;
            total = 1500;
            m_CriticRateLevelDetail.text = GetPercentString(current, total);
            m_CriticRateLevelBar.fillAmount = GetPercentAmount(current, total);

            current = pid.criticValueLevel;
            total = 1500;
            m_CriticValueLevelDetail.text = GetPercentString(current, total);
            m_CriticValueLevelBar.fillAmount = GetPercentAmount(current, total);

            current = pid.offlineTimeLevel;
            total = 2000;
            m_OfflineLevelDetail.text = GetPercentString(current, total);
            m_OfflineLevelBar.fillAmount = GetPercentAmount(current, total);

            current = pid.knifeSpeedLevel;
            total = 50;
            m_AutoCutLevelDetail.text = GetPercentString(current, total);
            m_AutoCutLevelBar.fillAmount = GetPercentAmount(current, total);

        }

        /// <summary>
        /// Despite its name, this returns a fraction string such as "45/50", not a percent.
        /// </summary>
        public string GetPercentString(int current, int total)
        {
            return current.ToString() + "/" + total.ToString();
        }

        /// <summary>
        /// Float division avoids integer truncation: 45 and 50 give 0.9 rather than 0. A current
        /// value above total yields more than 1, which Image.fillAmount clamps to 1. Every total
        /// RefreshDataContent passes is non-zero.
        /// </summary>
        public float GetPercentAmount(int current, int total)
        {
            return (float)current / (float)total;
        }
    }
}
