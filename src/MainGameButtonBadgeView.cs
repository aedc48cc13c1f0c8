/*
 * Greys or whitens a badge button's background to show whether it is locked.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using UnityEngine;
    using UnityEngine.UI;
    
    public class MainGameButtonBadgeView : MainGameButtonView
    {
        [SerializeField] private Image m_BgImg;
        private bool m_Unlocked;

        /// <summary>
        /// Unlocking latches: once m_Unlocked is true, later calls are ignored until ResetUnlock
        /// clears it and greys the background again.
        /// </summary>
        public void RefreshUnlock(bool unlock)
        {
            if(m_Unlocked)
                return;

            m_Unlocked = unlock;

            if (unlock)
                m_BgImg.color = Color.white;
            else
            {
                m_BgImg.color = Color.gray;    
            }
        }

        public void ResetUnlock()
        {
            m_Unlocked = false;
            m_BgImg.color = Color.gray;    
        }
    }
}
