/*
 * Loads the KnifeEndurance table from bytes into a dictionary keyed by level and a list in file
 * order, and parses each row's cost and autoTime text on demand. Parse, reached directly, through
 * Reload or through the metadata it is handed to, clears both collections and adds rows through
 * OnAddRow. The getters see only the latest parse.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;
using UnityEngine;


namespace SydaTia.Game
{
	public static class TDKnifeEnduranceTable
	{

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "KnifeEndurance");
		private static void CompleteRowAdd(TDKnifeEndurance tdData) {
		}


		private static Dictionary<int, TDKnifeEndurance> m_DataCache = new Dictionary<int, TDKnifeEndurance>();
		private static List<TDKnifeEndurance> m_DataList = new List<TDKnifeEndurance>();

		public static double GetUpgradeCost(int level)
		{
			return double.Parse(GetData(level).cost, CultureInfo.InvariantCulture);
		}
		public static float GetAutoTime(int level)
		{
			// autoTime is parsed as a float with the invariant culture, so "1.5" reads the same on
			// every locale.
			return float.Parse(GetData(level).autoTime, CultureInfo.InvariantCulture);
		}

		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		public static void Parse(byte[] fileData)
		{
			// Clearing first keeps a reload from merging old rows with new ones.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);

			int rowCount = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDKnifeEndurance.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; i++)
			{
				TDKnifeEndurance memberInstance = new TDKnifeEndurance();
				memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDKnifeEndurance"));
		}

		private static void OnAddRow(TDKnifeEndurance memberInstance)
		{
			int key = memberInstance.level;
			// On a duplicate level the first row is kept, and the later one is logged and left out
			// of both collections.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDKnifeEnduranceTable Id already exists {0}", key));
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

		public static List<TDKnifeEndurance> dataList
		{
			get { return m_DataList; }
		}

		public static TDKnifeEndurance GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			Log.w(string.Format("Can't find key {0} in TDKnifeEndurance", key));
			// A missing key logs a warning and returns null, which is the default for this class.
			return default;
		}
	}
}
