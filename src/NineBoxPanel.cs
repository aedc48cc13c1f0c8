/*
 * Runs a nine-box pick game in which picks are grouped in rounds of three and a rewarded ad
 * unlocks each further round. Each NineBoxItem receives this panel at init. Every open resets the
 * public count, index and noItem fields, the items, the key images, the ad button and the close
 * button. RefreshData reacts to count: after the third and sixth pick it locks the items and swaps
 * the keys for the ad offer, and from the ninth on it shows the close button. A rewarded ad
 * unlocks the items and restores three unlit key slots.
 */
using DG.Tweening;
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class NineBoxPanel : AbstractAnimPanel
    {
        public bool noItem = false;

        [SerializeField]
        List<NineBoxItem> m_Items;

        [SerializeField]
        Button m_CloseBtn;
        [SerializeField]
        Button m_NoThxBtn;
        [SerializeField]
        Button m_AdBtn;

        [SerializeField]
        Image[] m_KeyImgs;

        [SerializeField]
        Transform m_AdBtnRoot;

        [SerializeField]
        Text m_AdText;
        [SerializeField]
        Text m_AdTipText;
        [SerializeField]
        Text m_NoThxText;
        [SerializeField]
        Text m_TitleText;
        [SerializeField]
        Text m_CloseText;

        /// <summary>
        /// Zeroed on open and read by RefreshData and the ad button's analytics; nothing in this
        /// class increments it.
        /// </summary>
        public int count = 0;

        /// <summary>
        /// Recomputed by RefreshData as 1 + count / 3, the round of three picks now in play.
        /// </summary>
        public int index = 1;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            // The ad button always shows the fixed text "+3", not a localized string.
            m_AdText.text = "+3";
            m_NoThxText.text = TDLanguageTable.Get("common_noad");
            m_CloseText.text = TDLanguageTable.Get("common_noad");
            m_AdTipText.text = TDLanguageTable.Get("Ad_Tip");
            m_TitleText.text = TDLanguageTable.Get("ninebox_title");

            // Close and no-thanks both close the panel at once, without the hide animation.
            m_CloseBtn.onClick.AddListener(() =>
            {
                CloseSelfPanel();
            });

            m_NoThxBtn.onClick.AddListener(() =>
            {
                CloseSelfPanel();
            });

            m_AdBtn.onClick.AddListener(() =>
            {
                // Logs count / 3 before the readiness check, for example 1 after three picks and 2
                // after six.
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("NineBoxExtra", (count / 3).ToString());
                if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");

                    AdDisplayer.Builder()
                        .SetForceShow(true)
                        .SetOnAdShowResultCallback(OnAdComplete)
                        .SetPlacementID("MainReward")
                        .Show("NineBox");
                }
            });

            // Gives each item a reference back to this panel.
            for (int i = 0; i < m_Items.Count; i++)
            {
                m_Items[i].Init(this);
            }
        }
        void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);

                // Hides the ad offer and unlocks every item for the next round of picks.
                m_AdBtnRoot.localScale = Vector3.zero;

                for (int i = 0; i < m_Items.Count; i++)
                {
                    m_Items[i].SetBtn(true);
                }

                // Brings back the three key slots with each image off, so RefreshData can light
                // them one per pick.
                for (int i = 0; i < 3; i++)
                {
                    m_KeyImgs[i].transform.parent.localScale = Vector3.one;
                    m_KeyImgs[i].enabled = false;
                }
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);

            // The ad button and close button start hidden; RefreshData shows them when count
            // reaches 3 or 6, or at least 9.
            m_AdBtnRoot.localScale = Vector3.zero;
            m_CloseBtn.transform.localScale = Vector3.zero;
            index = 1;
            count = 0;
            noItem = false;

            for (int i = 0; i < 3; i++)
            {
                m_KeyImgs[i].enabled = false;
            }

            for (int i = 0; i < m_Items.Count; i++)
            {
                m_Items[i].Reset();
            }
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();

            CloseSelfPanel();
        }

        public void RefreshData()
        {
            // After the third and sixth pick, the items are locked and the key slots hidden until
            // OnAdComplete restores them.
            if(count == 3 || count == 6)
            {
                m_AdBtnRoot.localScale = Vector3.one;
                for(int i = 0; i < m_Items.Count; i++)
                {
                    m_Items[i].SetBtn(false);
                }

                for(int i = 0; i < 3; i++)
                {
                    m_KeyImgs[i].transform.parent.localScale = Vector3.zero;
                }
            }
            else if(count >= 9)
            {
                // From the ninth pick on, the close button becomes visible.
                m_CloseBtn.transform.localScale = Vector3.one;
            }

            // Lights the key for the current pick: counts 1, 2 and 3 light slots 0, 1 and 2, and
            // count 4 starts again at slot 0; count must be at least 1 here.
            m_KeyImgs[(count-1)%3].enabled = true;

            // For example, count 2 gives 1, count 3 gives 2 and count 9 gives 4.
            index = 1 + count / 3;
        }
    }
}
