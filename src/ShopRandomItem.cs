/*
 * The "random" entry of the food or knife shop tab. It uses a fixed item id, 1000 for food and
 * 2000 for knife, as its selection value in ShopData. The entry shows its in-use object when the
 * current selection in its category equals that id, and its use object otherwise. Either button
 * selects that id, sets the random flag, broadcasts OnNewItemSelected and refreshes. Every
 * instance listens for that event, re-reads the selection for its own category and refreshes, so
 * the random entries of both tabs stay in step with other choices.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class ShopRandomItem : MonoBehaviour
    {
        [SerializeField]
        private Text m_randomText;
        [SerializeField]
        private Text m_inUseText;

        public enum RandomType
        {
            FoodRandom,
            KnifeRandom
        }
        [SerializeField]
        private RandomType m_randomType;

        [SerializeField]
        private Button m_useBtn;
        [SerializeField]
        private Button m_iconBtn;
        [SerializeField]
        private GameObject m_InUseObj;
        [SerializeField]
        private GameObject m_UseObj;

        /// <summary>
        /// Last known selected id for this entry's category, compared with m_RandomItemId in
        /// Refresh.
        /// </summary>
        private int m_currentID;
        private int m_RandomItemId;

        private ShopData m_shopData;

        void Start()
        {
            Init();
        }


        /// <summary>
        /// Reads ShopData and the current selection before the first Refresh, so the initial in-use
        /// state reflects saved data.
        /// </summary>
        void Init()
        {
            m_randomText.text = TDLanguageTable.Get("shop_random");
            m_inUseText.text = TDLanguageTable.Get("shop_inuse");

            m_shopData = TSingleton<GameDataMgr>.S.GetShopData();
            
            switch (m_randomType)
            {
                case RandomType.FoodRandom:
                    m_RandomItemId = 1000;
                    m_currentID = m_shopData.curSelectedFoodId;
                    break;
                case RandomType.KnifeRandom:
                    m_RandomItemId = 2000;
                    m_currentID = m_shopData.curSelectedKnifeId;
                    break;
            }
            Refresh();
            m_useBtn.onClick.AddListener(()=>
            {
                RandomButtonClick();
            });
            m_iconBtn.onClick.AddListener(()=>
            {
                RandomButtonClick();
            });

            // Registered here and unregistered in OnDestroy, so the listener lives as long as this
            // object.
            TSingleton<EventSystem>.S.Register(EventID.OnNewItemSelected, HandleEvent);
        }

        void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNewItemSelected, HandleEvent);
        }

        /// <summary>
        /// The two objects are always set as opposites, so exactly one of them is visible.
        /// </summary>
        void Refresh()
        {
            m_InUseObj.SetActive(m_RandomItemId == m_currentID);
            m_UseObj.SetActive(!(m_RandomItemId == m_currentID));
        }
        /// <summary>
        /// The selection is re-read rather than assumed to be random, because the event is also
        /// raised when another item is chosen.
        /// </summary>
        private void HandleEvent(int key, params object[] param)
        {
            switch ((EventID) key)
            {
                case EventID.OnNewItemSelected:
                    if (m_randomType == RandomType.FoodRandom)
                    {
                     m_currentID = m_shopData.curSelectedFoodId;   
                    }
                    else if (m_randomType == RandomType.KnifeRandom)
                    {
                        m_currentID = m_shopData.curSelectedKnifeId;
                    }
                    Refresh();
                    break;
            }
        }
        /// <summary>
        /// Selects the random id through ShopData, then sets the category's random flag, then
        /// notifies listeners.
        /// </summary>
        void RandomButtonClick()
        {
            if (m_randomType == RandomType.FoodRandom)
            {
                m_shopData.OnFoodSelected(m_RandomItemId);
                m_shopData.selectRandomFood = true;
            }
            else if (m_randomType == RandomType.KnifeRandom)
            {
                m_shopData.OnKnifeSelected(m_RandomItemId);
                m_shopData.selectRandomKnife = true;
            }
            TSingleton<EventSystem>.S.Send(EventID.OnNewItemSelected, ShopItemType.Food);
            
            Refresh();
            
        }
    }
}
