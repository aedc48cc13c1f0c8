/*
 * Runs the prize-wheel panel. At setup it creates a WheelController bound to m_View and this
 * panel, fills in the localized texts and wires the two buttons. On each open it hides the
 * no-thanks button and starts a two-second reveal. It then resets the controller's ad count and
 * redraws. Spinning starts only from a rewarded ad, whose result goes to
 * m_Controller.OnAdComplete. Hiding with the animation ends in CloseSelfPanel.
 */
using System.Collections;
using DG.Tweening;
using HyperCasualGame.UI;
using Ixberex;
using QSimpleEvSystem;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelPanelNew : AbstractAnimPanel
    {
        [SerializeField]
        private WheelView m_View;

        [SerializeField]
        private Button m_NoThxBtn;

        [SerializeField]
        private Button m_WheelBgBtn;

        [SerializeField]
        private Text m_NoThxText;

        [SerializeField]
        private Text m_AdBtnText;

        [SerializeField]
        private Text m_AdTipText;

        [SerializeField]
        private SetEffectOrder m_Effect;

        private PlayerInfoData m_Data;

        private WheelController m_Controller;

        /// <summary>
        /// m_Data and m_Controller are created here, and every later handler and OnPanelOpen uses
        /// m_Controller.
        /// </summary>
        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_Data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();

            m_Controller = new WheelController();
            m_Controller.Init(m_View);
            m_Controller.SetPanel(this);

            m_AdBtnText.text = TDLanguageTable.Get("lucky_adbtn");
            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");

            // The no-thanks button sends OnNoThxBtnClicked and plays the hide animation.
            // OnPanelHideComplete then closes the panel.
            m_NoThxBtn.onClick.AddListener(() =>
            {
                SendEvent(EventID.OnNoThxBtnClicked);
                HideSelfWithAnim();
            });

            m_WheelBgBtn.onClick.AddListener(() =>
                {
                    // Taps during a spin are ignored, so a rotation in progress cannot start a
                    // second ad.
                    if (m_Controller.IsRotating)
                    {
                        return;
                    }

                    // If no ad is ready, the tap does nothing and the button stays interactable.
                    if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                    {
                        // The button is disabled before the ad is shown, so repeated taps cannot
                        // open another ad while this one runs.
                        m_WheelBgBtn.interactable = false;
                        TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

                        AdDisplayer.Builder()
                            .SetForceShow(true)
                            .SetOnAdShowResultCallback(m_Controller.OnAdComplete)
                            .SetPlacementID("MainReward")
                            .Show("AdWheel");
                    }
                }
            );
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            // The button starts hidden on every open, and ShowNoThanksBtn decides whether it
            // appears.
            m_NoThxBtn.gameObject.SetActive(false);
            StartCoroutine(ShowNoThanksBtn());
            // The ad count is set back to 1 on every open, before RefreshUI redraws the wheel.
            m_Controller.AdCount = 1;
            m_Controller.RefreshUI();
            // The effect's sorting order is refreshed 0.1 seconds after opening rather than right
            // away.
            this.GetComponent<MonoBehaviour>().CallWithDelay(() => { m_Effect.RefreshSortingOrder(); }, 0.1f);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        void HandleEvent(int id, params object[] param)
        {
            EventID evId = (EventID)id;

            switch (evId)
            {
                case EventID.OnNoThxBtnClicked:
                    break;
            }
        }

        void RefreshUI()
        {
        }

        void ShowNoThxBtn()
        {
            m_NoThxBtn.transform.localScale = Vector3.zero;

            this.CallWithDelay(() =>
            {
                if (!m_Controller.IsRotating)
                {
                    m_NoThxBtn.transform.localScale = Vector3.one;
                }
            }, 2.0f);
        }

        /// <summary>
        /// The spin state is checked only once, at two seconds. If the wheel is rotating then, the
        /// button stays hidden for the rest of this opening.
        /// </summary>
        IEnumerator ShowNoThanksBtn()
        {
            yield return new WaitForSeconds(2f);
            if (!m_Controller.IsRotating)
                m_NoThxBtn.gameObject.SetActive(true);
        }
    }
}
