/*
 * Declares shop payment kinds and shop item kinds, each numbered from 0.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum ShopItemCostType
    {
        Free,

        Gold,

        Diamond,

        AD,

        TotalAD
    }

    public enum ShopItemType
    {
        Food,
        Knife,
        Board
    }
}
