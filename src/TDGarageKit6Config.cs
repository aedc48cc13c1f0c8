/*
 * Holds one row of the GarageKit6Config table: a level key, cost and value kept as text, a
 * bigUpdate flag and a cDTime integer. TDGarageKit6ConfigTable maps the file's headers through
 * GetFieldHeadIndex and then fills one instance for each row with ReadRow.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDGarageKit6Config
	{
		private string m_Cost;
		private string m_Value;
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

		public string value
		{
			get { return m_Value; }
		}

		public bool bigUpdate
		{
			get { return m_BigUpdate; }
		}

		public int cDTime
		{
			get { return m_CDTime; }
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int i = 0;
			// The loop reads columns until MoreFieldOnRow returns -1. filedIndex maps each column
			// position to a field number from GetFieldHeadIndex, so the file's column order
			// doesn't matter. A number outside 0–4 assigns nothing.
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
						m_Value = dataR.ReadString();
						break;
					case 3:
						m_BigUpdate = dataR.ReadBool();
						break;
					case 4:
						m_CDTime = dataR.ReadInt();
						break;
				}
			}
		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(5);
			fieldHeadIndex.Add("Level", 0);
			fieldHeadIndex.Add("Cost", 1);
			fieldHeadIndex.Add("Value", 2);
			fieldHeadIndex.Add("BigUpdate", 3);
			fieldHeadIndex.Add("CDTime", 4);
			return fieldHeadIndex;
		}
		private EInt m_Level = 0;
		private EInt m_CDTime = 0;
	}
}
