/*
 * Sorts foods into two kinds, Normal as 0 and Fruit as 1.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum FoodType
    {
        Normal,
        Fruit
    }
}
