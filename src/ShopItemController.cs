/*
 * Controls one shop entry (board, food or knife): it decides whether the item shows as locked,
 * purchasable, bought or selected, and handles buying with gold, diamonds or rewarded ads. The
 * constructor grants items that are free, or whose lifetime ad requirement is already met. Init
 * then fills the view, wires the icon, buy and use buttons, and registers for events. Selecting an
 * item broadcasts OnNewItemSelected so the other entries redraw. Release must be called to remove
 * the event handlers.
 */
using Ixberex;
using RSG;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game {
    public class ShopItemController : IEntityController
    {
        private int m_ItemId;
        private ShopItemType m_ItemType;
        private ShopItemView m_View;
        private ShopItemData m_Data;
        /// <summary>
        /// Read from the config table once in the constructor; it decides which purchase path the
        /// buy button takes.
        /// </summary>
        private ShopItemCostType m_CostType;
        private bool m_IsLocked; // 是否被限制了解锁（目前是prestige）

        /// <summary>
        /// Free items are marked bought as soon as the player's prestige level reaches the item's
        /// unlock prestige. TotalAD food and knife items are marked bought when the lifetime ad
        /// count already meets the price, for example 10 watched ads against a price of 10,
        /// regardless of prestige. This path grants no TotalAD boards.
        /// </summary>
        public ShopItemController(ShopItemView view, ShopItemType shopItemType)
        {
            m_ItemId = view.ItemId;
            m_ItemType = shopItemType;
            m_View = view;
            m_Data = new ShopItemData(view.ItemId, shopItemType);
            m_CostType = TDShopConfigTable.GetCostType(m_ItemId);
            bool isUnlocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel >=
                TDShopConfigTable.GetUnlockPrestige(m_ItemId);
            // Free食物解锁逻辑
            if (m_CostType == ShopItemCostType.Free && isUnlocked)
            {
                if (m_ItemType == ShopItemType.Board)
                    TSingleton<GameDataMgr>.S.GetShopData().OnBoardBought(m_ItemId);
                else if (m_ItemType == ShopItemType.Food)
                    TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(m_ItemId);
                else if (m_ItemType == ShopItemType.Knife)
                    TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(m_ItemId);
            }
            // 累计广告解锁逻辑
            if (m_CostType == ShopItemCostType.TotalAD)
            {
                if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().totalWatchADCount >= m_Data.GetPrice())
                {
                    if (m_ItemType == ShopItemType.Food)
                        TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(m_ItemId);
                    else if (m_ItemType == ShopItemType.Knife)
                        TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(m_ItemId);
                }
            }
        }

        /// <summary>
        /// Fills the view texts and icons, wires the three buttons, then draws the current state
        /// and registers the event handlers.
        /// </summary>
        public void Init()
        {
            m_View.NameText.text = m_Data.GetItemName();
            m_View.PriceText.text = StringHelper.MinifyFormat(m_Data.GetPrice());
            m_View.InUsingText.text = TDLanguageTable.Get("shop_inuse");
            m_View.BoughtText.text = TDLanguageTable.Get("shop_owned");
            if (m_CostType != ShopItemCostType.TotalAD)
            {
                // Non-TotalAD items explain the lock by prestige. TotalAD items show their lock as
                // ads watched against the count required.
                m_View.LockTip.text = string.Format(TDLanguageTable.Get("shop_unlocktip"),
                    TDShopConfigTable.GetUnlockPrestige(m_ItemId));
            }
            else
            {
                m_View.LockIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("shop_adlock");
                m_View.LockTip.text = string.Format(TDLanguageTable.Get("shop_adunlocktip"),
                    TSingleton<GameDataMgr>.S.GetPlayerInfoData().totalWatchADCount, m_Data.GetPrice());
            }
            m_View.ItemIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(TDShopConfigTable.GetIconName(m_ItemId));
            m_View.ItemIcon.SetNativeSize();
            SetADPriceText();
            SetTotalADPriceText();

            var image = m_View.BuyBtn.GetComponent<Image>();
            if (m_CostType == ShopItemCostType.Diamond)
            {
                image.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("common_diamond_btn");
            }

            // Tapping the icon selects an owned item. It does nothing while the item is
            // prestige-locked, unless a trial has unlocked it.
            m_View.ItemIcon.GetComponent<Button>().onClick.AddListener(() =>
            {
                int needUnlockPrestige = m_Data.GetUnlockPrestigeLevel();
                bool isLocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel < needUnlockPrestige;
                bool isOnTrial = m_Data.IsUnlockedByOnTrial();
                if (isLocked && !isOnTrial) return;
                if (m_Data.IsBought()) OnUseBtnClicked();
            });
            
            m_View.BuyBtn.onClick.AddListener(() =>
            {
                // TotalAD items cannot be bought with this button; they unlock through the
                // OnWatchNewAD event.
                if (m_CostType == ShopItemCostType.TotalAD) return;
                bool isBuySucceed = false;
                if (m_CostType == ShopItemCostType.Gold) // 金币购买
                {
                    // The gold price is checked and deducted as a double. A shortfall only shows a
                    // toast.
                    if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= m_Data.GetPrice())
                    {
                        isBuySucceed = true;
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(-m_Data.GetPrice());
                    }
                    else
                    {
                        TMonoSingleton<Ixberex.UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nogold"));
                    }
                }
                else if (m_CostType == ShopItemCostType.Diamond) // 钻石购买
                {
                    // Diamonds are whole numbers, so the price is cast to int before the check and
                    // the deduction.
                    int price = (int)m_Data.GetPrice();
                    if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetDiamondNum() >= price)
                    {
                        isBuySucceed = true;
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(-price);
                    }
                    else
                    {
                        TMonoSingleton<Ixberex.UIMgr>.S.OpenPanel(UIID.ToastPanel, TDLanguageTable.Get("common_nodiamond"));
                    }
                }
                else if (m_CostType == ShopItemCostType.AD)
                {
                    // An ad purchase does not finish here: progress and ownership are handled in
                    // OnAdComplete, and nothing happens if no ad is ready.
                    if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySound("Sound_LevelUp");
                        AdDisplayer.Builder()
                            .SetForceShow(true)
                            .SetOnAdShowResultCallback(OnAdComplete)
                            .SetPlacementID("MainReward")
                            .Show("ShopItemAD");
                    }
                }

                // Only the gold and diamond paths set this, so an ad purchase skips it.
                if (isBuySucceed)
                {
                    OnItemBought();
                    OnUseBtnClicked();
                }
            });
            
            m_View.UseBtn.onClick.AddListener(() =>
            {
                OnUseBtnClicked();
            });
            
            if (m_CostType == ShopItemCostType.AD)
            {
                m_View.BuyIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("common_video");
            }
            else if (m_CostType ==  ShopItemCostType.Diamond)
            {
                m_View.BuyIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("common_diamond");
            }
            m_View.BuyIcon.SetNativeSize();

            RefreshWidgets();
            RegisterEvents();
        }

        /// <summary>
        /// Selects this item as the current board, food or knife. An active trial of the same kind
        /// is ended first so the chosen item replaces it, and the random-selection flag is cleared
        /// so the choice stays. The broadcast makes every registered controller redraw its selected
        /// state.
        /// </summary>
        private void OnUseBtnClicked()
        {
            if (m_ItemType == ShopItemType.Board)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnBoardSelected(m_ItemId);
                // Selecting a board reloads the board in the world, and selecting a knife, further
                // down, swaps the knife model.
                TSingleton<WorldController>.S.LoadBoard();
            }
            else if (m_ItemType == ShopItemType.Food)
            {
                if (TSingleton<OnTrialMgr>.S.IsFoodOnTrial()) TSingleton<OnTrialMgr>.S.EndTrialManually();
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodSelected(m_ItemId);
                TSingleton<GameDataMgr>.S.GetShopData().selectRandomFood = false;
            }
            else if (m_ItemType == ShopItemType.Knife)
            {
                if (TSingleton<OnTrialMgr>.S.IsKnifeOnTrial()) TSingleton<OnTrialMgr>.S.EndTrialManually();
                TSingleton<GameDataMgr>.S.GetShopData().OnKnifeSelected(m_ItemId);
                TSingleton<GameDataMgr>.S.GetShopData().selectRandomKnife = false;
                TSingleton<WorldController>.S.ChangeKnifeModel();   
            }
            RefreshWidgets();
            TSingleton<EventSystem>.S.Send(EventID.OnNewItemSelected, ShopItemType.Knife);
        }
        
        /// <summary>
        /// Records ownership through ShopData. Food and knife unlocks are also reported to
        /// AchievementMgr; boards are not.
        /// </summary>
        private void OnItemBought()
        {
            if (m_ItemType == ShopItemType.Board)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnBoardBought(m_ItemId);
            }
            else if (m_ItemType == ShopItemType.Food)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(m_ItemId);
                TSingleton<AchievementMgr>.S.OnFoodUnlocked(m_ItemId);
            }
            else if (m_ItemType == ShopItemType.Knife)
            {
                TSingleton<GameDataMgr>.S.GetShopData().OnKnifeBought(m_ItemId);
                TSingleton<AchievementMgr>.S.OnKnifeUnlocked(m_ItemId);
            }

            RefreshWidgets();
        }

        /// <summary>
        /// For AD items the price label shows progress as watched/needed, for example "2/3" after
        /// two of three ads.
        /// </summary>
        private void SetADPriceText()
        {
            if (m_CostType == ShopItemCostType.AD)
            {
                int curADCount = TSingleton<GameDataMgr>.S.GetShopData().GetCurADCount(m_ItemId);
                m_View.PriceText.text = curADCount + "/" + m_Data.GetPrice();
            }
        }
        
        private void SetTotalADPriceText()
        {
            if (m_CostType == ShopItemCostType.TotalAD)
            {
                m_View.LockTip.text = string.Format(TDLanguageTable.Get("shop_adunlocktip"),
                    TSingleton<GameDataMgr>.S.GetPlayerInfoData().totalWatchADCount, m_Data.GetPrice());
            }
        }
        
        
        /// <summary>
        /// Each rewarded ad adds to the daily and lifetime ad totals and adds one to this item's
        /// own ad count. When that count reaches the price, the item is bought and selected and two
        /// analytics events record its type and id. Otherwise only the price label is updated. A
        /// price of 3 needs three successful ads, with the first two showing "1/3" and "2/3".
        /// </summary>
        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);
                TSingleton<GameDataMgr>.S.GetShopData().OnWatchAdToBuy(m_ItemId);
                int curADCount = TSingleton<GameDataMgr>.S.GetShopData().GetCurADCount(m_ItemId);
                int curPrice = (int)m_Data.GetPrice();
                if (curADCount >= curPrice)
                {
                    OnItemBought();
                    OnUseBtnClicked();
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADItemUnlock", m_ItemType.ToString());
                    TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADItemUnlock", m_ItemId.ToString());
                }
                else SetADPriceText();
            }
        }

        /// <summary>
        /// One handler receives all three events, and UnregisterEvents removes exactly these.
        /// </summary>
        private void RegisterEvents()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnNewItemSelected, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradePrestigeLevel, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnWatchNewAD, HandleEvent);
        }

        private void UnregisterEvents()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNewItemSelected, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradePrestigeLevel, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnWatchNewAD, HandleEvent);
        }

        /// <summary>
        /// Selection and prestige changes only redraw. A new ad watched anywhere can complete a
        /// TotalAD item's requirement. That buys the item without selecting it and, two seconds
        /// later, opens a one-button panel naming the item and the ad count.
        /// </summary>
        private void HandleEvent(int key, params object[] param)
        {
            switch ((EventID) key)
            {
                case EventID.OnNewItemSelected:
                    RefreshWidgets();
                    break;
                case EventID.OnUpgradePrestigeLevel:
                    RefreshWidgets();
                    break;
                case EventID.OnWatchNewAD:
                    if (m_CostType == ShopItemCostType.TotalAD)
                    {
                        if (!m_Data.IsBought())
                        {
                            int curAdCount = TSingleton<GameDataMgr>.S.GetPlayerInfoData().totalWatchADCount;
                            int needAdCount = (int) m_Data.GetPrice();
                            if (curAdCount >= needAdCount)
                            {
                                OnItemBought();
                                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ADItemUnlock", m_ItemId.ToString());
                                string icon = TDShopConfigTable.GetIconName(m_ItemId);
                                string objName = TDShopConfigTable.GetItemName(m_ItemId);
                                float delay = 2;
                                // The delay runs on GameplayMgr's MonoBehaviour because this
                                // controller is not a component.
                                GameplayMgr.S.GetComponent<MonoBehaviour>().CallWithDelay(() =>
                                {
                                    string content = string.Format(TDLanguageTable.Get("AdUnlockKnife_Content"),
                                        needAdCount, objName);
                                    TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.ConfirmOneBtnPanel, null,
                                        new ConfirmPanelData("", icon, TDLanguageTable.Get("AdUnlockKnife_Title"),
                                            content, "", () => { }));
                                }, delay);
                            }
                            else SetTotalADPriceText();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Players in the prestige-removal test are never prestige-locked. A prestige-locked item
        /// shows as locked unless a trial unlocked it. Otherwise owned items show as selected or
        /// bought. Unowned TotalAD items still show as locked because their button cannot buy them,
        /// while other unowned items show as purchasable.
        /// </summary>
        private void RefreshWidgets()
        {
            int needUnlockPrestige = m_Data.GetUnlockPrestigeLevel();
            if (AbTestActor.IsInPrestigeRemoveTest()) m_IsLocked = false;
            else m_IsLocked = TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel < needUnlockPrestige;
            if (m_IsLocked && !m_Data.IsUnlockedByOnTrial()) m_View.SetLocked();
            else
            {
                if (m_CostType == ShopItemCostType.TotalAD)
                {
                    if (m_Data.IsBought())
                    {
                        if (m_Data.IsSelected()) m_View.SetSelected();
                        else m_View.SetBought();
                    }
                    else m_View.SetLocked();
                }
                else
                {
                    if (m_Data.IsBought())
                    {
                        if (m_Data.IsSelected()) m_View.SetSelected();
                        else m_View.SetBought();
                    }
                    else m_View.SetUnBought();
                }
            }
        }

        /// <summary>
        /// Undoes RegisterEvents. It is meant to be called when this entry is discarded.
        /// </summary>
        public void Release()
        {
            UnregisterEvents();
        }

        public void Reset()
        {
        }

        public void Update()
        {
        }
    }
}
