/*
 * Picks a nine-box reward row by weighted random draw. CompleteRowAdd keeps three running totals
 * of Rate1, Rate2 and Rate3, one per draw slot. GetItemByIndex draws 0–99 against the chosen
 * slot's totals and turns the band's position into an Id of 1001 plus that position. Parse clears
 * the rows and all three totals together. Rows of type Food, Knife or Table are redrawn when
 * noItem is set, or replaced by 1001 when the shop has nothing of that kind left locked.
 */
using System;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public static class TDNineBoxConfigTable
	{
		/// <summary>
		/// Each list holds totals in load order; weights 50, 30 and 20 give 50, 80 and 100.
		/// </summary>
		static List<int> m_FirstList = new List<int>();
		static List<int> m_SecondList = new List<int>();
		static List<int> m_LastList = new List<int>();
		static void CompleteRowAdd(TDNineBoxConfig tdData)
		{
			if (m_FirstList.Count == 0)
			{
				m_FirstList.Add(tdData.rate1);
			}
			else
			{
				m_FirstList.Add(m_FirstList[m_FirstList.Count - 1] + tdData.rate1);
			}
			if (m_SecondList.Count == 0)
			{
				m_SecondList.Add(tdData.rate2);
			}
			else
			{
				m_SecondList.Add(m_SecondList[m_SecondList.Count - 1] + tdData.rate2);
			}
			if (m_LastList.Count == 0)
			{
				m_LastList.Add(tdData.rate3);
			}
			else
			{
				m_LastList.Add(m_LastList[m_LastList.Count - 1] + tdData.rate3);
			}
		}

		public static int GetItemByIndex(int index, bool noItem)
		{
			// 1001 is the result when the draw reaches or passes the slot's total, for example
			// when the weights add up to less than 100.
			int _id = 1001;
			// Slot 1 reads the Rate1 totals, slot 2 reads the Rate2 totals, and any other index
			// reads the Rate3 totals.
			if (index == 1)
			{
				// Random.Range with ints returns 0 to 99. With totals 50, 80 and 100, a draw of 65
				// sits in [50, 80) and picks 1002.
				int random = UnityEngine.Random.Range(0, 100);
				for (int i = 0; i < count; i++)
				{
					if (i == 0)
					{
						if (random < m_FirstList[i])
						{
							_id = 1001 + i;
							break;
						}
					}
					else if (random >= m_FirstList[i - 1] && random < m_FirstList[i])
					{
						_id = 1001 + i;
						break;
					}
				}
				if (noItem)
				{
					// With noItem set, drawing repeats until the picked row is none of Food, Knife
					// or Table, so the loop ends only once such a row is drawn.
					while(GetData(_id).itemContent == "Food" || GetData(_id).itemContent == "Knife" || GetData(_id).itemContent == "Table")
					{
						random = UnityEngine.Random.Range(0, 100);
						for (int i = 0; i < count; i++)
						{
							if (i == 0)
							{
								if (random < m_FirstList[i])
								{
									_id = 1001 + i;
									break;
								}
							}
							else if (random >= m_FirstList[i - 1] && random < m_FirstList[i])
							{
								_id = 1001 + i;
								break;
							}
						}
					}
				}
			}
			else if (index == 2)
			{
				int random = UnityEngine.Random.Range(0, 100);
				for (int i = 0; i < count; i++)
				{
					if (i == 0)
					{
						if (random < m_SecondList[i])
						{
							_id = 1001 + i;
							break;
						}
					}
					else if (random >= m_SecondList[i - 1] && random < m_SecondList[i])
					{
						_id = 1001 + i;
						break;
					}
				}
				if (noItem)
				{
					// This is the same redraw as slot 1, made against the Rate2 totals.
					while (GetData(_id).itemContent == "Food" || GetData(_id).itemContent == "Knife" || GetData(_id).itemContent == "Table")
					{
						random = UnityEngine.Random.Range(0, 100);
						for (int i = 0; i < count; i++)
						{
							if (i == 0)
							{
								if (random < m_SecondList[i])
								{
									_id = 1001 + i;
									break;
								}
							}
							else if (random >= m_SecondList[i - 1] && random < m_SecondList[i])
							{
								_id = 1001 + i;
								break;
							}
						}
					}
				}
			}
			else
			{
				int random = UnityEngine.Random.Range(0, 100);
				for (int i = 0; i < count; i++)
				{
					if (i == 0)
					{
						if (random < m_LastList[i])
						{
							_id = 1001 + i;
							break;
						}
					}
					else if (random >= m_LastList[i - 1] && random < m_LastList[i])
					{
						_id = 1001 + i;
						break;
					}
				}
				if (noItem)
				{
					// This is the same redraw, made against the Rate3 totals.
					while (GetData(_id).itemContent == "Food" || GetData(_id).itemContent == "Knife" || GetData(_id).itemContent == "Table")
					{
						random = UnityEngine.Random.Range(0, 100);
						for (int i = 0; i < count; i++)
						{
							if (i == 0)
							{
								if (random < m_LastList[i])
								{
									_id = 1001 + i;
									break;
								}
							}
							else if (random >= m_LastList[i - 1] && random < m_LastList[i])
							{
								_id = 1001 + i;
								break;
							}
						}
					}
				}
			}

			// After the draw, a Food, Knife or Table pick is kept only while the shop still has a
			// locked item of that kind; otherwise the result becomes 1001.
			if (GetData(_id).itemContent == "Food")
			{
				if (!TSingleton<GameDataMgr>.S.GetShopData().HaveLockedFood())
				{
					_id = 1001;
				}
			}
			else if (GetData(_id).itemContent == "Knife")
			{
				if (!TSingleton<GameDataMgr>.S.GetShopData().HaveLockedKnife())
				{
					_id = 1001;
				}
			}
			else if (GetData(_id).itemContent == "Table")
			{
				if (!TSingleton<GameDataMgr>.S.GetShopData().HaveLockedTable())
				{
					_id = 1001;
				}
			}

			return _id;
		}

		/////////////TDTable

		private static TDTableMetaData m_MetaData = new TDTableMetaData(Parse, "NineBoxConfig");
		static public TDTableMetaData metaData
		{
			get { return m_MetaData; }
		}

		private static Dictionary<int, TDNineBoxConfig> m_DataCache = new Dictionary<int, TDNineBoxConfig>();
		
		private static List<TDNineBoxConfig> m_DataList = new List<TDNineBoxConfig>();

		public static void Parse(byte[] fileData)
		{
			m_DataCache.Clear();
			m_DataList.Clear();
			// All three totals are cleared with the rows because CompleteRowAdd appends to them,
			// and a reload would otherwise stack new totals after the old ones.
			m_FirstList.Clear();
			m_SecondList.Clear();
			m_LastList.Clear();
			DataStreamReader dataR = new DataStreamReader(fileData);
			int count = dataR.GetRowCount();
			int[] filedIndex = dataR.GetFieldIndex(TDNineBoxConfig.GetFieldHeadIndex());

			for (int i = 0; i < count; ++i)
			{
				TDNineBoxConfig _memberInstance = new TDNineBoxConfig();
				_memberInstance.ReadRow(dataR, filedIndex);
				OnAddRow(_memberInstance);
				_memberInstance.Reset();
				CompleteRowAdd(_memberInstance);
			}
			Log.i(string.Format("Parse Success TDNineBoxConfig"));
		}

		static void OnAddRow(TDNineBoxConfig memberInstance)
		{
			int id = memberInstance.id;
			if (m_DataCache.ContainsKey(id))
			{
				Log.e(string.Format("Invaild,  TDNineBoxConfigTable Id already exists {0}", id));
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

		public static List<TDNineBoxConfig> dataList
		{
			get { return m_DataList; }
		}

		public static TDNineBoxConfig GetData(int key)
		{
			if (m_DataCache.ContainsKey(key))
			{
				return m_DataCache[key];
			}
			else
			{
				Log.w(string.Format("Can't find key {0} in TDNineBoxConfig", key));
				return null;
			}
		}
	}
}
