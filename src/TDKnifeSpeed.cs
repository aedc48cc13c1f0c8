/*
 * Holds one row of the KnifeSpeed table: a level key, cost, speedTime and delayTime kept as raw
 * text, and a bigUpdate flag. GetFieldHeadIndex names the five headers and their field numbers,
 * and ReadRow uses the column map built from them to fill each field as its column comes up.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDKnifeSpeed
	{
		private string m_Cost;
		private string m_SpeedTime;
		private string m_DelayTime;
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

		public string speedTime
		{
			get { return m_SpeedTime; }
		}

		public string delayTime
		{
			get { return m_DelayTime; }
		}

		public bool bigUpdate
		{
			get { return m_BigUpdate; }
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int i = 0;
			while ((i = dataR.MoreFieldOnRow()) != -1)
			{
				// In this table BigUpdate is field 4 and DelayTime is field 3, so adding a header
				// means keeping GetFieldHeadIndex and these cases in step. Reading ends when
				// MoreFieldOnRow returns -1.
				switch (filedIndex[i])
				{
					case 0:
						m_Level = dataR.ReadInt();
						break;
					case 1:
						m_Cost = dataR.ReadString();
						break;
					case 2:
						m_SpeedTime = dataR.ReadString();
						break;
					case 3:
						m_DelayTime = dataR.ReadString();
						break;
					case 4:
						m_BigUpdate = dataR.ReadBool();
						break;
				}
			}
		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> fieldHeadIndex = new Dictionary<string, int>(5);
			fieldHeadIndex.Add("Level", 0);
			fieldHeadIndex.Add("Cost", 1);
			fieldHeadIndex.Add("SpeedTime", 2);
			fieldHeadIndex.Add("DelayTime", 3);
			fieldHeadIndex.Add("BigUpdate", 4);
			return fieldHeadIndex;
		}
		private EInt m_Level = 0;
	}
}
