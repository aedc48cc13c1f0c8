/*
 * Produces the seventh garage kit's button figures from TDGarageKit7ConfigTable: the
 * prestige-scaled coin value, the gain from the next level, the upgrade cost and progress toward
 * the next bigUpdate level. GetValue reads garageKit7Level on every call. GetUpgradeCost and the
 * progress search use m_Level, so SetLevel must run first for them to match.
 */
namespace SydaTia.Game
{
    using Ixberex;
    public class MainGameButtonBadgeData7 : MainGameButtonData
    {
        public override SkillType GetSkillEnum()
        {
            return SkillType.GarageKit7;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_foodvalueactive");
        }

        public override double GetValue()
        {
            return TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) *
                   TDGarageKit7ConfigTable.GetCoinValue(
                       TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit7Level);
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
            // Gain example: factor 4 with coin values 3 and 5 gives 20 - 12 = 8. A negative
            // difference returns an empty string.
            var value = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) *
                        TDGarageKit7ConfigTable.GetCoinValue(
                            TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit7Level + 1) - GetValue();
            if (value < 0) return "";
            return string.Format(
                TDLanguageTable.Get("garagekit_next"),
                StringHelper.MinifyFormat(value));
        }

        public override double GetUpgradeCost()
        {
            return TDGarageKit7ConfigTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit7Level;
        }

        public override float GetBigUpgradeProgress()
        {
            var lastUpgradeLevel = GetLastUpgradeLevel();
            var nextUpgradeLevel = GetNextUpgradeLevel();
            // Progress is the number of levels gained since the previous bigUpdate level divided
            // by the gap to the next one. For example, flags at 1 and 11 with level 6 give 0.5.
            return (m_Level - lastUpgradeLevel) * 1f / (nextUpgradeLevel - lastUpgradeLevel);
        }

        public override int GetMaxLevel()
        {
            return TDGarageKit7ConfigTable.count - 1;
        }

        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }

            // Searching from m_Level - 1 downward keeps a flagged current level out of the
            // last-milestone slot; 1 is used when none is flagged.
            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDGarageKit7ConfigTable.GetData(i).bigUpdate) return i;
            }

            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            var count = TDGarageKit7ConfigTable.count;
            // The search falls back to count - 1, the maximum level.
            for (int i = m_Level; i < count; i++)
            {
                if (TDGarageKit7ConfigTable.GetData(i).bigUpdate) return i;
            }

            return count - 1;
        }
    }
}
