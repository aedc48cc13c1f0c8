/*
 * Static lookup of knife-speed rows keyed by level, with helpers that turn each row's text values
 * into numbers and apply daily buffs. Parse fills a level-to-row dictionary and a list in file
 * order, and every getter reads through GetData, so Parse or Reload must run before any lookup.
 * Costs are cut by an active discount buff, and fall and delay times are divided by an active
 * speed buff.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public static class TDKnifeSpeedTable
	{
		static void CompleteRowAdd(TDKnifeSpeed tdData)
		{

		}

		public static double GetUpgradeCost(int level)
		{
			// Cost is stored as text and parsed with the invariant culture, so "1.5" reads the
			// same on any device locale. With a discount buff value of 0.2, a cost of 200 becomes
			// 200 × 0.8 = 160.
			double cost = double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.CostDiscountBuffActive())
			{
				cost *= 1f - TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}

			return cost;
		}

		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// Both ends are capped at 50 before summing levels fromLevel up to toLevel - 1. For
			// example, 48 to 60 becomes 48 to 50 and adds only levels 48 and 49, and a fromLevel
			// not below toLevel gives 0.
			fromLevel = Mathf.Min(fromLevel, 50);
			toLevel = Mathf.Min(toLevel, 50);

			double cost = 0;
			for (int i = fromLevel; i < toLevel; i++)
			{
				cost += GetUpgradeCost(i);
			}
			
			return cost;
		}

		public static float GetFallTime(int level)
		{
			float time = float.Parse(GetData(level).speedTime, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.KnifeSpeedBuffActive())
			{
				// Dividing by the buff value shortens the time; a value of 2 halves it.
				time /= TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return time;
		}

		public static float GetDelayTime(int level)
		{
			float time = float.Parse(GetData(level).delayTime, CultureInfo.InvariantCulture);
			if (TSingleton<DailyBuffMgr>.S.KnifeSpeedBuffActive())
			{
				time /= TSingleton<DailyBuffMgr>.S.GetBuffValue;
			}
			return time;
		}

		public static bool IsBigUpdate(int level)
		{
			return GetData(level).bigUpdate;
		}

		/////////////TDTable

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "KnifeSpeed");
		static public TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		private static Dictionary<int, TDKnifeSpeed> m_DataCache = new Dictionary<int, TDKnifeSpeed>();
		
		private static List<TDKnifeSpeed> m_DataList = new List<TDKnifeSpeed>();

		public static void Parse(byte[] fileData)
		{
			// Clearing first makes Reload replace the table instead of adding to it.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int count = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDKnifeSpeed.GetFieldHeadIndex());

			for (int i = 0; i < count; ++i)
			{
				TDKnifeSpeed _memberInstance = new TDKnifeSpeed();
				_memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(_memberInstance);
				_memberInstance.Reset();
				CompleteRowAdd(_memberInstance);
			}
			Log.i(string.Format("Parse Success TDKnifeSpeed"));
		}

		static void OnAddRow(TDKnifeSpeed memberInstance)
		{
			int id = memberInstance.level;
			// When a level repeats, the first row stays and later ones are only logged.
			if (m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDKnifeSpeedTable Id already exists {0}", id));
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

		public static List<TDKnifeSpeed> dataList
		{
			get { return m_DataList; }
		}

		public static TDKnifeSpeed GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDKnifeSpeed", key));
				return null;
			}
		}
	}
}
