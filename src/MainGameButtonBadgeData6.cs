/*
 * Computes the sixth garage kit's button figures: the coin value from TDGarageKit6ConfigTable
 * times the prestige factor, the next-level gain, the upgrade cost and progress toward the next
 * bigUpdate level. Unlike the value text, the gain text returns the formatted number alone,
 * without a localized template. Cost and progress depend on SetLevel having refreshed m_Level
 * first.
 */
namespace SydaTia.Game
{
    using Ixberex;
    public class MainGameButtonBadgeData6 : MainGameButtonData
    {
        public override SkillType GetSkillEnum()
        {
            return SkillType.GarageKit6;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_foodvalueactive");
        }

        public override double GetValue()
        {
            return TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) *
                   TDGarageKit6ConfigTable.GetCoinValue(
                       TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit6Level);
        }

        public override string GetValueStr()
        {
            var value = GetValue();
            return string.Format(
                TDLanguageTable.Get("garagekit_content"),
                StringHelper.MinifyFormat(value));
        }

        public override string GetNextLevelValueUpStr()
        {
            // The gain equals the scaled value at level + 1 minus the current one. Factor 2 with
            // coin values 8 and 11 gives 22 - 16 = 6, shown as the bare number; a negative gain
            // gives "".
            var value = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) *
                        TDGarageKit6ConfigTable.GetCoinValue(
                            TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit6Level + 1) - GetValue();
            if (value < 0) return "";
            return StringHelper.MinifyFormat(value);
        }

        public override double GetUpgradeCost()
        {
            return TDGarageKit6ConfigTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit6Level;
        }

        public override float GetBigUpgradeProgress()
        {
            var lastUpgradeLevel = GetLastUpgradeLevel();
            var nextUpgradeLevel = GetNextUpgradeLevel();
            // Flags at 20 and 30 with level 25 give 0.5. Reaching 30 gives 1, which the controller
            // uses to play its milestone effect.
            return (m_Level - lastUpgradeLevel) * 1f / (nextUpgradeLevel - lastUpgradeLevel);
        }

        public override int GetMaxLevel()
        {
            // The top level is count - 1, so 51 entries allow level 50.
            return TDGarageKit6ConfigTable.count - 1;
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }

            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDGarageKit6ConfigTable.GetData(i).bigUpdate) return i;
            }

            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            var count = TDGarageKit6ConfigTable.count;
            for (int i = m_Level; i < count; i++)
            {
                if (TDGarageKit6ConfigTable.GetData(i).bigUpdate) return i;
            }

            return count - 1;
        }
    }
}
