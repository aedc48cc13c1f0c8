/*
 * Static lookup of offline-time rows keyed by level, with helpers for upgrade costs and the
 * offline value. Parse clears and refills a level dictionary and a load-order list, and every
 * helper goes through GetData, so a table must be loaded first. Costs take the daily discount buff
 * into account; the offline value does not.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public static class TDOfflineTimeTable
	{
		static void CompleteRowAdd(TDOfflineTime tdData)
		{

		}

		public static double GetUpgradeCost(int level)
		{
			double cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
			{
				// With a discount value of 0.25, a cost of 400 becomes 400 × 0.75 = 300.
				cost *= 1f - TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}

			return cost;
		}

		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// Both ends are capped at 2000, so 1998 to 2005 sums only levels 1998 and 1999, and an
			// empty range gives 0.
			fromLevel = Mathf.Min(fromLevel, 2000);
			toLevel = Mathf.Min(toLevel, 2000);

			double cost = 0;
			for (int i = fromLevel; i < toLevel; i++)
			{
				cost += GetUpgradeCost(i);
			}
			
			return cost;
		}

		public static float GetOfflineValue(int level)
		{
			// Parsed with the invariant culture so a decimal point reads the same on any locale;
			// no buff applies here.
			return float.Parse(GetData(level).offlineTime, CultureInfo.InvariantCulture);
		}

		public static bool IsBigUpdate(int level)
		{
			return GetData(level).bigUpdate;
		}

		/////////////TDTable

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "OfflineTime");
		static public TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		private static Dictionary<int, TDOfflineTime> m_DataCache = new Dictionary<int, TDOfflineTime>();
		
		private static List<TDOfflineTime> m_DataList = new List<TDOfflineTime>();

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int count = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDOfflineTime.GetFieldHeadIndex());

			for (int i = 0; i < count; ++i)
			{
				TDOfflineTime _memberInstance = new TDOfflineTime();
				_memberInstance.ReadRow(dataR, filedIndex);
				// OnAddRow stores the row before Reset and CompleteRowAdd run, and both do nothing
				// for this row type.
				OnAddRow(_memberInstance);
				_memberInstance.Reset();
				CompleteRowAdd(_memberInstance);
			}
			Log.i(string.Format("Parse Success TDOfflineTime"));
		}

		static void OnAddRow(TDOfflineTime memberInstance)
		{
			int id = memberInstance.level;
			if (m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDOfflineTimeTable Id already exists {0}", id));
			}
			else
			{
				m_DataCache.Add(id, memberInstance);
				m_DataList.Add(memberInstance);
			}
		}

		static public void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

		public static int count
		{
			get { return m_DataCache.Count; }
		}

		public static List<TDOfflineTime> dataList
		{
			get { return m_DataList; }
		}

		public static TDOfflineTime GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDOfflineTime", key));
				return null;
			}
		}
	}
}
