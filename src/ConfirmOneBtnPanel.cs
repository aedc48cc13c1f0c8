/*
 * Shows a one-button confirm dialog whose images, texts and callbacks come from a ConfirmPanelData
 * passed as the first open argument. OnPanelOpen stores the confirm callback in a field and hands
 * the data to Refresh, which fills the UI and rewires both buttons. Either button starts the hide
 * animation, and the panel is closed only once that animation completes. OnClose then drops the
 * stored confirm callback.
 */
using Ixberex;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ConfirmOneBtnPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_BgImage;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private Text m_DescriptionText;
        [SerializeField]
        private Image m_ContentImage;
        [SerializeField]
        private Button m_CloseBtn;
        [SerializeField]
        private Button m_ConfirmBtn;

        /// <summary>
        /// Set from the data on each open and cleared in OnClose, so a confirm click after close
        /// invokes nothing.
        /// </summary>
        private Action m_ConfirmDelegate;
        protected override void OnUIInit()
        {
            base.OnUIInit();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            // args[0] must be a ConfirmPanelData; the explicit cast throws for any other type.
            ConfirmPanelData panelData = (ConfirmPanelData)args[0];
            m_ConfirmDelegate = panelData.confirmCallback;
            Refresh(panelData);
        }

        protected override void OnPanelShowComplete()
        {
            base.OnPanelShowComplete();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The button handlers only call HideSelfWithAnim, so the panel is actually closed
            // here, after the hide animation has finished.
            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_ConfirmDelegate = null;
        }

        void Refresh(ConfirmPanelData data)
        {
            // An empty or null name keeps the image's current sprite instead of loading a new one.
            if (!string.IsNullOrEmpty(data.bgImageName))
            {
                m_BgImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(data.bgImageName);
            }

            if (!string.IsNullOrEmpty(data.contentImageName))
            {
                m_ContentImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(data.contentImageName);
            }
            
            m_TitleText.text = data.titleText;
            m_DescriptionText.text = data.descriptionText;

            // Refresh runs on every open, so listeners are cleared first; otherwise reopening
            // would stack handlers and one click would fire the callbacks several times.
            m_CloseBtn.onClick.RemoveAllListeners();
            m_CloseBtn.onClick.AddListener(() =>
           {
               // The close callback is captured straight from this data object, while confirm goes
               // through m_ConfirmDelegate; only the close path plays the close sound.
               data.closeCallback?.Invoke();
               TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close", false, null, -1);
               HideSelfWithAnim();
           });

            m_ConfirmBtn.onClick.RemoveAllListeners();
            m_ConfirmBtn.onClick.AddListener(() =>
           {
               m_ConfirmDelegate?.Invoke();

               HideSelfWithAnim();
           });
        }

        void HandleEvent(int id, params object[] param)
        {
            
        }
    }
    /// <summary>
    /// Both callbacks are optional, and a null one is skipped by the null-conditional invoke in the
    /// button handlers.
    /// </summary>
    public class ConfirmPanelData{
        public string bgImageName = string.Empty;
        public string titleText = string.Empty;
        public string descriptionText = string.Empty;
        public string contentImageName = string.Empty;
        public string btnText = string.Empty;
        public Action closeCallback = null;
        public Action confirmCallback = null;
        public ConfirmPanelData(string bgImageName, string contentImageName, string titleText, string descriptionText, string btnText = "", Action closeCallback = null, Action confirmCallback = null)
        {
            this.bgImageName = bgImageName;
            this.contentImageName = contentImageName;
            this.titleText = titleText;
            this.descriptionText = descriptionText;
            this.btnText = btnText;
            this.closeCallback = closeCallback;
            this.confirmCallback = confirmCallback;
        }
    }
}
