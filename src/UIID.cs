/*
 * Identifies every UI panel by a fixed number stored as a byte, so values must stay within 0 to
 * 255, and each panel keeps its number whatever the declaration order.
 */
namespace SydaTia.Game
{
    public enum UIID : byte
    {
        /// <summary>
        /// The values are written out and run without gaps or repeats from 0 to 60, one for each
        /// panel.
        /// </summary>
        LogPanel = 0,
        LogoPanel = 1,
        TopPanel = 2,
        MainGamePanel = 3,
        PopGroundUpgradePanel = 4,
        PopBlockUpgradePanel = 5,
        PopElevatorUpgradePanel = 6,
        PopResetPanel = 7,
        OfflinePanel = 8,
        UIParticalPanel = 9,
        LevelUpPanel = 10,
        ShopPanel = 11,
        ShopPackagePanel = 12,
        TaskPanel = 13,
        SettingPanle = 14,
        TipPanel = 15,
        GuideWordsPanel = 16,
        UIClipPanel = 17,
         SkipGuidePanel = 18,
        TreasureBoxPanel = 19,
        SpeedUpPanel = 20,
        MapPanel=21,
        ConfirmOneBtnPanel = 22,
        EffectActivePanel = 23,
        ADIncreaseIncomePanel =24,
        InventoryPanel = 25,
        ToastPanel =26,
        RecipePanel = 27,
        PopMonsterLevelUpPanel = 28,
        DailySignPanel = 29,
        UpgradePrestigePanel = 30,
        FlyBoxRewardPanel = 31,
        PopBoostSpeedPanel = 32 ,
        AdventureStartPanel =33,
        AdventureSelectPanel = 34,
        AdventureWaitingPanel = 35,
        PopFoodUpgradePanel = 36,
        PopAllBlockUpgradePanel=37,
        AchievementToastPanel =38,
        AchievementPanel =39,
        BoxRewardMoneyPanel = 40,
        BoxRewardMoneyPanelNew = 41,
        BoxWheelPanel = 42,
        BoxWheelPanelNew = 43,
        BoxTryNewPanel = 44,
        BoxTryNewPanelNew = 45,
        PopSkillPanel = 46,
        TryNewFinishPanel = 47,
        TryNewFinishPanelNew = 48,
        PrivacyPanel = 49,
        DailyBuffPanel = 50,
        BigBoxPanel = 51,
        /// <summary>
        /// MainGamePanel2 to MainGamePanel5 take 52 to 55, values separate from MainGamePanel at 3,
        /// so each is its own panel ID.
        /// </summary>
        MainGamePanel2 = 52,
        MainGamePanel3 = 53,
        MainGamePanel4 = 54,
        MainGamePanel5 = 55,
        NineBoxPanel = 56,
        /// <summary>
        /// C# accepts two members with the same number, so a new panel needs an unused value; 61 is
        /// the next free one.
        /// </summary>
        GarageHomePanel = 57,
        /// <summary>
        /// The three Assembly panels take 58, 59 and 60, so AssemblyUpComingPanel holds the highest
        /// value in use.
        /// </summary>
        AssemblyMgrPanel = 58,
        AssemblyCollectPanel = 59,
        AssemblyUpComingPanel = 60
    }

    
}
