/*
 * Names the reward kinds a nine-box slot can hold, from Food as 0 through CriticRate as 6.
 */
using SydaTia.Game;
using UnityEngine;

namespace SydaTia.Game
{
    public enum NineBoxType
    {
        Food,
        Diamond,
        Gold,
        Knife,
        Table,
        FoodValue,
        CriticRate
    }
}
