/*
 * Supplies the knife-endurance button: a localized name, the auto time from TDKnifeEnduranceTable,
 * the upgrade cost and bigUpdate progress. GetValueStr and GetSkillEnum are not overridden, so the
 * base class's empty text and SkillType.None apply.
 */
namespace SydaTia.Game
{
    using Ixberex;

    public class MainGameButtonKnifeEnduranceData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property3_name");
        }

        public override double GetValue()
        {
            // This reads knifeEnduranceLevel directly, so the value can be newer than the m_Level
            // used for the cost.
            return TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeEnduranceTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel;
        }
        
        public override float GetBigUpgradeProgress()
        {
            var lastUpgradeLevel = GetLastUpgradeLevel();
            var nextUpgradeLevel = GetNextUpgradeLevel();
            return (m_Level - lastUpgradeLevel) * 1f / (nextUpgradeLevel - lastUpgradeLevel);
        }

        private int GetLastUpgradeLevel()
        {
            // Level 1 has no earlier milestone, so 1 is returned without searching.
            if (m_Level == 1)
            {
                return 1;
            }

            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDKnifeEnduranceTable.GetData(i).bigUpdate) return i;
            }

            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 1500; i++)
            {
                if (TDKnifeEnduranceTable.GetData(i).bigUpdate) return i;
            }

            return 2000;
        }
    }
}
