/*
 * Supplies knife speed numbers to a main game upgrade button. Value, cost and level come from
 * TDKnifeSpeedTable and the player's knifeSpeedLevel. GetBigUpgradeProgress reports how far the
 * current level sits between two table rows flagged bigUpdate. SetLevel must run before the
 * getters, since they all read m_Level.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class MainGameButtonKnifeSpeedData : MainGameButtonData
    {
        public override BuffEnum GetBuffEnum()
        {
            return BuffEnum.KnifeSpeedBuff;
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.KnifeSpeed;
        }

        public override string GetBuffText()
        {
            return TDLanguageTable.Get("dailybuff_knifespeedactive");
        }

        public override double GetValue()
        {
            return TDKnifeSpeedTable.GetFallTime(m_Level);
        }

        public override string GetValueStr()
        {
            // Shows twice the table's fall time, shortened by MinifyFormat and placed into the
            // localized template.
            return string.Format(TDLanguageTable.Get("maingame_property2_name"),
                StringHelper.MinifyFormat(GetValue() * 2));
        }
        public override double GetUpgradeCost()
        {
            return TDKnifeSpeedTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            int lastBigUpgrade = GetLastUpgradeLevel();
            int nextBigUpgrade = GetNextUpgradeLevel();
            // Example: with big-update rows at 10 and 20, level 15 gives (15-10)/(20-10) = 0.5. At
            // level 20 the backward search starts at 19, so the result is 1.0.
            return (float)(m_Level - lastBigUpgrade) / (nextBigUpgrade - lastBigUpgrade);
        }

        int GetLastUpgradeLevel()
        {
            if (m_Level == 1)
            {
                return 1;
            }
            // Searches strictly below the current level and falls back to 1.
            for (int i = m_Level - 1; i >= 1; i--)
            {
                if (TDKnifeSpeedTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            return 1;
        }

        int GetNextUpgradeLevel()
        {
            // Searches from the current level up to 1500. If no flagged row is found it returns
            // 50, the same value as GetMaxLevel.
            for (int i = m_Level; i <= 1500; i++)
            {
                if (TDKnifeSpeedTable.GetData(i).bigUpdate)
                {
                    return i;
                }
            }
            //如果都没有，则表示已达最大等级
            return 50;
        }

        public override int GetMaxLevel()
        {
            return 50;
        }
    }
}
