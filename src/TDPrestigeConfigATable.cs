/*
 * Static lookup of TDPrestigeConfigA rows from the "PrestigeConfig_a" table, keyed by prestige
 * level. Parse clears and refills a dictionary and a load-order list, which count, dataList and
 * GetData then read. GetData logs a warning and returns null for a level that was not loaded.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDPrestigeConfigATable
	{
		static void CompleteRowAdd(TDPrestigeConfigA tdData)
		{

		}

		/////////////TDTable

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "PrestigeConfig_a");
		static public TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		private static Dictionary<int, TDPrestigeConfigA> m_DataCache = new Dictionary<int, TDPrestigeConfigA>();
		
		private static List<TDPrestigeConfigA> m_DataList = new List<TDPrestigeConfigA>();

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int count = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDPrestigeConfigA.GetFieldHeadIndex());

			// Each row is read, stored by OnAddRow, then passed to Reset and CompleteRowAdd, which
			// do nothing for this row type.
			for (int i = 0; i < count; ++i)
			{
				TDPrestigeConfigA _memberInstance = new TDPrestigeConfigA();
				_memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(_memberInstance);
				_memberInstance.Reset();
				CompleteRowAdd(_memberInstance);
			}
			Log.i(string.Format("Parse Success TDPrestigeConfigA"));
		}

		static void OnAddRow(TDPrestigeConfigA memberInstance)
		{
			int id = memberInstance.prestigeLevel;
			// If a prestige level repeats, the earlier row is kept and the later one is only
			// logged.
			if (m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDPrestigeConfigATable Id already exists {0}", id));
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

		public static List<TDPrestigeConfigA> dataList
		{
			// This returns the same list that Parse clears and refills, so a later Reload changes
			// what a caller holds.
			get { return m_DataList; }
		}

		public static TDPrestigeConfigA GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDPrestigeConfigA", key));
				return null;
			}
		}
	}
}
