using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// A short message: shows the text it is opened with, then closes itself.
    /// </summary>
    public class ToastPanel : AbstractPanel
    {
        [SerializeField]
        private Text m_Text;

        private float m_CloseTime;

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_Text.text = (string)args[0];
            m_CloseTime = Time.time + 1.5f;
        }

        private void Update()
        {
            if (Time.time >= m_CloseTime)
            {
                CloseSelfPanel();
            }
        }
    }
}
