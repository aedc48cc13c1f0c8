/*
 * Holds one nine-box row: an item type, a '|'-separated list of possible amounts and three
 * weights, one for each draw slot of TDNineBoxConfigTable. Reset turns the amount text into ints
 * after ReadRow has filled the fields, and GetRewardValue then picks one of them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Ixberex;

namespace SydaTia.Game
{
	public class TDNineBoxConfig
	{
		private EInt m_Id = 0;
		private string m_ItemContent;
		private string m_ItemValue;
		private int[] rewardValue;
		private EInt m_Rate1 = 0;
		private EInt m_Rate2 = 0;
		private EInt m_Rate3 = 0;
		public void Reset()
		{
			// The text "10|20|30" becomes {10, 20, 30}; every part must be an integer, or
			// int.Parse throws.
			string[] _arr = itemValue.Split('|');
			rewardValue = new int[_arr.Length];
			for (int i = 0; i < _arr.Length; i++)
			{
				rewardValue[i] = int.Parse(_arr[i]);
			}
		}

		public int GetRewardValue
		{
			get
			{
				// Range with int bounds excludes the upper bound, so each stored amount is equally
				// likely and every read may give a different one.
				int _index = UnityEngine.Random.Range(0, rewardValue.Length);
				return rewardValue[_index];
			}
		}

		public int id
		{
			get
			{
				return m_Id;
			}
		}

		public string itemContent
		{
			get
			{
				return m_ItemContent;
			}
		}

		public string itemValue
		{
			get
			{
				return m_ItemValue;
			}
		}

		public int rate1
		{
			get
			{
				return m_Rate1;
			}
		}

		public int rate2
		{
			get
			{
				return m_Rate2;
			}
		}

		public int rate3
		{
			get
			{
				return m_Rate3;
			}
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int filedCount = 0;
			while (true)
			{
				filedCount = dataR.MoreFieldOnRow();
				if (-1 == filedCount)
				{
					break;
				}

				// A column mapped to a slot outside 0–5 matches no case and assigns no field.
				switch (filedIndex[filedCount])
				{
					case 0:
						m_Id = dataR.ReadInt();
						break;
					case 1:
						m_ItemContent = dataR.ReadString();
						break;
					case 2:
						m_ItemValue = dataR.ReadString();
						break;
					case 3:
						m_Rate1 = dataR.ReadInt();
						break;
					case 4:
						m_Rate2 = dataR.ReadInt();
						break;
					case 5:
						m_Rate3 = dataR.ReadInt();
						break;
				}
			}
		}

		public static Dictionary<string, int> GetFieldHeadIndex()
		{
			Dictionary<string, int> tmpFieldHeadIndex = new Dictionary<string, int>(6);
			tmpFieldHeadIndex.Add("Id", 0);
			tmpFieldHeadIndex.Add("ItemContent", 1);
			tmpFieldHeadIndex.Add("ItemValue", 2);
			tmpFieldHeadIndex.Add("Rate1", 3);
			tmpFieldHeadIndex.Add("Rate2", 4);
			tmpFieldHeadIndex.Add("Rate3", 5);
			return tmpFieldHeadIndex;
		}
	}
}
