/*
 * Loads the critic-value table into a static level-keyed dictionary and a list in file order, with
 * the same clear-then-fill Parse as the other tables. Lookups by level feed cost and critic
 * figures, and these apply a daily buff read from the DailyBuffMgr singleton. GetUpgradeLevelsCost
 * sums single-level costs over a capped range.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDCriticValueTable 
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(
			Parse,
			"CriticValue"
		);
		private static Dictionary<int,TDCriticValue> m_DataCache = new Dictionary<int,TDCriticValue>();
		private static List<TDCriticValue> m_DataList = new List<TDCriticValue>();

		public static TDTableMetaData metaData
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
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			int[] fieldIndex = dataR.GetFieldIndex(TDCriticValue.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDCriticValue memberInstance = new TDCriticValue();
				memberInstance.ReadRow(dataR, fieldIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDCriticValue"));
		}

		private static void OnAddRow(TDCriticValue memberInstance)
		{
			// Rows are keyed by level, so a repeated level is logged and the later row is ignored.
			int key = memberInstance.level;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDCriticValueTable Id already exists {0}", key));
			}
			else
			{
				m_DataCache.Add(key, memberInstance);
				m_DataList.Add(memberInstance);
			}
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

		public static List<TDCriticValue> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDCriticValue GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDCriticValue", key));
				return null;
			}
		}
		
		private static void CompleteRowAdd(TDCriticValue tdData)
		{

		}

		public static double GetUpgradeCost(int level)
        {
			// The level must exist in the table: GetData returns null otherwise, and reading .cost
			// from null throws.
			double cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
			if(TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
            {
				// With a buff value of 0.2, a cost of 1000 becomes 1000 × 0.8 = 800.
				cost *= 1 - TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return cost;
		}

		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
        {
			// Both ends are clamped to 1500: from 1498 to 1600 sums only levels 1498 and 1499.
			fromLevel = Mathf.Min(fromLevel, 1500);
			toLevel = Mathf.Min(toLevel, 1500);

			double totalCost = 0;
			// toLevel is exclusive, so an empty or reversed range returns 0; GetUpgradeCost checks
			// the discount buff again for each level.
			for (int i = fromLevel; i < toLevel; i++)
            {
				totalCost += GetUpgradeCost(i);
			}
			return totalCost;
        }

		public static float GetCriticValue(int level)
		{
			// The stored value is divided by 100: "150" gives 1.5, and a buff value of 0.2 then
			// makes it 1.5 × 1.2 = 1.8.
			float criticValue = float.Parse(GetData(level).criticValue, CultureInfo.InvariantCulture) / 100;
            if (TSingleton<DailyBuffMgr>.S.KnifeCriticBuffActive())
            {
				criticValue *= 1 + TSingleton<DailyBuffMgr>.S.GetBuffValue;
            }
			return criticValue;
		}

		public static bool IsBigUpdate(int level)
        {
			return GetData(level).bigUpdate;
        }
	}
}
