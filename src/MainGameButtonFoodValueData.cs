/*
 * Provides the food-value button's figures: the prestige factor times TDFoodValueTable's cut value
 * for foodValuelLevel, the next-level gain, the upgrade cost and milestone progress. Under the
 * garage system A/B test, bigUpdate flags are read from TDFoodValueATable, while values and costs
 * still come from TDFoodValueTable. The maximum level is fixed at 2500 rather than taken from a
 * table count.
 */
namespace SydaTia.Game
{
    using Ixberex;
    public class MainGameButtonFoodValueData : MainGameButtonData
    {
        public override BuffEnum GetBuffEnum()
        {
            return BuffEnum.FoodValueBuff;
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.FoodValue;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_foodvalueactive");
        }

        public override double GetValue()
        {
            return TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) * TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
        }

        public override string GetValueStr()
        {
            var value = GetValue();
            // While the food-value daily buff is active, the displayed value is divided by the
            // buff value; for example, 300 with a buff value of 3 shows 100.
            if (TSingleton<DailyBuffMgr>.S.FoodValueBuffActive())
            {
                value /= TSingleton<DailyBuffMgr>.S.GetBuffValue;
            }   
            return string.Format(TDLanguageTable.Get("maingame_property1_name"), StringHelper.MinifyFormat(value));
        }

        public override string GetNextLevelValueUpStr()
        {
            // This compares against GetValue without the buff division. Factor 2 with cut values
            // 10 and 12 gives 24 - 20 = 4, and a negative gain shows nothing.
            var value = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) *
                        TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel + 1) -
                        GetValue();
            if (value < 0) return "";
            return string.Format(TDLanguageTable.Get("garagekit_next"), StringHelper.MinifyFormat(value));
        }

        public override double GetUpgradeCost()
        {
            return TDFoodValueTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            var lastUpgradeLevel = GetLastUpgradeLevel();
            var nextUpgradeLevel = GetNextUpgradeLevel();
            return (m_Level - lastUpgradeLevel) * 1f / (nextUpgradeLevel - lastUpgradeLevel);
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }

            for (int i = m_Level - 1; i >= 1; i--)
            {
                var bigUpdate = TDFoodValueTable.GetData(i).bigUpdate;
                // The A/B table replaces the flag for each level checked, in both milestone
                // searches.
                if (AbTestActor.IsInGarageSystemTest())
                {
                    bigUpdate = TDFoodValueATable.GetData(i).bigUpdate;
                }

                if (bigUpdate) return i;
            }

            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            // The bound of 2500 is inclusive and matches GetMaxLevel.
            for (int i = m_Level; i <= 2500; i++)
            {
                var bigUpdate = TDFoodValueTable.GetData(i).bigUpdate;
                if (AbTestActor.IsInGarageSystemTest())
                {
                    bigUpdate = TDFoodValueATable.GetData(i).bigUpdate;
                }

                if (bigUpdate) return i;
            }

            return 2500;
        }

        public override int GetMaxLevel()
        {
            return 2500;
        }
    }
}
