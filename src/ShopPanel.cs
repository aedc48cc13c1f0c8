/*
 * Animated shop panel that switches between food, knife and board tabs with three toggles and
 * shows the player's coin and diamond counts. OnUIInit wires buttons and toggles once and
 * initialises all three tabs. Each open refreshes the currency labels, registers for coin and
 * diamond change events, broadcasts OnShopPanelOpen and records the selected food id. When the
 * hide animation finishes, the events are unregistered, OnShopPanelClose is broadcast, and
 * OnChangeFood is sent only if the selected food differs from the one recorded at open.
 */
using UnityEngine.UI;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShopPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_CloseBtn;

        [SerializeField]
        private Text m_TextCoinNum;

        [SerializeField]
        private Text m_TextDiamondNum;

        [SerializeField]
        private Toggle m_ToggleFood;
        
        [SerializeField]
        private Toggle m_ToggleKnife;

        [SerializeField]
        private Toggle m_ToggleBoard;

        [SerializeField]
        private Text m_TextFood;

        [SerializeField]
        private Text m_TextKnife;
        
        [SerializeField]
        private Text m_TextBoard;

        [SerializeField]
        private FoodTab m_FoodTab;
        
        [SerializeField]
        private KnifeTab m_KnifeTab;

        [SerializeField]
        private BoardTab m_BoardTab;

        /// <summary>
        /// Selected food id recorded at each open, compared on close to decide whether OnChangeFood
        /// is sent.
        /// </summary>
        private int m_LastSelectedFoodId;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            m_TextFood.text = TDLanguageTable.Get("shop_tab1");
            m_TextKnife.text = TDLanguageTable.Get("shop_tab2");
            m_TextBoard.text = TDLanguageTable.Get("shop_tab3");

            // The close button plays its sound, then starts the hide animation. Cleanup waits for
            // OnPanelHideComplete.
            m_CloseBtn.onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_Close");
                HideSelfWithAnim();
            });

            // The click sound plays only when a toggle turns on, so a tab switch that turns one
            // toggle off and another on plays a single click.
            m_ToggleFood.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                    m_FoodTab.gameObject.SetActive(true);
                }
                else
                {
                    m_FoodTab.gameObject.SetActive(false);
                }
            });
            
            m_ToggleKnife.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                    m_KnifeTab.gameObject.SetActive(true);
                }
                else
                {
                    m_KnifeTab.gameObject.SetActive(false);
                }
            });

            m_ToggleBoard.onValueChanged.AddListener((isOn) =>
            {
                if (isOn)
                {
                    TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                    m_BoardTab.gameObject.SetActive(true);
                }
                else
                {
                    m_BoardTab.gameObject.SetActive(false);
                }
            });

            // All three tabs are initialised while still active, before two of them are hidden.
            m_FoodTab.Init();
            m_KnifeTab.Init();
            m_BoardTab.Init();

            // Knife and board tabs start hidden, and the food tab keeps the active state it has in
            // the scene.
            m_KnifeTab.gameObject.SetActive(false);
            m_BoardTab.gameObject.SetActive(false);
        }

        private void RefreshDiamondText()
        {
            m_TextDiamondNum.text = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum().ToString();
        }

        private void RefreshCoinText()
        {
            // Coins go through StringHelper.MinifyFormat, while diamonds above use the plain
            // ToString value.
            m_TextCoinNum.text = StringHelper.MinifyFormat(TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum());
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            RefreshCoinText();
            RefreshDiamondText();
            // Registered on every open and unregistered on hide complete, so the handler is
            // attached once per open period.
            RegisterEvents();
            TSingleton<EventSystem>.S.Send(EventID.OnShopPanelOpen);
            // For example, if food 3 is selected here and the player picks 5, OnChangeFood is sent
            // on close. If they pick 5 and then 3 again, it is not.
            m_LastSelectedFoodId = TSingleton<GameDataMgr>.S.GetShopData().curSelectedFoodId;
        }

        protected override void OnPanelHideComplete()
        {
            // Unregistering first keeps currency events from updating the labels of a panel that
            // is closing.
            UnregisterEvents();
            
            TSingleton<EventSystem>.S.Send(EventID.OnShopPanelClose);
            base.OnPanelHideComplete();
            CloseSelfPanel();
            // Compares the selection at close time with the value recorded at open, so changes in
            // between collapse into at most one event.
            if (TSingleton<GameDataMgr>.S.GetShopData().curSelectedFoodId != m_LastSelectedFoodId)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnChangeFood, ShopItemType.Food);
            }
        }

        private void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnAddCoinNum, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnAddDiamondNum, HandleEvent);
        }

        private void UnregisterEvents()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddCoinNum, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddDiamondNum, HandleEvent);
        }

        /// <summary>
        /// Event ids other than the two registered ones are ignored.
        /// </summary>
        private void HandleEvent(int id, params object[] param)
        {
            switch ((EventID)id)
            {
                case EventID.OnAddCoinNum:
                    RefreshCoinText();
                    break;
                case EventID.OnAddDiamondNum:
                    RefreshDiamondText();
                    break;
            }
        }
    }
}
