/*
 * Sends one-time analytics events that group players by how many rewarded videos they have watched
 * on pass-day 3, 4 or 5 after install. Init builds nine BuyPlayerEventData entries, one for each
 * day and count threshold, and hooks OnShowADEnd to OnWatchNewAD. Each call reads the install-day
 * number and the stored video count, then sends every entry whose window matches. An entry's sent
 * flag is saved in PlayerPrefs under its event name, so each event goes out at most once for the
 * stored data.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class CustomEventHelper : TSingleton<CustomEventHelper>
	{
		private const string KEY_APP_INSTALL_TIME = "key_install1027";
		public class BuyPlayerEventData
		{
			public int retainDay;
			public int rewardVideoCount;
			public string eventName;
			public bool isEventSent;

			public BuyPlayerEventData(int retainDay, int rewardVideoCount)
			{
				this.retainDay = retainDay;
				this.rewardVideoCount = rewardVideoCount;
				// For example, retainDay 3 and count 20 give HQU3_20, which is both the analytics
				// event name and the PlayerPrefs key for the sent flag.
				this.eventName = "HQU" + retainDay + "_" + rewardVideoCount;
				this.isEventSent = PlayerPrefs.GetInt(eventName, 0) == 1;
			}

			/// <summary>
			/// True when the day matches exactly and the count falls in a ten-wide window starting
			/// at the threshold, such as 20 to 29 for threshold 20. The 20, 30 and 40 windows never
			/// overlap, and counts of 50 or more match none.
			/// </summary>
			public bool IsThisEventShouldBeSent(int retainDay, int rewardVideoCount)
			{
				return this.retainDay == retainDay && rewardVideoCount >= this.rewardVideoCount &&
							rewardVideoCount <= this.rewardVideoCount + 9;
			}

			/// <summary>
			/// The flag is set and saved before sending, so a later match for the same entry does
			/// nothing.
			/// </summary>
			public void SendEvent()
			{
				if(!isEventSent)
				{
					isEventSent = true;
					PlayerPrefs.SetInt(eventName, 1);
					DataAnalysisMgr.S.CustomEvent(eventName);
					Log.i(eventName + " is sent");
				}
			}
		}


		public void Init()
		{
			// Clearing first stops the entry list from growing if Init runs again.
			m_buyPlayerEventDataList.Clear();

			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(3, 20));
			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(3, 30));
			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(3, 40));

			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(4, 20));
			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(4, 30));
			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(4, 40));

			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(5, 20));
			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(5, 30));
			m_buyPlayerEventDataList.Add(new BuyPlayerEventData(5, 40));

			// Every rewarded ad ends with AddTotalWatchADCount, which sends OnWatchNewAD.
			TSingleton<EventSystem>.S.Register(EventID.OnWatchNewAD, (key, args) => OnShowADEnd());
		}

		public void OnShowADEnd()
		{
			int installDays = GetInstallDays();
			int rewardVideoCount = GetTotalRewardVideoCount();
			foreach(var buyPlayerData in m_buyPlayerEventDataList)
			{
				if(buyPlayerData.IsThisEventShouldBeSent(installDays, rewardVideoCount))
				{
					buyPlayerData.SendEvent();
				}
			}
		}

		private int GetTotalRewardVideoCount()
		{
			// Video count read from the PlayerPrefs key Reward0.
			int totalCount = PlayerPrefs.GetInt("Reward0", 0);
			Log.i("Reward video count is: " + totalCount);

			return totalCount;
		}

		private int GetInstallDays()
		{
			// When no install time is stored, today's date is saved now in long date format, so
			// the day count starts from this call.
			string installTime = PlayerPrefs.GetString(KEY_APP_INSTALL_TIME, "");

			if (string.IsNullOrEmpty(installTime))
			{
				installTime = System.DateTime.Now.ToString("D", CultureInfo.InvariantCulture);
				PlayerPrefs.SetString(KEY_APP_INSTALL_TIME, installTime);
				PlayerPrefs.Save();
			}

			System.DateTime installDate = System.DateTime.Parse(installTime, CultureInfo.InvariantCulture);

			int installDays = GetPassDay(installDate);

			// Capped at 30; only days 3 to 5 match any entry.
			if (installDays > 30)
			{
				installDays = 30;
			}

			return installDays;
		}

		/// <summary>
		/// Calendar days between the two dates: the day-of-year difference plus the days between
		/// the first days of the two years. For example, day 365 of a 365-day year to day 2 of the
		/// next year gives 2 - 365 + 365 = 2.
		/// </summary>
		private int GetPassDay(System.DateTime time)
		{
			System.DateTime now = System.DateTime.Now;

			int day = now.DayOfYear - time.DayOfYear;

			if (now.Year != time.Year)
			{
				day += (new System.DateTime(now.Year, 1, 1) - new System.DateTime(time.Year, 1, 1)).Days;
			}

			return day;
		}

		private List<BuyPlayerEventData> m_buyPlayerEventDataList = new List<BuyPlayerEventData>();
	}
}
