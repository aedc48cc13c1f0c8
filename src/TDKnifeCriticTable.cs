/*
 * Loads the KnifeCritic table into a dictionary keyed by level and a list in file order, and turns
 * its text fields into upgrade costs and critic rates. Unlike the plain lookups, both getters also
 * consult the DailyBuffMgr singleton on every call. A cost discount or a critic bonus therefore
 * takes effect as soon as the manager reports it active, with no re-parse. Parse, also used by
 * Reload and handed to the metadata, rebuilds both collections.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
	public static class TDKnifeCriticTable
	{

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "KnifeCritic");
		private static void CompleteRowAdd(TDKnifeCritic tdData) {
		}


		private static Dictionary<int, TDKnifeCritic> m_DataCache = new Dictionary<int, TDKnifeCritic>();
		private static List<TDKnifeCritic> m_DataList = new List<TDKnifeCritic>();

		public static double GetUpgradeCost(int level)
		{
			double cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
			{
				// The active discount scales the cost down by the buff value. Example: a cost of
				// 200 with a buff value of 0.2 becomes 200 × 0.8 = 160.
				cost *= 1 - TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return cost;
		}
		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// The cap here is a fixed 1500, not count - 1, so both bounds stop at level 1500
			// however many rows were loaded. Levels fromLevel to toLevel - 1 are summed, each one
			// through GetUpgradeCost so the discount applies per level. A reversed range gives 0.
			fromLevel = Mathf.Min(fromLevel, 1500);
			toLevel = Mathf.Min(toLevel, 1500); 
			double cost = 0;
			for (int i = fromLevel; i < toLevel; i++)
			{
				cost += GetUpgradeCost(i);
			}
			return cost;
		}
		public static float GetCriticRate(int level)
		{
			float criticRate = float.Parse(GetData(level).criticRate, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.KnifeCriticBuffActive())
			{
				// The bonus is added, not multiplied. Example: a rate of 0.05 with a buff value of
				// 0.1 becomes 0.15.
				criticRate += TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return criticRate;
		}

		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		public static void Parse(byte[] fileData)
		{
			// Clearing first makes a reload replace the previous rows.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);

			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDKnifeCritic.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDKnifeCritic memberInstance = new TDKnifeCritic();
				memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDKnifeCritic"));
		}

		private static void OnAddRow(TDKnifeCritic memberInstance)
		{
			int key = memberInstance.level;
			// A duplicate level is logged and skipped, so the first row with that level is the one
			// kept.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDKnifeCriticTable Id already exists {0}", key));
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
			get { return m_DataCache.Count; }
		}

		public static List<TDKnifeCritic> dataList
		{
			get { return m_DataList; }
		}

		public static TDKnifeCritic GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDKnifeCritic", key));
			return default;
		}
	}
}
