/*
 * Holds one lucky-wheel row read from a table file and turns its item type and amount into a
 * reward for the player. ReadRow fills the private fields column by column. GetRewardValue works
 * out the amount for the row's item type, and GetReward adds that amount to the player's data.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDLuckyWheel
	{
		private EInt m_Id = 0;
		private string m_TierLevel;
		private string m_ItemContent;
		private EInt m_ItemValue = 0;
		private EInt m_Rate = 0;
		private string m_ResName;
		private string m_EffectResName;
		public void Reset()
		{

		}

		public double GetRewardValue
		{
			get
			{
				// Item types match by exact string; a type other than the four listed yields 0,
				// and GetReward then does nothing.
				if (itemContent == "AutoCutSpeedLv")
				{
					return itemValue;
				}
				else if (itemContent == "Diamond")
				{
					return itemValue;
				}
				else if (itemContent == "Gold")
				{
					// Gold scales with progress: the cut value at the player's food value level,
					// divided by 1.5, times the prestige factor, times ItemValue. With a cut value
					// of 300, factor 2 and ItemValue 5, that is 200 × 2 × 5 = 2000.
					double base_factor = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel) / 1.5f;
					int prestige_factor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
					return base_factor * prestige_factor * itemValue;
				}
				else if (itemContent == "FoodValueLv")
				{
					return itemValue;
				}
				return 0;
			}
		}

		public void GetReward()
		{
			// The amount is computed again at this moment, so a Gold reward reflects the player's
			// levels when it is granted. Levels and diamonds are truncated to int, while gold
			// stays a double.
			if (itemContent == "AutoCutSpeedLv")
			{
				TSingleton<GameDataMgr>.S.GetGameData().playerInfoData.AddKnifeSpeedLevel((int)GetRewardValue);
			}
			else if (itemContent == "Diamond")
			{
				TSingleton<GameDataMgr>.S.GetGameData().playerInfoData.AddDiamondNum((int)GetRewardValue);
			}
			else if (itemContent == "Gold")
			{
				TSingleton<GameDataMgr>.S.GetGameData().playerInfoData.AddCoinNum(GetRewardValue);
			}
			else if (itemContent == "FoodValueLv")
			{
				TSingleton<GameDataMgr>.S.GetGameData().playerInfoData.AddFoodValueLevel((int)GetRewardValue);
			}
		}

		public int id
		{
			get
			{
				return m_Id;
			}
		}

		public string tierLevel
		{
			get
			{
				return m_TierLevel;
			}
		}

		public string itemContent
		{
			get
			{
				return m_ItemContent;
			}
		}

		public int itemValue
		{
			get
			{
				return m_ItemValue;
			}
		}

		public int rate
		{
			get
			{
				return m_Rate;
			}
		}

		public string resName
		{
			get
			{
				return m_ResName;
			}
		}

		public string effectResName
		{
			get
			{
				return m_EffectResName;
			}
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int filedCount = 0;
			while (true)
			{
				// MoreFieldOnRow gives the next column's position on the row, or -1 when the row
				// ends. filedIndex maps that position to a slot from GetFieldHeadIndex, and a slot
				// outside 0–6 matches no case.
				filedCount = dataR.MoreFieldOnRow();
				if (-1 == filedCount)
				{
					break;
				}

				switch (filedIndex[filedCount])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_TierLevel = dataR.ReadString();
						break;
					case 2:
						m_ItemContent = dataR.ReadString();
						break;
					case 3:
						m_ItemValue = dataR.ReadInt();
						break;
					case 4:
						m_Rate = dataR.ReadInt();
						break;
					case 5:
						m_ResName = dataR.ReadString();
						break;
					case 6:
						m_EffectResName = dataR.ReadString();
						break;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			// Keys must match the file's header names exactly; the numbers are the slots the
			// ReadRow switch uses.
			Dictionary<string, int> tmpFieldHeadIndex = new Dictionary<string, int>(7);
			tmpFieldHeadIndex.Add("Id", 0);
			tmpFieldHeadIndex.Add("TierLevel", 1);
			tmpFieldHeadIndex.Add("ItemContent", 2);
			tmpFieldHeadIndex.Add("ItemValue", 3);
			tmpFieldHeadIndex.Add("Rate", 4);
			tmpFieldHeadIndex.Add("ResName", 5);
			tmpFieldHeadIndex.Add("EffectResName", 6);
			return tmpFieldHeadIndex;
		}
	}
}
