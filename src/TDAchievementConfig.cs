/*
 * Holds one row of the achievement table: an integer id and level, plus four text columns kept as
 * raw strings. GetFieldHeadIndex maps header names to slot numbers 0–5. The table turns that map
 * into a per-column index array with the reader, and ReadRow uses it to send each field to its
 * backing field. Columns that are missing keep their defaults (0 or null).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class TDAchievementConfig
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
		
		public string achievementType
		{
			get
			{
				return m_AchievementType;
			}
		}
		
		public string achievementContent
		{
			get
			{
				return m_AchievementContent;
			}
		}
		
		public string achievementValue
		{
			get
			{
				return m_AchievementValue;
			}
		}
		
		public string completeRate
		{
			get
			{
				return m_CompleteRate;
			}
		}

		public int level => m_Level;
		
		/// <summary>
		/// The switch is keyed by the slot in filedIndex[col], not by col itself, so the column
		/// order in the file does not matter; a slot outside 0–5 matches no case and stores
		/// nothing.
		/// </summary>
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
						m_AchievementType = dataR.ReadString();
					break;
					case 2: //String
						m_AchievementContent = dataR.ReadString();
					break;
					case 3: //String
						m_AchievementValue = dataR.ReadString();
					break;
					case 4: //String
						m_CompleteRate = dataR.ReadString();
					break;
					case 5: //int
						m_Level = dataR.ReadInt();
					break;
				}
			}
		}
		
		public static Dictionary<string,int> GetFieldHeadIndex()
		{
			Dictionary<string,int> dic = new Dictionary<string, int>(6);
			
			dic.Add("Id", 0);
			dic.Add("AchievementType", 1);
			dic.Add("AchievementContent", 2);
			dic.Add("AchievementValue", 3);
			dic.Add("CompleteRate", 4);
			dic.Add("Level", 5);
			
			return dic;
		}
		
		/// <summary>
		/// The id and level getters return these EInt fields as int, so EInt must convert
		/// implicitly to int.
		/// </summary>
		private EInt m_Id = 0;
		private string m_AchievementType;
		private string m_AchievementContent;
		private string m_AchievementValue;
		private string m_CompleteRate;
		private EInt m_Level = 0;
	}

}
