/*
 * Offers a box reward in exchange for watching a rewarded ad. Clicking the ad button logs an
 * analytics event and, if an ad is ready, shows one. OnAdComplete hides the panel whatever the
 * result; on a successful rewarded view it also raises the ad counters and opens EffectActivePanel
 * announcing the diamond reward. The diamonds are added only when the trail effect started from
 * that panel's callback finishes. Close, cancel and the back key just hide the panel, which closes
 * after its hide animation.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class FlyBoxRewardPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_RewardIcon;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescribeText;
        [SerializeField]
        private Text m_CancelText;
        [SerializeField]
        private Text m_AdBtnText;
        [SerializeField]
        private Text m_GoldText;
        [SerializeField]
        private Button m_AdBtn;
        [SerializeField]
        private Button m_CancelBtn;
        [SerializeField]
        private Button m_CloseBtn;

        /// <summary>
        /// Used both in the description text and as the amount credited; with 100, the text shows
        /// 100 and 100 diamonds are added.
        /// </summary>
        private int m_RewardDiamond = 100;
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_TitleText.text = "宝箱";
            m_CancelText.text = "放弃";
            m_AdBtnText.text = "好的";

            m_CloseBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close", false, null, -1);
                HideSelfWithAnim();
            });

            m_CancelBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close", false, null, -1);
                HideSelfWithAnim();
            });

            m_AdBtn.onClick.AddListener(() =>
            {
                // The click is logged before the readiness check, so it is recorded even when no
                // ad is ready and nothing is shown.
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("c_click_ad", "ADMonsterBox");
                if(TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick", false, null, -1);
                    AdDisplayer.Builder()
                                .SetForceShow(true)
                                .SetOnAdShowResultCallback((isAdShowSuccess, isRewardSuccess, isClick, rewardId) => OnAdComplete(isAdShowSuccess, isRewardSuccess, isClick, rewardId))
                                .SetPlacementID("MainReward")
                                .Show("ADFlyBox");
                }
            });
        }

        //广告回调
        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // Hides on every callback, including failed or unrewarded views, so a failed ad also
            // ends this offer.
            HideSelfWithAnim();
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                // 弹起特效展示面板
                Vector3 pos = transform.position;

                // The payload is a ConfirmPanelData: empty background name, content image key,
                // localized title, a description formatted with m_RewardDiamond and a localized
                // button text. The lambda fills its closeCallback slot, and no confirm callback is
                // given.
                TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.EffectActivePanel, null, new ConfirmPanelData("",
                    "effect_active_diamond",
                    TDLanguageTable.Get("effect_active_diamond_title"), string.Format(TDLanguageTable.Get("effect_active_diamond_detail"), m_RewardDiamond),
                    TDLanguageTable.Get("description"), () =>
                    {
                        // pos was read from this panel's transform when the callback ran, so the
                        // trail starts there. Crediting the diamonds waits for the effect's
                        // completion callback.
                        TMonoSingleton<EffectMgr>.S.ShowRewardTrailEffect("DiamondEffect", pos, TMonoSingleton<EffectMgr>.S.diamondPos, () =>
                       {
                           TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(this.m_RewardDiamond);
                       });
                    }));

            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            this.OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            if (args != null)
            {
                _ = args[0];
            }

        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            
            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key acts like the close button, but without the close sound.
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS;
        }

    }

}
