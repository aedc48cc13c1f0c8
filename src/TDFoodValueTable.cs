/*
 * Parses the FoodValue table into a per-level lookup and turns its cost and value strings into
 * numbers, adjusted by an A/B switch and by daily buffs. Parse and ReadRow fill the static
 * dictionary and list the same way as the other tables in this document. When
 * AbTestActor.IsInGarageSystemTest() is true, GetUpgradeCost and GetCutValue take their strings
 * from TDFoodValueATable for the same level, and TSingleton<DailyBuffMgr>.S then scales the parsed
 * number.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDFoodValue 
	{
		private EInt m_Level = 0;
		private string m_Cost;
		private string m_Value;
		private bool m_BigUpdate;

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
					default:
						break;
				}
			}
			
		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> tableHeadIndex = new Dictionary<string, int>(4);
            tableHeadIndex.Add("Level",0);
            tableHeadIndex.Add("Cost",1);
            tableHeadIndex.Add("Value",2);
            tableHeadIndex.Add("BigUpdate",3);
			return tableHeadIndex;
		}

	}

	public static class TDFoodValueTable
	{
		private static Ixberex.TDTableMetaData m_MetaData   = new Ixberex.TDTableMetaData(Parse, "FoodValue");
		private static Dictionary<int, TDFoodValue> m_DataCache = new Dictionary<int, TDFoodValue>();
		private static List<TDFoodValue> m_DataList = new List<TDFoodValue>();

		private static void CompleteRowAdd(TDFoodValue tdData)
		{
		}

		public static double GetUpgradeCost(int level)
		{
			// The base row is looked up even when the A/B branch replaces it, so the level must
			// exist in both tables while the test is on; otherwise one of the GetData calls
			// returns null and the dereference throws.
			string cost = GetData(level).cost;
			if (AbTestActor.IsInGarageSystemTest())
				cost = TDFoodValueATable.GetData(level).cost;
			double upgradeCost = double.Parse(cost, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
			{
				// The cost is multiplied by (1 - buff value). For example, a cost of "1000" with a
				// buff value of 0.2 gives 800.
				upgradeCost *= 1f - TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return upgradeCost;
		}

		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// Both ends are capped at 2500, and each level from fromLevel to toLevel - 1 goes
			// through GetUpgradeCost, so the A/B switch and the discount apply to every step. For
			// example, 10 to 13 adds levels 10, 11 and 12.
			fromLevel = Mathf.Min(fromLevel, 2500);
			toLevel = Mathf.Min(toLevel, 2500);
			double cost = 0;
			for (int i = fromLevel; i < toLevel; i++)
			{
				cost += GetUpgradeCost(i);
			}
			return cost;
		}

		public static double GetCutValue(int level)
		{
			string value = GetData(level).value;
			if (AbTestActor.IsInGarageSystemTest())
				value = TDFoodValueATable.GetData(level).value;
			double cutValue = double.Parse(value, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.FoodValueBuffActive())
			{
				// Unlike the cost discount, the value is multiplied by the buff value itself. For
				// example, "50" with a buff value of 2 gives 100. Both branches read the same
				// GetBuffValue.
				cutValue *= TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return cutValue;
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
			m_DataCache.Clear();
			m_DataList.Clear();
			Ixberex.DataStreamReader dataReader = new Ixberex.DataStreamReader(fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDFoodValue.GetFieldHeadIndex());
			for (int row = 0; row < rowCount; row++)
			{
				TDFoodValue memberInstance = new TDFoodValue();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Ixberex.Log.i("Parse Success TDFoodValue");
		}

		private static void OnAddRow(TDFoodValue memberInstance)
		{
			int key = memberInstance.level;
			// The first row for a level is kept and later duplicates are only logged, so count
			// equals dataList.Count.
			if (m_DataCache.ContainsKey(key))
			{
				Ixberex.Log.e("Invaild,  TDFoodValueTable Id already exists " + key);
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

		public static List<TDFoodValue> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDFoodValue GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Ixberex.Log.w("Can't find key " + key + " in TDFoodValue");
			return null;
		}
	}
}
