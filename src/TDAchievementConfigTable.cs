/*
 * Loads the achievement table from raw bytes into a static id-keyed dictionary and a list in file
 * order, then builds display entries from those rows. Parse clears both stores, reads each row
 * into a TDAchievementConfig, and keeps the first row for each id. Reload simply runs Parse again.
 * GetAllAchievementList walks the list in file order. It turns each row into an
 * AchievementMgr.AchievementData with a parsed enum type, a random global finish figure and a
 * localized description.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDAchievementConfigTable
	{
		/// <summary>
		/// Registers Parse under the table name AchievementConfig, so the metadata carries both the
		/// name and the routine that fills this table.
		/// </summary>
		private static TDTableMetaData m_MetaData = new TDTableMetaData(
			Parse,
			"AchievementConfig"
		);
		/// <summary>
		/// The dictionary and the list hold the same row objects: the dictionary serves lookups by
		/// id, and the list keeps the rows in file order.
		/// </summary>
		private static Dictionary<int,TDAchievementConfig> m_DataCache = new Dictionary<int,TDAchievementConfig>();
		private static List<TDAchievementConfig> m_DataList = new List<TDAchievementConfig>();

		public static TDTableMetaData metaData
		{
			get
			{
				return m_MetaData;
			}
		}

		public static void Parse(byte[] fileData)
		{
			// Clearing first makes a reload replace the data instead of merging it, so a row
			// removed from the file is gone afterwards.
			m_DataCache.Clear();
			m_DataList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int rowCount = dataR.GetRowCount();
			int[] fieldIndex = dataR.GetFieldIndex(TDAchievementConfig.GetFieldHeadIndex());
			for (int i = 0; i < rowCount; ++i)
			{
				TDAchievementConfig memberInstance = new TDAchievementConfig();
				memberInstance.ReadRow(dataR, fieldIndex);
				// OnAddRow stores the row before Reset and CompleteRowAdd run; both are empty for
				// this type.
				OnAddRow(memberInstance);
				memberInstance.Reset();
				CompleteRowAdd(memberInstance);
			}
			Log.i(string.Format("Parse Success TDAchievementConfig"));
		}

		private static void OnAddRow(TDAchievementConfig memberInstance)
		{
			int key = memberInstance.id;
			// A repeated id is logged and the later row is dropped, so the first row wins and
			// count always matches dataList.Count.
			if (m_DataCache.ContainsKey(key))
			{
				Log.e(string.Format("Invaild,  TDAchievementConfigTable Id already exists {0}", key));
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
		/// Returns the live list, not a copy; a caller that changes it changes the table until the
		/// next Parse.
		/// </summary>
		public static List<TDAchievementConfig> dataList
		{
			get
			{
				return m_DataList;
			}
		}

		/// <summary>
		/// An unknown key logs a warning and returns null, so callers must check the result.
		/// </summary>
		public static TDAchievementConfig GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDAchievementConfig", key));
				return null;
			}
		}

		private static void CompleteRowAdd(TDAchievementConfig tdData)
		{

		}

		public static List<AchievementMgr.AchievementData> GetAllAchievementList()
		{
			List<AchievementMgr.AchievementData> dataList = new List<AchievementMgr.AchievementData>();
			for (int i = 0; i < m_DataList.Count; i++)
			{
				AchievementMgr.AchievementData data = new AchievementMgr.AchievementData();
				data.id = m_DataList[i].id;
				// Enum.Parse is case-sensitive here and throws if achievementType is not an
				// AchievementType member name, which stops the whole list build.
				data.type = (AchievementType)Enum.Parse(typeof(AchievementType), m_DataList[i].achievementType);
				data.targetId = m_DataList[i].achievementContent;
				data.finishValue = m_DataList[i].achievementValue;

				// CompleteRate must be "min,max", parsed in the invariant culture. For "12.5,30" a
				// float in [12.5, 30] is drawn and shown as, for example, "21.3". Fewer than two
				// parts throws.
				string[] completeRateStr = m_DataList[i].completeRate.Split(',');
				float minRat = float.Parse(completeRateStr[0], CultureInfo.InvariantCulture);
				float maxRate = float.Parse(completeRateStr[1], CultureInfo.InvariantCulture);
				data.globalFinish = UnityEngine.Random.Range(minRat, maxRate).ToString("F1");
				// A content of "-1" means the row has no target; the else branch then formats the
				// description from the finish value alone.
				if (m_DataList[i].achievementContent != "-1")
                {
					switch (data.type)
					{
						case AchievementType.CutFood:
							{
								// The content is parsed as a shop item id with int.Parse, so a
								// non-numeric content throws here.
								string itemName = TDShopConfigTable.GetItemName(int.Parse(m_DataList[i].achievementContent));
								data.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), m_DataList[i].achievementValue, itemName);
							}
							break;
						case AchievementType.UnlockFood:
						case AchievementType.UnlockKnife:
							{
								string itemName = TDShopConfigTable.GetItemName(int.Parse(m_DataList[i].achievementContent));
								data.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), itemName);
							}
							break;
						case AchievementType.PropertyLevel:
							// The language key includes the content: type "PropertyLevel" with
							// content "2" looks up "PropertyLevel2_Detail" and fills it with
							// achievementValue.
							data.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + m_DataList[i].achievementContent + "_Detail"), m_DataList[i].achievementValue);
							break;
						default:
							data.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), m_DataList[i].achievementValue);

							break;
					}
				}
                else
                {
					string finishValue = data.finishValue;
					if(data.type == AchievementType.GetCoin)
                    {
						// For GetCoin, the finish value is parsed as an invariant-culture double
						// and shortened by StringHelper.MinifyFormat before it goes into the text;
						// other types use the raw string.
						finishValue = StringHelper.MinifyFormat(double.Parse(data.finishValue, CultureInfo.InvariantCulture));
					}
					data.description = string.Format(TDLanguageTable.Get(m_DataList[i].achievementType + "_Detail"), finishValue);
				}

				dataList.Add(data);
			}

			return dataList;
		}
	}
}
