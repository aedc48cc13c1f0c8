/*
 * Holds one row of the critic-value table, keyed by level: cost and critic value are kept as raw
 * strings, plus a BigUpdate flag. GetFieldHeadIndex maps the four headers to slots 0–3, and
 * ReadRow writes each field by its slot, so the column order in the file does not matter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDCriticValue
	{
		public void Reset()
		{
		}
		
		public int level
		{
			get
			{
				return m_Level;
			}
		}
		
		/// <summary>
		/// Stays a string; TDCriticValueTable parses it with the invariant culture when it is
		/// needed.
		/// </summary>
		public string cost
		{
			get
			{
				return m_Cost;
			}
		}
		
		public string criticValue
		{
			get
			{
				return m_CriticValue;
			}
		}
		
		public bool bigUpdate
		{
			get
			{
				return m_BigUpdate;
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
						m_Level = dataR.ReadInt();
					break;
					case 1: //String
						m_Cost = dataR.ReadString();
					break;
					case 2: //String
						m_CriticValue = dataR.ReadString();
					break;
					case 3: //bool
						m_BigUpdate = dataR.ReadBool();
					break;
				}
			}
		}
		
		public static Dictionary<string,int> GetFieldHeadIndex()
		{
			Dictionary<string,int> dic = new Dictionary<string, int>(4);
			
			dic.Add("Level", 0);
			dic.Add("Cost", 1);
			dic.Add("CriticValue", 2);
			dic.Add("BigUpdate", 3);
			
			return dic;
		}
		
		private EInt m_Level = 0;
		private string m_Cost;
		private string m_CriticValue;
		private bool m_BigUpdate;
	}


}
