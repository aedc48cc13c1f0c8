/*
 * Holds one offline-time row keyed by Level: an upgrade cost and an offline time, both kept as
 * text, and a BigUpdate flag. TDOfflineTimeTable parses the text fields into numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDOfflineTime
	{
		private EInt m_Level = 0;
		private string m_Cost;
		private string m_OfflineTime;
		private bool m_BigUpdate;
		public void Reset()
		{

		}

		public int level
		{
			get
			{
				return m_Level;
			}
		}

		public string cost
		{
			get
			{
				return m_Cost;
			}
		}

		public string offlineTime
		{
			get
			{
				return m_OfflineTime;
			}
		}

		public bool bigUpdate
		{
			get
			{
				return m_BigUpdate;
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

				// filedIndex turns the column position from MoreFieldOnRow into a slot from
				// GetFieldHeadIndex; positions mapped outside 0–3 assign no field.
				switch (filedIndex[filedCount])
				{
					case 0:
						m_Level = dataR.ReadInt();
						break;
					case 1:
						m_Cost = dataR.ReadString();
						break;
					case 2:
						m_OfflineTime = dataR.ReadString();
						break;
					case 3:
						m_BigUpdate = dataR.ReadBool();
						break;
				}
			}
		}
		
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			// Keys must match the file's header names exactly; the values are the switch slots in
			// ReadRow.
			Dictionary<string, int> tmpFieldHeadIndex = new Dictionary<string, int>(4);
			tmpFieldHeadIndex.Add("Level", 0);
			tmpFieldHeadIndex.Add("Cost", 1);
			tmpFieldHeadIndex.Add("OfflineTime", 2);
			tmpFieldHeadIndex.Add("BigUpdate", 3);
			return tmpFieldHeadIndex;
		}
	}
}
