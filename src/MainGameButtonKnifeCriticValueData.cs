/*
 * Supplies the critical-damage button from TDCriticValueTable, with value, cost and bigUpdate
 * progress all keyed on m_Level and a fixed maximum of 1500. GetBuffEnum is not overridden, so the
 * button reports BuffEnum.None.
 */
namespace SydaTia.Game
{
	using Ixberex;

	public class MainGameButtonKnifeCriticValueData : MainGameButtonData
	{
		public override double GetValue()
		{
			return TDCriticValueTable.GetCriticValue(m_Level);
		}

        public override string GetValueStr()
        {
            // The value is scaled by 100 for display, so 0.25 shows as 25%.
            return TDLanguageTable.Get("maingame_property6_name") + StringHelper.MinifyFormat(GetValue() * 100) + "%";
        }

		public override SkillType GetSkillEnum()
		{
			return SkillType.CriticValue;
		}

		public override double GetUpgradeCost()
		{
			return TDCriticValueTable.GetUpgradeCost(m_Level);
		}

		public override void SetLevel()
		{
			m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
		}

		public override float GetBigUpgradeProgress()
		{
			var lastUpgradeLevel = GetLastUpgradeLevel();
			var nextUpgradeLevel = GetNextUpgradeLevel();
			return (m_Level - lastUpgradeLevel) * 1f / (nextUpgradeLevel - lastUpgradeLevel);
		}

		private int GetLastUpgradeLevel()
		{
			// At level 1 the search is skipped and the previous milestone is level 1.
			if (m_Level == 1)
			{
				return 1;
			}

			for (int i = m_Level - 1; i >= 1; i--)
			{
				if (TDCriticValueTable.GetData(i).bigUpdate) return i;
			}

			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDCriticValueTable.GetData(i).bigUpdate) return i;
			}

			return 1500;
		}

		public override int GetMaxLevel()
		{
			return 1500;
		}
	}
}
