/*
 * Displays the daily buff. Fixed localized labels are set once in OnUIInit, while the icon, unlock
 * condition and buff text are read from DailyBuffMgr on every open, so they match the current
 * buff. The confirm button only starts the hide animation, and the panel closes when that
 * animation completes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class DailyBuffPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DetailText;
        [SerializeField]
        private Text m_TipText;
        [SerializeField]
        private Text m_SmallTipText;
        [SerializeField]
        private Text m_ConfirmText;
        [SerializeField]
        private Button m_ConfirmBtn;

        [SerializeField]
        private Image m_Icon;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_TitleText.text = TDLanguageTable.Get("dailybuff_title");
            m_ConfirmText.text = TDLanguageTable.Get("dailybuff_btn");
            m_SmallTipText.text = TDLanguageTable.Get("dailybuff_tip");

            m_ConfirmBtn.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });

        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // The sprite name is "buff_icon_" followed by the string form of the buff enum and
            // then the buff value string, with no separator between them.
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("buff_icon_" + TSingleton<DailyBuffMgr>.S.GetBuffEnum + TSingleton<DailyBuffMgr>.S.GetBuffValueStr);

            // The required ad count fills the single format placeholder of the localized condition
            // text.
            m_TipText.text = string.Format(TDLanguageTable.Get("dailybuff_activecondition"),
                TSingleton<DailyBuffMgr>.S.GetUnlcokAdCount);

            m_DetailText.text = TSingleton<DailyBuffMgr>.S.GetBuffContent;

        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            
            CloseSelfPanel();
        }
    }
}
