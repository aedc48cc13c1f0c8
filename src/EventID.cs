/*
 * Names the events the game raises and listens for; members take implicit values from 0 in
 * declared order, so inserting one shifts the number of every member after it.
 */
using SydaTia.Game;

namespace SydaTia.Game
{
    public enum EventID
    {
        OnLanguageTableSwitchFinish,

        OnAddCoinNum,

        OnAddDiamondNum,

        OnWatchNewAD,

        OnUpdateLoadProgress,

        OnCutNextObj,

        OnUpgradeKnifeCountLevel,

        OnUpgradeKinfeSpeedLevel,

        OnShowCoinNum,

        OnShowGarageKitCoinNum,

        OnBoostSpeedStart,

        OnBoostSpeedEnd,

        OnBoostValueStart,

        OnBoostValueEnd,

        OnBoostCriticStart,

        OnBoostCriticEnd,

        /// <summary>
        /// From here the members sit on adjacent lines, but the numbering simply continues, so
        /// OnCollectedMonsterBox follows OnBoostCriticEnd as 16.
        /// </summary>
        OnCollectedMonsterBox,
        OnNewItemSelected,
        OnUpgradePrestigeLevel,
        OnMainGameBtnPointDown,

        OnMainGameBtnPointUp,

        OnShopPanelOpen,

        OnShopPanelClose,
        OnKnifeMoveIn,
        OnKnifeMoveOut,
        OnFlyBoxDestroyed,
        OnAchievementDone,
        OnSkillLevelUp,
        OnCutObj,
        OnChangeFood,
        OnTrialStart,
        OnTrialEnd,
        OnGetBoxMoney,
        OnGetBigBoxMoneyAndDiamond,
        OnTryNewItem,
        OnWatchedAd,
        OnBuffActive,
        OnNoThxBtnClicked,
        OnDailyBuffMgrInited,
        OnGoldStateIn,
        OnGarageKitUnlock,
        /// <summary>
        /// Being last, OnGarageKitBtnClicked takes 41, the highest value, and appending after it
        /// leaves every earlier number unchanged.
        /// </summary>
        OnGarageKitBtnClicked

    }
}
