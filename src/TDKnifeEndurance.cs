/*
 * Holds one row of the KnifeEndurance table: a level key, cost and autoTime kept as raw text, and
 * a bigUpdate flag. TDKnifeEnduranceTable builds the header map with GetFieldHeadIndex and then
 * calls ReadRow once for each row, matching columns by header name.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDKnifeEndurance
	{
		private string m_Cost;
		private string m_AutoTime;
		private bool m_BigUpdate;
		
		public void Reset()
		{
		}

		public int level
		{
			get { return m_Level; }
		}

		public string cost
		{
			get { return m_Cost; }
		}

		public string autoTime
		{
			get { return m_AutoTime; }
		}

		public bool bigUpdate
		{
			get { return m_BigUpdate; }
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int i = 0;
			// Each column position from MoreFieldOnRow maps through filedIndex to a field number
			// from 0 to 3. Reading ends at -1, and any other number sets nothing.
			while ((i = dataR.MoreFieldOnRow()) != -1)
			{
				switch (filedIndex[i])
				{
					case 0:
						m_Level = dataR.ReadInt();
						break;
					case 1:
						m_Cost = dataR.ReadString();
						break;
					case 2:
						m_AutoTime = dataR.ReadString();
						break;
					case 3:
						m_BigUpdate = dataR.ReadBool();
						break;
				}
			}
		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(4);
			fieldHeadIndex.Add("Level", 0);
			fieldHeadIndex.Add("Cost", 1);
			fieldHeadIndex.Add("AutoTime", 2);
			fieldHeadIndex.Add("BigUpdate", 3);
			return fieldHeadIndex;
		}
		private EInt m_Level = 0;
	}
}
