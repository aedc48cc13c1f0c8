/*
 * Names the upgradeable skills; None is 0, so GarageKit1 through GarageKit8 take the values 7 to
 * 14.
 */
using UnityEngine;

namespace SydaTia.Game
{
    public enum SkillType
    {
        None,
        FoodValue,
        CriticRate,
        CriticValue,
        OfflineTime,
        KnifeSpeed,
        CutWidth,
        GarageKit1,
        GarageKit2,
        GarageKit3,
        GarageKit4,
        GarageKit5,
        GarageKit6,
        GarageKit7,
        GarageKit8,
    }
}
