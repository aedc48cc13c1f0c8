/*
 * Loads the GarageKit8Config table into a dictionary keyed by level and a list in file order, and
 * answers cost, coin value and cooldown queries from them. Parse, called directly, through Reload
 * or through the metadata it is given to, wipes and refills both collections. All queries go
 * through GetData.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
	public static class TDGarageKit8ConfigTable
	{

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "GarageKit8Config");
		private static void CompleteRowAdd(TDGarageKit8Config tdData) {
		}


		private static Dictionary<int, TDGarageKit8Config> m_DataCache = new Dictionary<int, TDGarageKit8Config>();
		private static List<TDGarageKit8Config> m_DataList = new List<TDGarageKit8Config>();

		public static double GetUpgradeCost(int level)
		{
			// Parsing with the invariant culture keeps "2.5" as 2.5 regardless of the device's
			// decimal separator.
			return double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
		}
		public static double GetUpgradeLevelsCost(int fromLevel, int toLevel)
		{
			// Both bounds are clamped to count - 1, and the loop sums levels fromLevel to toLevel
			// - 1. Example: with 6 rows, from 0 to 100 becomes 0 to 5 and adds levels 0–4. If
			// fromLevel is not below toLevel, the sum is 0.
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
			return double.Parse(GetData(level).value, CultureInfo.InvariantCulture);
		}
		
		public static int GetCDTime(int level)
		{
			return GetData(level).cDTime;
		}

		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		public static void Parse(byte[] fileData)
		{
			// Clearing first makes a reload replace the old data rather than merge into it.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);

			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDGarageKit8Config.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDGarageKit8Config memberInstance = new TDGarageKit8Config();
				memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDGarageKit8Config"));
		}

		private static void OnAddRow(TDGarageKit8Config memberInstance)
		{
			int key = memberInstance.level;
			// A repeated level is logged and ignored, so the first row for that level stays in
			// both collections.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDGarageKit8ConfigTable Id already exists {0}", key));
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

		public static List<TDGarageKit8Config> dataList
		{
			get { return m_DataList; }
		}

		public static TDGarageKit8Config GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDGarageKit8Config", key));
			// An unknown key logs a warning and returns null, the default for this class.
			return default;
		}
	}
}
