/*
 * Loads the FoodSize table from raw bytes into a per-level lookup and turns its text columns into
 * numbers for upgrade cost and cut width. Parse empties both static stores, fills one TDFoodSize
 * per row through ReadRow using the slot map from GetFieldHeadIndex, and registers it by level.
 * GetData is the single lookup behind every helper, and it returns null with a warning for an
 * absent level.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDFoodSize 
	{
		private EInt m_Level = 0;
		private string m_Cost;
		private string m_Size;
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

		public string size
		{
			get
			{
				return m_Size;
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
				// filedIndex turns the reader's column id into a slot from GetFieldHeadIndex. A
				// slot outside 0–3 falls to default, where no read call is made, so any field not
				// set here keeps its initial value.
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
							m_Size = dataR.ReadString();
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

		/// <summary>
		/// These slot numbers must match the case labels in ReadRow; changing one side alone leaves
		/// that column unassigned.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> tableHeadIndex = new Dictionary<string, int>(4);
            tableHeadIndex.Add("Level",0);
            tableHeadIndex.Add("Cost",1);
            tableHeadIndex.Add("Size",2);
            tableHeadIndex.Add("BigUpdate",3);
			return tableHeadIndex;
		}

	}

	public static class TDFoodSizeTable
	{
		private static Ixberex.TDTableMetaData m_MetaData   = new Ixberex.TDTableMetaData(Parse, "FoodSize");
		private static Dictionary<int, TDFoodSize> m_DataCache = new Dictionary<int, TDFoodSize>();
		private static List<TDFoodSize> m_DataList = new List<TDFoodSize>();

		private static void CompleteRowAdd(TDFoodSize tdData)
		{
		}

		public static double GetUpgradeCost(int level)
		{
			// The invariant culture makes "12.5" parse the same way on every device locale. For an
			// absent level GetData returns null, and reading .cost from it throws.
			return double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
		}

		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// Both ends are capped at 200, and the loop adds the costs of levels fromLevel through
			// toLevel - 1. For example, 198 to 205 becomes 198 to 200 and adds levels 198 and 199;
			// fromLevel >= toLevel gives 0.
			fromLevel = Mathf.Min(fromLevel, 200);
			toLevel = Mathf.Min(toLevel, 200);
			double cost = 0;
			for (int i = fromLevel; i < toLevel; i++)
			{
				cost += GetUpgradeCost(i);
			}
			return cost;
		}

		public static float GetCutWidth(int level)
		{
			return float.Parse(GetData(level).size, CultureInfo.InvariantCulture);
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
			int[] filedIndex = dataReader.GetFieldIndex(TDFoodSize.GetFieldHeadIndex());
			for (int row = 0; row < rowCount; row++)
			{
				TDFoodSize memberInstance = new TDFoodSize();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Ixberex.Log.i("Parse Success TDFoodSize");
		}

		private static void OnAddRow(TDFoodSize memberInstance)
		{
			int key = memberInstance.level;
			// The first row with a level wins, and later duplicates are logged and left out of
			// both stores, so count equals dataList.Count.
			if (m_DataCache.ContainsKey(key))
			{
				Ixberex.Log.e("Invaild,  TDFoodSizeTable Id already exists " + key);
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

		public static List<TDFoodSize> dataList
		{
			get
			{
				// Returns the live list in file order, not a copy.
				return m_DataList;
			}
		}

		public static TDFoodSize GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Ixberex.Log.w("Can't find key " + key + " in TDFoodSize");
			return null;
		}
	}
}
