/*
 * Loads the daily buff table into a static dictionary keyed by buff ID and a list in file order,
 * keeping the first row for each ID. Parse clears both stores, reads each row and stores it, then
 * calls Reset on that same object to fill buffEnum. Reload runs Parse again. GetData logs a
 * warning and returns null for an unknown ID.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDDailyBuffConfigTable 
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(
			Parse,
			"DailyBuffConfig"
		);
		private static Dictionary<int,TDDailyBuffConfig> m_DataCache = new Dictionary<int,TDDailyBuffConfig>();
		private static List<TDDailyBuffConfig> m_DataList = new List<TDDailyBuffConfig>();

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
			int[] fieldIndex = dataR.GetFieldIndex(TDDailyBuffConfig.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDDailyBuffConfig memberInstance = new TDDailyBuffConfig();
				memberInstance.ReadRow(dataR, fieldIndex);
				OnAddRow(memberInstance);
				// Reset comes after OnAddRow, so the stored object gets its buffEnum here. If the
				// type name fails to parse, that row is already stored when the exception ends the
				// loop, and the later rows are never read.
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDDailyBuffConfig"));
		}

		private static void OnAddRow(TDDailyBuffConfig memberInstance)
		{
			int key = memberInstance.buffID;
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDDailyBuffConfigTable Id already exists {0}", key));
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

		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		public static List<TDDailyBuffConfig> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		public static TDDailyBuffConfig GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDDailyBuffConfig", key));
				return null;
			}
		}
		
		private static void CompleteRowAdd(TDDailyBuffConfig tdData)
		{

		}
	}

}
