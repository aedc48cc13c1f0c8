/*
 * Holds one row of the daily buff table: an id, a buff type name, an integer value and an ad
 * unlock count. ReadRow fills the fields by the slot GetFieldHeadIndex gives each header. The
 * table calls Reset after the row is read and stored, and Reset turns the type name into the
 * public buffEnum field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDDailyBuffConfig
	{
		public void Reset()
		{
			// Enum.Parse throws if BuffType is missing (null) or not a BuffEnum member name;
			// nothing in Parse catches this, so the table parse stops.
			buffEnum = (BuffEnum)Enum.Parse(typeof(BuffEnum), buffType);
		}
		
		public int buffID
		{
			get
			{
				return m_BuffID;
			}
		}
		
		public string buffType
		{
			get
			{
				return m_BuffType;
			}
		}
		
		public int buffVale
		{
			get
			{
				return m_BuffVale;
			}
		}
		
		public int aDUnlockCount
		{
			get
			{
				return m_ADUnlockCount;
			}
		}

		public void ReadRow(DataStreamReader dataR, int[] filedIndex)
		{
			int col = 0;
			while((col = dataR.MoreFieldOnRow()) != -1)
			{
				switch(filedIndex[col])
				{
					case 0: //int
						m_BuffID = dataR.ReadInt();
					break;
					case 1: //String
						m_BuffType = dataR.ReadString();
					break;
					case 2: //int
						m_BuffVale = dataR.ReadInt();
					break;
					case 3: //int
						m_ADUnlockCount = dataR.ReadInt();
					break;
				}
			}
		}
		
		public static Dictionary<string,int> GetFieldHeadIndex()
		{
			Dictionary<string,int> dic = new Dictionary<string, int>(4);
			
			dic.Add("BuffID", 0);
			dic.Add("BuffType", 1);
			dic.Add("BuffVale", 2);
			dic.Add("ADUnlockCount", 3);
			
			return dic;
		}
		
		private EInt m_BuffID = 0;
		/// <summary>
		/// Derived from m_BuffType by Reset; it holds the enum default until Reset runs.
		/// </summary>
		public BuffEnum buffEnum;
		private string m_BuffType;
		private EInt m_BuffVale = 0;
		private EInt m_ADUnlockCount = 0;
	}
}
