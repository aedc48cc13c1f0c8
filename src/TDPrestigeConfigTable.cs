/*
 * Loads the PrestigeConfig table from a byte buffer into a dictionary keyed by prestige level and
 * a list kept in row order, then answers cost and factor queries per level. Parse clears both
 * collections and refills them row by row through OnAddRow, so Reload replaces the whole table.
 * The metadata object carries Parse so the table can be loaded by name. GetUpgradeCost and
 * GetFactor read this table, or the TDPrestigeConfigATable table for the same level when
 * AbTestActor reports the garage system test.
 */
using System.Collections.Generic;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDPrestigeConfigTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "PrestigeConfig");

		private static Dictionary<int, TDPrestigeConfig> m_DataCache = new Dictionary<int, TDPrestigeConfig>();

		private static List<TDPrestigeConfig> m_DataList = new List<TDPrestigeConfig>();

		private static void CompleteRowAdd(TDPrestigeConfig tdData)
		{
		}

		/// <summary>
		/// The level is looked up here before the test check, so it must exist in this table even
		/// when the test table's cost is used. The text is parsed in the invariant culture, so
		/// "2.5" gives 2.5 on any device locale.
		/// </summary>
		public static double GetUpgradeCost(int level)
		{
			var cost = GetData(level).cost;
			
			if (AbTestActor.IsInGarageSystemTest())
			{
				cost = TDPrestigeConfigATable.GetData(level).cost;
			}

			return double.Parse(cost, CultureInfo.InvariantCulture);
		}

		public static int GetFactor(int level)
		{
			if (AbTestActor.IsInGarageSystemTest())
			{
				return TDPrestigeConfigATable.GetData(level).factor;
			}
			return GetData(level).factor;
		}

		public static TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader rDataStreamReader = new DataStreamReader(fileData);
			int iRowCount = rDataStreamReader.GetRowCount();
			int[] rFieldIndex = rDataStreamReader.GetFieldIndex(TDPrestigeConfig.GetFieldHeadIndex());

			for (int i = 0; i < iRowCount; i++) {
				TDPrestigeConfig rTD = new TDPrestigeConfig();
				rTD.ReadRow(rDataStreamReader, rFieldIndex);
				OnAddRow(rTD);
				rTD.Reset();
				CompleteRowAdd(rTD);
			}
			Log.i(string.Format ("Parse Success TDPrestigeConfig"));
		}

		static void OnAddRow(TDPrestigeConfig memberInstance)
		{
			int id = memberInstance.prestigeLevel;
			if (m_DataCache.ContainsKey(id)) {
				Log.e(string.Format("Invaild,  TDPrestigeConfig" + "Table" + " Id already exists {0}", id));
				return;
			}

			m_DataCache.Add(id, memberInstance);
			m_DataList.Add(memberInstance);
		}

		public static void Reload(byte[] fileData)
		{
			Parse(fileData);
		}

		public static int count {
			get { return m_DataCache.Count; }
		}

		public static List<TDPrestigeConfig> dataList
		{
			get { return m_DataList; }
		}

		public static TDPrestigeConfig GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDPrestigeConfig", key));
			return null;
		}
	}
}
