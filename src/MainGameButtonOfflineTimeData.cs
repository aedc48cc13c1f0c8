/*
 * Supplies offline time numbers to a main game upgrade button. Name, value and cost come from the
 * language and TDOfflineTimeTable using the player's offlineTimeLevel, which SetLevel must load
 * first. Progress toward the next bigUpdate row is computed the same way as for other button data.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonOfflineTimeData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property4_name");
        }

        public override double GetValue()
        {
            return TDOfflineTimeTable.GetOfflineValue(m_Level);
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.OfflineTime;
        }

        public override double GetUpgradeCost()
        {
            return TDOfflineTimeTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastBigUpgrade = GetLastUpgradeLevel();
            int nextBigUpgrade = GetNextUpgradeLevel();
            // Example: with flagged rows at 100 and 200, level 150 gives (150-100)/(200-100) =
            // 0.5.
            return (float)(m_Level - lastBigUpgrade) / (nextBigUpgrade - lastBigUpgrade);
        }

        int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            // Looks only below the current level, so a flagged current level counts as the next
            // big upgrade, not the last.
            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDOfflineTimeTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 1;
        }

        int GetNextUpgradeLevel()
        {
            // Scans up to 1500. With nothing found it returns 2000, matching GetMaxLevel.
            for (int i = m_Level; i <= 1500; i++)
            {
                if (TDOfflineTimeTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            //如果都没有，则表示已达最大等级
            return 2000;
        }

        public override int GetMaxLevel()
        {
            return 2000;
        }
    }
}
