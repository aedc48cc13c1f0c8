/*
 * Holds the FoodValue_a rows keyed by level. TDFoodValueTable reads this table's cost and value
 * strings in place of its own while AbTestActor.IsInGarageSystemTest() is true, so every level
 * asked for there must also exist here. Parse rebuilds the dictionary and list from the bytes,
 * with ReadRow mapping each column through GetFieldHeadIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDFoodValueA 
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
				// Each column id is turned into a slot 0–3 from GetFieldHeadIndex. Any other slot
				// takes the default branch and makes no read call, so that field keeps its initial
				// value.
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

		/// <summary>
		/// Header names map to the case labels in ReadRow, and both must change together.
		/// </summary>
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

	public static class TDFoodValueATable
	{
		private static Ixberex.TDTableMetaData m_MetaData   = new Ixberex.TDTableMetaData(Parse, "FoodValue_a");
		private static Dictionary<int, TDFoodValueA> m_DataCache = new Dictionary<int, TDFoodValueA>();
		private static List<TDFoodValueA> m_DataList = new List<TDFoodValueA>();

		private static void CompleteRowAdd(TDFoodValueA tdData)
		{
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
			// Both stores are emptied before reading, so Reload replaces the old rows instead of
			// adding to them.
			m_DataCache.Clear();
			m_DataList.Clear();
			Ixberex.DataStreamReader dataReader = new Ixberex.DataStreamReader(fileData);
			int rowCount = dataReader.GetRowCount();
			int[] filedIndex = dataReader.GetFieldIndex(TDFoodValueA.GetFieldHeadIndex());
			for (int row = 0; row < rowCount; row++)
			{
				TDFoodValueA memberInstance = new TDFoodValueA();
				memberInstance.ReadRow(dataReader, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Ixberex.Log.i("Parse Success TDFoodValueA");
		}

		private static void OnAddRow(TDFoodValueA memberInstance)
		{
			int key = memberInstance.level;
			// A repeated level keeps the first row, and the later one is logged and added to
			// neither store.
			if (m_DataCache.ContainsKey(key))
			{
				Ixberex.Log.e("Invaild,  TDFoodValueATable Id already exists " + key);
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

		public static List<TDFoodValueA> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDFoodValueA GetData(int key)
		{
			// Returns null after logging a warning, so a caller that reads a field straight off
			// the result throws for an absent level.
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Ixberex.Log.w("Can't find key " + key + " in TDFoodValueA");
			return null;
		}
	}
}
