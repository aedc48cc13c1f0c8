/*
 * Supplies the critical-rate button: the rate from TDKnifeCriticTable at knifeCriticLevel shown as
 * a percentage, the cost at m_Level, and progress between bigUpdate levels up to level 1500.
 * GetValue reads the player's level directly, while cost and progress use m_Level as last set by
 * SetLevel.
 */
namespace SydaTia.Game
{
    using Ixberex;
    public class MainGameButtonKnifeCriticData : MainGameButtonData
    {
        public override BuffEnum GetBuffEnum()
        {
            return BuffEnum.KnifeCriticBuff;
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.CriticRate;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_knifecriticactive");
        }

        public override double GetValue()
        {
            return TDKnifeCriticTable.GetCriticRate(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel);
        }

        public override string GetValueStr()
        {
            // No scaling is applied before the "%" sign is appended, so a rate of 12.5 displays as
            // 12.5%.
            return TDLanguageTable.Get("maingame_property5_name") + StringHelper.MinifyFormat(GetValue()) + "%";
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeCriticTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCriticLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            var lastUpgradeLevel = GetLastUpgradeLevel();
            var nextUpgradeLevel = GetNextUpgradeLevel();
            // Worked example: flags at 100 and 150 with level 120 give 20/50 = 0.4.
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
                if (TDKnifeCriticTable.GetData(i).bigUpdate) return i;
            }

            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            // The search runs through level 1500 inclusive and falls back to 1500.
            for (int i = m_Level; i <= 1500; i++)
            {
                if (TDKnifeCriticTable.GetData(i).bigUpdate) return i;
            }

            return 1500;
        }

        public override int GetMaxLevel()
        {
            return 1500;
        }
    }
}
