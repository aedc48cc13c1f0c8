/*
 * Parses the GarageKit1Config table into a per-level lookup and answers cost, coin value and
 * cooldown queries for a level. Parse empties the static dictionary and list, reads each row into
 * a TDGarageKit1Config through ReadRow, and registers it by level. Every helper goes through
 * GetData, which returns null with a warning for an absent level.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDGarageKit1Config 
	{
		private EInt m_Level = 0;
		private string m_Cost;
		private string m_Value;
		private bool m_BigUpdate;
		private EInt m_CDTime = 0;

		public void Reset ()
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

		public string value
		{
			get
			{
				return m_Value;
			}
		}

		public bool bigUpdate
		{
			get
			{
				return m_BigUpdate;
			}
		}

		public int cDTime
		{
			get
			{
				return m_CDTime;
			}
		}

		// 读取一行数据
		public void ReadRow(DataStreamReader dataR,  int[] filedIndex)
		{
			int fieldID = 0;
			while (true)
			{
				fieldID = dataR.MoreFieldOnRow();
				if (fieldID == -1)
				{
					break;
				}
				// Slots 0–4 come from GetFieldHeadIndex. A slot outside that range takes default,
				// where no read call is made, so that field keeps its initial value.
				switch (filedIndex[fieldID])
				{
					case 0:
						{
							m_Level = dataR.ReadInt();
							break;
						}
					case 1:
						{
							m_Cost = dataR.ReadString();
							break;
						}
					case 2:
						{
							m_Value = dataR.ReadString();
							break;
						}
					case 3:
						{
							m_BigUpdate = dataR.ReadBool();
							break;
						}
					case 4:
						{
							m_CDTime = dataR.ReadInt();
							break;
						}
					default:
						break;
				}
			}
			
		}

		/// <summary>
		/// The numbers here must match the case labels in ReadRow; CDTime is slot 4.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> tableHeadIndex = new Dictionary<string, int>(5);
            tableHeadIndex.Add("Level",0);
            tableHeadIndex.Add("Cost",1);
            tableHeadIndex.Add("Value",2);
            tableHeadIndex.Add("BigUpdate",3);
            tableHeadIndex.Add("CDTime",4);
			return tableHeadIndex;
		}

	}

	public static class TDGarageKit1ConfigTable
	{
		private static Ixberex.TDTableMetaData m_MetaData   = new Ixberex.TDTableMetaData(Parse, "GarageKit1Config");
		private static Dictionary<int, TDGarageKit1Config> m_DataCache = new Dictionary<int, TDGarageKit1Config>();
		private static List<TDGarageKit1Config> m_DataList = new List<TDGarageKit1Config>();

		private static void CompleteRowAdd(TDGarageKit1Config tdData)
		{
		}

		public static double GetUpgradeCost(int level)
		{
			// Parses with the invariant culture, so "3.5" reads the same on any locale. A
			// non-numeric cost throws, as does an absent level, because GetData returns null.
			return double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
		}

		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// The cap is count - 1, not a fixed level. With 10 rows, 2 to 15 becomes 2 to 9 and
			// adds levels 2 through 8. On an empty table, inputs of 0 or more both become -1 and
			// the sum is 0.
			fromLevel = Mathf.Min(fromLevel, count - 1);
			toLevel = Mathf.Min(toLevel, count - 1);
			double cost = 0;
			for (int i = fromLevel; i < toLevel; i++)
			{
				cost += GetUpgradeCost(i);
			}
			return cost;
		}

		public static double GetCoinValue(int level)
		{
			// Reads the same row as GetUpgradeCost but parses the value column.
			return double.Parse(GetData(level).value, CultureInfo.InvariantCulture);
		}

		public static int GetCDTime(int level)
		{
			// cDTime is already an int, so no parsing is done here.
			return GetData(level).cDTime;
		}

		public static Ixberex.TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}

		public static void Parse(byte[] fileData)
		{
			// Both stores are cleared first, so Reload swaps in the new data rather than appending
			// to it.
			m_DataCache.Clear();
			m_DataList.Clear();
			Ixberex.DataStreamReader dataReader = new Ixberex.DataStreamReader(fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDGarageKit1Config.GetFieldHeadIndex());
			for (int row = 0; row < rowCount; row++)
			{
				TDGarageKit1Config memberInstance = new TDGarageKit1Config();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Ixberex.Log.i("Parse Success TDGarageKit1Config");
		}

		private static void OnAddRow(TDGarageKit1Config memberInstance)
		{
			int key = memberInstance.level;
			// Duplicate levels keep the first row. Later ones are logged and skipped, so the list
			// and the dictionary hold the same rows.
			if (m_DataCache.ContainsKey(key))
			{
				Ixberex.Log.e("Invaild,  TDGarageKit1ConfigTable Id already exists " + key);
				return;
			}
			m_DataCache.Add(key, memberInstance);
			m_DataList.Add(memberInstance);
		}

		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

		public static int count
		{
			get
			{
				return m_DataCache.Count;
			}
		}

		public static List<TDGarageKit1Config> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDGarageKit1Config GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Ixberex.Log.w("Can't find key " + key + " in TDGarageKit1Config");
			return null;
		}
	}
}
