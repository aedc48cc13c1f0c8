/*
 * Supplies the numbers and strings for the second garage kit skill button. Its value is the
 * prestige factor times the GarageKit2 table's coin value at the player's garageKit2Level. The
 * displayed value string divides out the daily food buff while that buff is active, but GetValue
 * does not. m_Level is refreshed only by SetLevel and feeds the upgrade cost and big-upgrade
 * progress, so SetLevel must run before those are read.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonBadgeData2 : MainGameButtonData
    {
        // 获得具体技能枚举类型
        public override SkillType GetSkillEnum()
        {
            return SkillType.GarageKit2;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_foodvalueactive");
        }

        // 获得属性当前值
        public override double GetValue()
        {
            double globalMultiValue =
                TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
            double value = globalMultiValue * TDGarageKit2ConfigTable.GetCoinValue(
                               TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit2Level);
            return value;
        }

        // 获得属性当前值描述字符串
        public override string GetValueStr()
        {
            double value = GetValue();
            if (TSingleton<DailyBuffMgr>.S.FoodValueBuffActive())
            {
                // Example: a value of 300 with an active buff value of 3 is shown as 100; what
                // GetValue returns is left unchanged.
                value /= TSingleton<DailyBuffMgr>.S.GetBuffValue;
            }

            return string.Format(TDLanguageTable.Get("garagekit_content"), StringHelper.MinifyFormat(value));
        }

        // 获得下一级属性提升值描述字符串
        public override string GetNextLevelValueUpStr()
        {
            // The next-level value uses the same prestige factor, so the difference is the raw
            // gain; factor 1 with coin values 50 and 60 gives 10. A negative gain yields an empty
            // string.
            double value = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) * TDGarageKit2ConfigTable.GetCoinValue(
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit2Level + 1) - GetValue();
            if (value < 0)
            {
                return "";
            }
            return string.Format(TDLanguageTable.Get("garagekit_next"), StringHelper.MinifyFormat(value));
        }

        // 获得升级技能消耗
        public override double GetUpgradeCost()
        {
            return TDGarageKit2ConfigTable.GetUpgradeCost(m_Level);
        }

        // 设置技能等级
        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit2Level;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            // Progress through the current big-upgrade span, from the last bigUpdate row below
            // m_Level to the next one at or above it; for example, rows 3 and 8 with m_Level 5
            // give (5-3)/(8-3) = 0.4.
            return ((float)m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        // 设置最大等级
        public override int GetMaxLevel()
        {
            return TDGarageKit2ConfigTable.count - 1;
        }

        /// <summary>
        /// Walks down from m_Level - 1 to 1 and returns the first bigUpdate row, or 1 when there is
        /// none.
        /// </summary>
        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }

            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDGarageKit2ConfigTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }

            return 1;
        }

        /// <summary>
        /// Walks up from m_Level inclusive, so a bigUpdate row at m_Level is returned as its own
        /// target. Otherwise it falls back to count - 1, the same index GetMaxLevel reports.
        /// </summary>
        private int GetNextUpgradeLevel()
        {
            int count = TDGarageKit2ConfigTable.count;
            for (int i = m_Level; i < count; i++)
            {
                if (TDGarageKit2ConfigTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }

            return count - 1;
        }
    }
}
