/*
 * Supplies the cut-width button from TDFoodSizeTable. Value, cost and progress are all keyed on
 * m_Level, which SetLevel copies from knifeCutWidthLevel, and the maximum level is 200.
 */
namespace SydaTia.Game
{
	using Ixberex;

	public class MainGameButtonKnifeCutWidthData : MainGameButtonData
	{
        public override double GetValue()
		{
			return TDFoodSizeTable.GetCutWidth(m_Level);
		}

        public override string GetValueStr()
        {
            // The width is multiplied by 10 before it is formatted into the localized template, so
            // 1.5 displays as 15.
            return string.Format(TDLanguageTable.Get("maingame_property7_name"), StringHelper.MinifyFormat(GetValue()*10));
        }

		public override SkillType GetSkillEnum()
		{
			return SkillType.CutWidth;
		}

        public override double GetUpgradeCost()
        {
            return TDFoodSizeTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeCutWidthLevel;
        }

        public override float GetBigUpgradeProgress()
        {
            var lastUpgradeLevel = GetLastUpgradeLevel();
            var nextUpgradeLevel = GetNextUpgradeLevel();
            // Progress is 1 when m_Level is itself a bigUpdate level, since the next-level search
            // starts at m_Level. For example, flags at 40 and 60 with level 50 give 0.5.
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
                if (TDFoodSizeTable.GetData(i).bigUpdate) return i;
            }

            return 1;
        }

        private int GetNextUpgradeLevel()
        {
            for (int i = m_Level; i <= 200; i++)
            {
                if (TDFoodSizeTable.GetData(i).bigUpdate) return i;
            }

            return 200;
        }

        public override int GetMaxLevel()
        {
            return 200;
        }
    }
}
