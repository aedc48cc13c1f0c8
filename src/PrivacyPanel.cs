/*
 * Shows one of two privacy texts, chosen by the serialized m_PrivacyType each time the panel
 * opens, and closes the panel when OK is pressed.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class PrivacyPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnOk;
        [SerializeField] private PrivacyType m_PrivacyType;
        [SerializeField] private Text m_TxtGarveren;
        [SerializeField] private Text m_TxtWebeye;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnOk.onClick.AddListener(CloseSelfPanel);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            switch (m_PrivacyType)
            {
                // The default label shares this branch, so any unlisted enum value shows the
                // Garveren text and hides the other.
                case PrivacyType.Garveren:
                default:
                    m_TxtWebeye.gameObject.SetActive(false);
                    m_TxtGarveren.gameObject.SetActive(true);
                    break;
                case PrivacyType.WebEye:
                    m_TxtWebeye.gameObject.SetActive(true);
                    m_TxtGarveren.gameObject.SetActive(false);
                    break;
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
        }
    }

    public enum PrivacyType
    {
        Garveren = 0,
        WebEye,
    }
}
