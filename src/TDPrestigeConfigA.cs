/*
 * Holds one row of the second prestige table: a prestige level, a cost kept as text and an integer
 * factor. It uses the same columns and reading steps as TDPrestigeConfig.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDPrestigeConfigA
	{
		private EInt m_PrestigeLevel = 0;
		private string m_Cost;
		private EInt m_Factor = 0;
		public void Reset()
		{

		}

		public int prestigeLevel
		{
			get
			{
				return m_PrestigeLevel;
			}
		}

		public string cost
		{
			get
			{
				return m_Cost;
			}
		}

		public int factor
		{
			get
			{
				return m_Factor;
			}
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int filedCount = 0;
			while (true)
			{
				filedCount = dataR.MoreFieldOnRow();
				if (-1 == filedCount)
				{
					break;
				}

				// Slots 0 to 2 match GetFieldHeadIndex below; other slots leave the fields at
				// their defaults.
				switch (filedIndex[filedCount])
				{
					case 0:
						m_PrestigeLevel = dataR.ReadInt();
						break;
					case 1:
						m_Cost = dataR.ReadString();
						break;
					case 2:
						m_Factor = dataR.ReadInt();
						break;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			// Capacity 3 matches the three header names added.
			Dictionary<string, int> tmpFieldHeadIndex = new Dictionary<string, int>(3);
			tmpFieldHeadIndex.Add("PrestigeLevel", 0);
			tmpFieldHeadIndex.Add("Cost", 1);
			tmpFieldHeadIndex.Add("Factor", 2);
			return tmpFieldHeadIndex;
		}
	}
}
