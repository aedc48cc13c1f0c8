/*
 * Holds one row of a two-column table, an integer id and a Process string. ReadRow stores each
 * field by the slot GetFieldHeadIndex gives its header (Id 0, Process 1), so absent columns stay 0
 * or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDAchievementType
	{
		public void Reset()
		{
		}
		
		public int id
		{
			get
			{
				return m_Id;
			}
		}
		
		public string process
		{
			get
			{
				return m_Process;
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
						m_Id = dataR.ReadInt();
					break;
					case 1: //String
						m_Process = dataR.ReadString();
					break;
				}
			}
		}
		
		public static Dictionary<string,int> GetFieldHeadIndex()
		{
			Dictionary<string,int> dic = new Dictionary<string, int>(2);
			
			dic.Add("Id", 0);
			dic.Add("Process", 1);
			
			return dic;
		}
		
		private EInt m_Id = 0;
		private string m_Process;
	}

}
