/*
 * Supplies the numbers and strings for the first garage kit skill button. Its value is the
 * prestige factor times the coin value that the GarageKit1 table gives for the player's
 * garageKit1Level. GetValue reads that level from player data directly, while m_Level is refreshed
 * only by SetLevel. The upgrade cost and the big-upgrade progress both use m_Level, so SetLevel
 * must run before either is read.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonBadgeData1 : MainGameButtonData
    {
        // 获得具体技能枚举类型
        public override SkillType GetSkillEnum()
        {
            return SkillType.GarageKit1;
        }

        // 当前功能临时加成buff类型
        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_foodvalueactive");
        }

        // 获得属性当前值
        public override double GetValue()
        {
            double globalMultiValue =
                TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
            double value = globalMultiValue * TDGarageKit1ConfigTable.GetCoinValue(
                               TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit1Level);
            return value;
        }

        // 获得属性当前值描述字符串
        public override string GetValueStr()
        {
            double value = GetValue();
            return string.Format(TDLanguageTable.Get("garagekit_content"), StringHelper.MinifyFormat(value));
        }

        // 获得下一级属性提升值描述字符串
        public override string GetNextLevelValueUpStr()
        {
            // Example: prestige factor 2, coin value 10 now and 12 at the next level gives 2*12 -
            // 20 = 4 as the shown increase; a negative difference returns an empty string.
            double value = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel) * TDGarageKit1ConfigTable.GetCoinValue(
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit1Level + 1) - GetValue();
            if (value < 0)
            {
                return "";
            }
            return string.Format(TDLanguageTable.Get("garagekit_next"), StringHelper.MinifyFormat(value));
        }

        // 获得升级技能消耗
        public override double GetUpgradeCost()
        {
            return TDGarageKit1ConfigTable.GetUpgradeCost(m_Level);
        }

        // 设置技能等级
        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().garageKit1Level;
        }

        // 升级大图标的进度条
        public override float GetBigUpgradeProgress()
        {
            int lastLevel = GetLastUpgradeLevel();
            int nextLevel = GetNextUpgradeLevel();
            // Example: bigUpdate rows at 5 and 10 with m_Level 7 give last 5 and next 10, so
            // (7-5)/(10-5) = 0.4. If m_Level is itself a bigUpdate row, next equals m_Level and
            // the bar reads 1.
            return ((float)m_Level - lastLevel) / (nextLevel - lastLevel);
        }

        // 设置最大等级
        public override int GetMaxLevel()
        {
            return TDGarageKit1ConfigTable.count - 1;
        }

        /// <summary>
        /// Searches downward from the level below m_Level for the nearest bigUpdate row, falling
        /// back to 1 when m_Level is 1 or no such row exists.
        /// </summary>
        private int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }

            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDGarageKit1ConfigTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }

            return 1;
        }

        /// <summary>
        /// Searches upward from m_Level itself, inclusive, for the next bigUpdate row, falling back
        /// to the last row index count - 1.
        /// </summary>
        private int GetNextUpgradeLevel()
        {
            int count = TDGarageKit1ConfigTable.count;
            for (int i = m_Level; i < count; i++)
            {
                if (TDGarageKit1ConfigTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }

            return count - 1;
        }
    }
}
