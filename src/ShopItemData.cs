/*
 * Wraps one shop item, given by its id and category, and answers questions about it. Bought,
 * selected and trial-unlock checks read the player's ShopData, fetched once in the constructor.
 * Name, unlock cost and prestige requirement come from TDShopConfigTable by id alone, whatever the
 * category. Each query branches on the category, and a category other than Board, Food or Knife
 * gives false.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class ShopItemData
    {
        private int m_ItemId;
        private ShopItemType m_ShopItemType;
        /// <summary>
        /// Fetched once in the constructor, and every state query below reads through this field.
        /// </summary>
        private ShopData m_ShopData;

        public ShopItemData(int id, ShopItemType shopItemType)
        {
            m_ItemId = id;
            m_ShopItemType = shopItemType;
            m_ShopData = TSingleton<GameDataMgr>.S.GetShopData();
        }

        /// <summary>
        /// Each category has its own bought check in ShopData, so the same id can be bought under
        /// one category and not under another.
        /// </summary>
        public bool IsBought()
        {
            if (m_ShopItemType == ShopItemType.Board)
            {
                return m_ShopData.IsBoardBought(m_ItemId);
            }
            if (m_ShopItemType == ShopItemType.Food)
            {
                return m_ShopData.IsFoodBought(m_ItemId);
            }
            if (m_ShopItemType == ShopItemType.Knife)
            {
                return m_ShopData.IsKnifeBought(m_ItemId);
            }

            return false;
        }

        /// <summary>
        /// ShopData holds one current id per category, so this is true only for the item whose id
        /// equals that category's current id.
        /// </summary>
        public bool IsSelected()
        {
            if (m_ShopItemType == ShopItemType.Board)
            {
                return m_ShopData.curSelectedBoardId == m_ItemId;
            }
            if (m_ShopItemType == ShopItemType.Food)
            {
                return m_ShopData.curSelectedFoodId == m_ItemId;
            }
            if (m_ShopItemType == ShopItemType.Knife)
            {
                return m_ShopData.curSelectedKnifeId == m_ItemId;
            }
            return false;
        }

        public string GetIconName()
        {
            return String.Empty;
        }

        public string GetItemName()
        {
            return TDShopConfigTable.GetItemName(m_ItemId);
        }

        /// <summary>
        /// The unlock cost is returned as a double, so large prices are not limited to int range.
        /// </summary>
        public double GetPrice()
        {
            return TDShopConfigTable.GetUnlockCost(m_ItemId);
        }

        public int GetUnlockPrestigeLevel()
        {
            return TDShopConfigTable.GetUnlockPrestige(m_ItemId);
        }

        /// <summary>
        /// Only food and knife have a trial-unlock check, so boards always report false here.
        /// </summary>
        public bool IsUnlockedByOnTrial()
        {
            if (m_ShopItemType == ShopItemType.Food)
            {
                return m_ShopData.IsFoodBoughtByOntrial(m_ItemId);
            }

            if (m_ShopItemType == ShopItemType.Knife)
            {
                return m_ShopData.IsKnifeBoughtByOnTrial(m_ItemId);
            }

            return false;
        }
    }
}
