using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The start: the first object the engine creates. It registers the panels, loads the tables,
    /// then starts the gameplay.
    /// </summary>
    public class GameMgr : TMonoSingleton<GameMgr>
    {
        private void Awake()
        {
            UIDataModule.RegisterStaticPanel();
            gameObject.AddComponent<UIDataModule>();

            TableLoader.Load(
                TDAchievementConfigTable.metaData,
                TDCriticValueTable.metaData,
                TDDailyBuffConfigTable.metaData,
                TDFoodSizeTable.metaData,
                TDFoodValueATable.metaData,
                TDFoodValueTable.metaData,
                TDGarageKit1ConfigTable.metaData,
                TDGarageKit2ConfigTable.metaData,
                TDGarageKit3ConfigTable.metaData,
                TDGarageKit4ConfigTable.metaData,
                TDGarageKit5ConfigTable.metaData,
                TDGarageKit6ConfigTable.metaData,
                TDGarageKit7ConfigTable.metaData,
                TDGarageKit8ConfigTable.metaData,
                TDGuideStepBTable.metaData,
                TDGuideSpeedTable.metaData,
                TDKnifeCriticTable.metaData,
                TDKnifeEnduranceTable.metaData,
                TDKnifeSpeedTable.metaData,
                TDLuckyWheelTable.metaData,
                TDNineBoxConfigTable.metaData,
                TDOfflineTimeTable.metaData,
                TDPrestigeConfigATable.metaData,
                TDPrestigeConfigTable.metaData,
                TDShopConfigTable.metaData);

            TMonoSingleton<GameplayMgr>.S.InitGameplay(OnGameplayInited);
        }

        /// <summary>
        /// The game has no guide steps yet, so the guide ends at once, and its end enables the gold
        /// and box rounds.
        /// </summary>
        public void StartGuide()
        {
            TSingleton<GoldBoxMgr>.S.Init();
        }

        /// <summary>
        /// Runs once the main panel is open.
        /// </summary>
        private void OnGameplayInited()
        {
            TSingleton<DailyBuffMgr>.S.Init();
            TSingleton<OnTrialMgr>.S.Init();
            TSingleton<UILoader>.S.Init();
        }
    }
}
