/*
 * Shows either a prompt or a countdown with a progress bar for the knife's auto-cut, polling
 * WorldController every frame once Init has been called. A remaining time of zero or less shows
 * the prompt. A positive time shows the countdown text and fills the bar with the reported
 * percentage.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class KnifeActiveTip : MonoBehaviour
    {
        [SerializeField] private GameObject m_ActiveTipObj;
        [SerializeField] private GameObject m_ActiveProgressObj;
        [SerializeField] private Image m_ActiveProgressBar;
        [SerializeField] private Text m_ActiveTipText;
        [SerializeField] private Text m_ActiveTimeLeftText;

        /// <summary>
        /// Update does nothing until Init sets this.
        /// </summary>
        private bool m_IsInited = false;

        public void Init()
        {
            m_IsInited = true;
        }
        /// <summary>
        /// Update calls these switches every frame, so the activeSelf checks skip SetActive when
        /// nothing has changed.
        /// </summary>
        public void ShowActiveTip()
        {
            if (!m_ActiveTipObj.activeSelf)
            {
                m_ActiveTipObj.SetActive(true);
            }
            
            if (m_ActiveProgressObj.activeSelf)
            {
                m_ActiveProgressObj.SetActive(false);
            }
        }

        public void ShowActiveProgress()
        {
            if (m_ActiveTipObj.activeSelf)
            {
                m_ActiveTipObj.SetActive(false);
            }

            if (!m_ActiveProgressObj.activeSelf)
            {
                m_ActiveProgressObj.SetActive(true);
            }
        }

        private void Update()
        {
            if (!m_IsInited)
            {
                return;
            }

            float autoCutTime = TSingleton<WorldController>.S.GetKnifeAutoCutTime();
            if (autoCutTime <= 0)
            {
                ShowActiveTip();
                return;
            }

            ShowActiveProgress();
            // Precision drops as the time grows: 3.456 shows as "3.46", 42.37 as "42.4", and 123.9
            // is truncated to "123".
            if (autoCutTime < 10)
            {
                m_ActiveTimeLeftText.text = autoCutTime.ToString("F2");
            }
            else if (autoCutTime >= 10 && autoCutTime < 100)
            {
                m_ActiveTimeLeftText.text = autoCutTime.ToString("F1");
            }
            else
            {
                m_ActiveTimeLeftText.text = ((int)autoCutTime).ToString();
            }
            m_ActiveProgressBar.fillAmount = TSingleton<WorldController>.S.GetKnifeAutoCutTimePercent();
        }
    }
}
