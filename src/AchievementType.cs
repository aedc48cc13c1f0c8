/*
 * Names each kind of achievement goal; with no explicit values the members count up from 0, so
 * AchieveAll is 0 and ClickTime is 15.
 */
using RSG;
using UnityEngine;

namespace SydaTia.Game
{
    public enum AchievementType
    {
        AchieveAll,
        CutFood,
        CutAllFood,
        UnlockAllFood,
        UnlockFood,
        UnlockAllKnife,
        UnlockKnife,
        GetCoin,
        UnlockAllTable,
        UseSpeedBoost,
        UseGoldBoost,
        UseCriticBoost,
        ResetTime,
        PropertyLevel,
        CriticTime,
        ClickTime,
    }
}
