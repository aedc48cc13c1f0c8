/*
 * Holds the UI references for one shop entry and switches it between four display states: locked,
 * selected, unbought and bought. Each property below reads or writes its serialized field
 * directly, with no checks and no redraw. Each Set method sets the icon tint and activates exactly
 * one of the four state objects, LockedObj, InUsingObj, BuyObj or BoughtObj, hiding the other
 * three. The states replace each other, so calling a Set method fully resets what an earlier one
 * showed. Labels, price text and lock tip are exposed for other code to fill and are not changed
 * by the state methods here.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace SydaTia.Game
{
    public class ShopItemView : MonoBehaviour
    {
        [SerializeField]
        private Image m_ItemIcon;

        [SerializeField]
        private Text m_NameText;

        [SerializeField]
        private GameObject m_BuyObj;

        [SerializeField]
        private GameObject m_InUsingObj;

        [SerializeField]
        private GameObject m_BoughtObj;

        [SerializeField]
        private GameObject m_LockedObj;

        [SerializeField] 
        private Button m_BuyBtn;
        
        [SerializeField] 
        private Button m_UseBtn;

        [SerializeField]
        private TextMeshProUGUI m_PriceText;
        
        [SerializeField] 
        private Image m_BuyIcon;

        [SerializeField]
        private Text m_InUsingText;
        
        [SerializeField]
        private Text m_BoughtText;

        [SerializeField]
        private Text m_LockTipText;

        [SerializeField]
        private Image m_LockIcon;
        
        /// <summary>
        /// Defaults to -1 until set in the inspector or through the ItemId property.
        /// </summary>
        [SerializeField]
        private int m_ItemId = -1;

        /// <summary>
        /// Like every property in this class, the setter only swaps the reference and does not move
        /// or restyle the existing UI element.
        /// </summary>
        public Image ItemIcon
        {
            get
            {
                return m_ItemIcon;
            }
            set
            {
                m_ItemIcon = value;
            }
        }

        public Text NameText
        {
            get
            {
                return m_NameText;
            }
            set
            {
                m_NameText = value;
            }
        }

        public GameObject BuyObj
        {
            get
            {
                return m_BuyObj;
            }
            set
            {
                m_BuyObj = value;
            }
        }

        public GameObject InUsingObj
        {
            get
            {
                return m_InUsingObj;
            }
            set
            {
                m_InUsingObj = value;
            }
        }

        public GameObject BoughtObj
        {
            get
            {
                return m_BoughtObj;
            }
            set
            {
                m_BoughtObj = value;
            }
        }

        public Button BuyBtn
        {
            get
            {
                return m_BuyBtn;
            }
            set
            {
                m_BuyBtn = value;
            }
        }

        public TextMeshProUGUI PriceText
        {
            get
            {
                return m_PriceText;
            }
            set
            {
                m_PriceText = value;
            }
        }

        public Image BuyIcon
        {
            get
            {
                return m_BuyIcon;
            }
            set
            {
                m_BuyIcon = value;
            }
        }

        public Text InUsingText
        {
            get
            {
                return m_InUsingText;
            }
            set
            {
                m_InUsingText = value;
            }
        }

        public Text BoughtText
        {
            get
            {
                return m_BoughtText;
            }
            set
            {
                m_BoughtText = value;
            }
        }

        /// <summary>
        /// Setting the id does not change what the entry shows, because no state method reads it.
        /// </summary>
        public int ItemId
        {
            get
            {
                return m_ItemId;
            }
            set
            {
                m_ItemId = value;
            }
        }

        public Button UseBtn
        {
            get
            {
                return m_UseBtn;
            }
            set
            {
                m_UseBtn = value;
            }
        }
        
        public GameObject LockedObj
        {
            get
            {
                return m_LockedObj;
            }
            set
            {
                m_LockedObj = value;
            }
        }

        public Text LockTip
        {
            get
            {
                return m_LockTipText;
            }
            set
            {
                m_LockTipText = value;
            }
        }
        
        public Image LockIcon
        {
            get
            {
                return m_LockIcon;
            }
            set
            {
                m_LockIcon = value;
            }
        }
        
        /// <summary>
        /// The icon is tinted grey: each RGB channel is 140/255, about 0.55, and alpha is 1 because
        /// the three-argument Color constructor sets it that way.
        /// </summary>
        public void SetLocked()
        {
            ItemIcon.color = new Color(140f / 255f, 140f / 255f, 140f / 255f);

            // Only the locked object stays visible, so no buy or in-use control is shown for a
            // locked item.
            LockedObj.SetActive(true);
            InUsingObj.SetActive(false);
            BuyObj.SetActive(false);
            BoughtObj.SetActive(false);
        }

        /// <summary>
        /// The tint is reset to white so that grey left by an earlier SetLocked does not remain on
        /// a selected item.
        /// </summary>
        public void SetSelected()
        {
            ItemIcon.color = Color.white;

            InUsingObj.SetActive(true);
            BuyObj.SetActive(false);
            BoughtObj.SetActive(false);
            LockedObj.SetActive(false);
        }

        /// <summary>
        /// This is the only state that shows BuyObj, so the buy controls appear only here.
        /// </summary>
        public void SetUnBought()
        {
            ItemIcon.color = Color.white;

            InUsingObj.SetActive(false);
            BuyObj.SetActive(true);
            BoughtObj.SetActive(false);
            LockedObj.SetActive(false);
        }

        /// <summary>
        /// Bought but not selected: BoughtObj is shown, and InUsingObj is kept for the selected
        /// state.
        /// </summary>
        public void SetBought()
        {
            ItemIcon.color = Color.white;

            InUsingObj.SetActive(false);
            BuyObj.SetActive(false);
            BoughtObj.SetActive(true);
            LockedObj.SetActive(false);
        }
    }
}
