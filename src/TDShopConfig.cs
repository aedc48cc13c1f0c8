/*
 * Defines the ShopConfig row type and three static tables, each of which loads a byte buffer into
 * a dictionary keyed by an integer id and a list kept in row order. TDShopConfigTable.Parse calls
 * TDShopConfig.ReadRow once per row, mapping each column through the index array built from
 * GetFieldHeadIndex, and OnAddRow then stores the result. Parse clears both collections first, so
 * Reload replaces the previous contents rather than merging with them. TDShopConfigTable also
 * turns the stored strings into an enum cost type, a localized name and a numeric unlock cost.
 * TDGuideSpeedTable repeats the same loading pattern for TDGuideSpeed rows keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixberex;

namespace SydaTia.Game
{
	public class TDShopConfig
	{
		/// <summary>
		/// Stays 0 when a row has no Id column, so two such rows both land on key 0 and OnAddRow
		/// keeps only the first.
		/// </summary>
		private EInt m_Id = 0;
		private string m_ItemName;
		private string m_ItemType;
		private EInt m_UnlockPrestigeLevel = 0;
		private string m_CostType;
		private string m_CostValue;
		private string m_PrefabName;
		private string m_IconName;
		
		public void Reset()
		{
		}

		public int id
		{
			get { return m_Id; }
		}

		public string itemName
		{
			get { return m_ItemName; }
		}

		public string itemType
		{
			get { return m_ItemType; }
		}

		public int unlockPrestigeLevel
		{
			get { return m_UnlockPrestigeLevel; }
		}

		public string costType
		{
			get { return m_CostType; }
		}

		public string costValue
		{
			get { return m_CostValue; }
		}

		public string prefabName
		{
			get { return m_PrefabName; }
		}

		public string iconName
		{
			get { return m_IconName; }
		}

		/// <summary>
		/// Reads fields until MoreFieldOnRow returns -1, using the returned position to pick a
		/// field number from filedIndex. Numbers outside 0 to 7 assign nothing, and fields that are
		/// never reached keep their initial values.
		/// </summary>
		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int line = 0;
			while (true)
			{
				line = dataR.MoreFieldOnRow();
				if (line == -1)
					break;
				switch (filedIndex[line])
				{
					case 0: m_Id = dataR.ReadInt(); break;
					case 1: m_ItemName = dataR.ReadString(); break;
					case 2: m_ItemType = dataR.ReadString(); break;
					case 3: m_UnlockPrestigeLevel = dataR.ReadInt(); break;
					case 4: m_CostType = dataR.ReadString(); break;
					case 5: m_CostValue = dataR.ReadString(); break;
					case 6: m_PrefabName = dataR.ReadString(); break;
					case 7: m_IconName = dataR.ReadString(); break;
					default: break;
				}
			}
		}

		/// <summary>
		/// The numbers here are the case labels in ReadRow, so a new column needs a matching entry
		/// in both places. Dictionary.Add throws if a name is repeated.
		/// </summary>
		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> rDic = new Dictionary<string, int>(8);
			rDic.Add("Id", 0);
			rDic.Add("ItemName", 1);
			rDic.Add("ItemType", 2);
			rDic.Add("UnlockPrestigeLevel", 3);
			rDic.Add("CostType", 4);
			rDic.Add("CostValue", 5);
			rDic.Add("PrefabName", 6);
			rDic.Add("IconName", 7);
			return rDic;
		}
	}

	public static class TDShopConfigTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "ShopConfig");

		private static Dictionary<int, TDShopConfig> m_DataCache = new Dictionary<int, TDShopConfig>();

		private static List<TDShopConfig> m_DataList = new List<TDShopConfig>();

		private static void CompleteRowAdd(TDShopConfig tdData)
		{
		}

		public static ShopItemCostType GetCostType(int id)
		{
			string costType = GetData(id).costType;
			// Enum.Parse matches member names case-sensitively and throws ArgumentException when
			// costType names no ShopItemCostType member. It also accepts a numeric string.
			return (ShopItemCostType) Enum.Parse(typeof(ShopItemCostType), costType);
		}

		public static string GetItemName(int id)
		{
			// itemName is passed to TDLanguageTable as a lookup key rather than returned as the
			// display text.
			return TDLanguageTable.Get(GetData(id).itemName);
		}

		public static int GetUnlockPrestige(int id)
		{
			return GetData(id).unlockPrestigeLevel;
		}

		/// <summary>
		/// Double.Parse throws FormatException on text that is not a number, while "1.5E3" yields
		/// 1500.
		/// </summary>
		public static double GetUnlockCost(int id)
		{
			// costValue is text parsed in the invariant culture, so its decimal separator is a point.
			return Double.Parse(GetData(id).costValue, CultureInfo.InvariantCulture);
		}

		public static string GetPrefabName(int id)
		{
			return GetData(id).prefabName;
		}
		
		public static string GetIconName(int id)
		{
			return GetData(id).iconName;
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
			int[] rFieldIndex = rDataStreamReader.GetFieldIndex(TDShopConfig.GetFieldHeadIndex());

			for (int i = 0; i < iRowCount; i++) {
				TDShopConfig rTD = new TDShopConfig();
				rTD.ReadRow(rDataStreamReader, rFieldIndex);
				OnAddRow(rTD);
				rTD.Reset();
				CompleteRowAdd(rTD);
			}
			Log.i(string.Format ("Parse Success TDShopConfig"));
		}

		/// <summary>
		/// On a repeated id the first row wins: the later row is logged as an error and left out of
		/// both the dictionary and the list, so count and dataList always agree.
		/// </summary>
		static void OnAddRow(TDShopConfig memberInstance)
		{
			int id = memberInstance.id;
			if (m_DataCache.ContainsKey(id)) {
				Log.e(string.Format("Invaild,  TDShopConfig" + "Table" + " Id already exists {0}", id));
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

		public static List<TDShopConfig> dataList
		{
			get { return m_DataList; }
		}

		/// <summary>
		/// Returns null and logs a warning for an unknown id, so every Get helper above needs an id
		/// that is present in the loaded table.
		/// </summary>
		public static TDShopConfig GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDShopConfig", key));
			return null;
		}
	}

	/// <summary>
	/// Follows the same load, duplicate and lookup rules as TDShopConfigTable, registered under the
	/// name guide_speed and keyed by TDGuideSpeed.id.
	/// </summary>
	public static class TDGuideSpeedTable
	{
		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "guide_speed");

		private static Dictionary<int, TDGuideSpeed> m_DataCache = new Dictionary<int, TDGuideSpeed>();

		private static List<TDGuideSpeed> m_DataList = new List<TDGuideSpeed>();

		private static void CompleteRowAdd(TDGuideSpeed tdData)
		{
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
			int[] rFieldIndex = rDataStreamReader.GetFieldIndex(TDGuideSpeed.GetFieldHeadIndex());

			for (int i = 0; i < iRowCount; i++) {
				TDGuideSpeed rTD = new TDGuideSpeed();
				rTD.ReadRow(rDataStreamReader, rFieldIndex);
				OnAddRow(rTD);
				rTD.Reset();
				CompleteRowAdd(rTD);
			}
			Log.i(string.Format ("Parse Success TDGuideSpeed"));
		}

		static void OnAddRow(TDGuideSpeed memberInstance)
		{
			int id = memberInstance.id;
			if (m_DataCache.ContainsKey(id)) {
				Log.e(string.Format("Invaild,  TDGuideSpeed" + "Table" + " Id already exists {0}", id));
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

		public static List<TDGuideSpeed> dataList
		{
			get { return m_DataList; }
		}

		public static TDGuideSpeed GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
				return m_DataCache[key];
			Log.w(string.Format("Can't find key {0} in TDGuideSpeed", key));
			return null;
		}
	}
}
