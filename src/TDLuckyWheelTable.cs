/*
 * Static lookup of lucky-wheel rows keyed by Id, plus running totals of the rows' Rate weights
 * used to pick a reward from a number. Parse clears and refills the dictionary, the list and the
 * totals together. CalcReward reads the totals, so its results depend on the last Parse.
 */
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDLuckyWheelTable
	{
		/// <summary>
		/// Holds cumulative weights in load order, so rates 30, 50 and 20 give 30, 80 and 100.
		/// CompleteRowAdd runs for every row read, including one that OnAddRow skipped as a
		/// duplicate.
		/// </summary>
		static List<int> rates = new List<int>();
		static void CompleteRowAdd(TDLuckyWheel tdData)
		{
			if (rates.Count == 0)
			{
				rates.Add(tdData.rate);
			}
			else
			{
				rates.Add(rates[rates.Count-1] + tdData.rate);
			}
		}

		public static int CalcReward(int num)
		{
			Log.w("======random num======" + num);
			// Finds the band num falls in and returns its position plus 1001. With totals 30, 80
			// and 100, num 45 sits in [30, 80) and gives 1002.
			for (int i = 0; i < count; i++)
			{
				if (i == 0)
				{
					if (num < rates[i])
					{
						return (i + 1001);
					}
				}
				else if(num >= rates[i - 1] && num < rates[i])
				{
					return (i + 1001);
				}
			}
			// A num at or above the last total, or an empty table, falls back to 1001.
			return 1001;
		}

		/////////////TDTable

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "LuckyWheel");
		static public TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		private static Dictionary<int, TDLuckyWheel> m_DataCache = new Dictionary<int, TDLuckyWheel>();
		
		private static List<TDLuckyWheel> m_DataList = new List<TDLuckyWheel>();

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			rates.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int count = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDLuckyWheel.GetFieldHeadIndex());

			for (int i = 0; i < count; ++i)
			{
				TDLuckyWheel _memberInstance = new TDLuckyWheel();
				_memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(_memberInstance);
				_memberInstance.Reset();
				CompleteRowAdd(_memberInstance);
			}
			Log.i(string.Format("Parse Success TDLuckyWheel"));
		}

		static void OnAddRow(TDLuckyWheel memberInstance)
		{
			int id = memberInstance.id;
			if (m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDLuckyWheelTable Id already exists {0}", id));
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

		public static List<TDLuckyWheel> dataList
		{
			get { return m_DataList; }
		}

		public static TDLuckyWheel GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDLuckyWheel", key));
				return null;
			}
		}
	}
}
