/*
 * Same timed-boost logic as BoostCriticMgr, but the length comes from
 * AbTestActor.GeBoostSpeedTestValue(). The boost raises speedScale to 3 while it runs and sets it
 * back to 1 when it ends. Start and end are announced through OnBoostSpeedStart and
 * OnBoostSpeedEnd, and the saved start time lets Init resume an unfinished boost after a restart.
 */
using Ixberex;
using System;
using System.Globalization;
using UnityEngine;

namespace SydaTia.Game
{
	public class BoostSpeedMgr : TSingleton<BoostSpeedMgr>, ITimeObserver
	{
		/// <summary>
		/// 3 during a boost and 1 otherwise; StartBoost and OnBoostEnd are the only places in this
		/// class that change it.
		/// </summary>
		public float speedScale = 1.0f;
		private int m_BoostTime = 120;
		private int m_CurTickCount;
		private int m_LeftTime;
		private int m_BoostInitMaxTime = 120;
		private DateTime m_BoostStartTime = new DateTime();
		private string m_BoostStartTimeKey = "BoostStartTimeKey";
		private string m_BoostMaxTimeKey = "BoostMaxTimeKey";
        private bool m_IsBoosting;
        public void Init()
		{
            m_BoostInitMaxTime = AbTestActor.GeBoostSpeedTestValue();

			m_BoostTime = m_BoostInitMaxTime;

			string boostStartTimeString = PlayerPrefs.GetString(m_BoostStartTimeKey, "");
			if (boostStartTimeString != "")
			{
				m_BoostStartTime = DateTime.Parse(boostStartTimeString, CultureInfo.InvariantCulture);
				int timePass = (int)(DateTime.Now - m_BoostStartTime).TotalSeconds;
				Log.i("init left time is: " + (m_BoostTime - timePass));

				// Resumes only when elapsed time is above 0 and below the length. For example,
				// with a 120 s length and 45 s elapsed, 75 s remain and the tick count resumes at
				// 45.
				if (timePass > 0 && timePass < m_BoostTime)
				{
					m_LeftTime = m_BoostTime - timePass;
					m_CurTickCount = timePass;
					StartBoost();
				}
				else
				{
					PlayerPrefs.SetString(m_BoostStartTimeKey, "");
					PlayerPrefs.SetString(m_BoostMaxTimeKey, "");
				}
			}
		}

		/// <summary>
		/// Does nothing while boosting; otherwise starts a full-length boost and saves its start
		/// time for Init to resume.
		/// </summary>
		public void InitBoost()
		{
			if(m_IsBoosting)
			{
				return;
			}

			m_CurTickCount = 0;
			m_LeftTime = m_BoostTime;
			PlayerPrefs.SetString(m_BoostStartTimeKey, DateTime.Now.ToString(CultureInfo.InvariantCulture));
			StartBoost();
		}

		private void SaveMaxBoostTime(int time)
		{
			PlayerPrefs.SetString(m_BoostMaxTimeKey, time.ToString());
		}

		private void StartBoost()
		{
			TimeUpdateMgr.S.AddObserver(this);
            m_IsBoosting = true;
            speedScale = 3f;
			EventSystem.S.Send(EventID.OnBoostSpeedStart);

        }

		/// <summary>
		/// Private here, so it is reached only through OnFinished. It resets speedScale and clears
		/// the saved keys so Init will not resume the boost.
		/// </summary>
		private void OnBoostEnd()
		{

			TimeUpdateMgr.S.RemoveObserver(this);
			m_IsBoosting = false;
            speedScale = 1.0f;
			m_CurTickCount = 0;
			PlayerPrefs.SetString(m_BoostStartTimeKey, "");
			PlayerPrefs.SetString(m_BoostMaxTimeKey, "");

			EventSystem.S.Send(EventID.OnBoostSpeedEnd);
           
        }

		public int GetLeftTime()
		{
			return m_LeftTime;
		}

		private void SetLeftTime()
		{
			m_LeftTime = m_BoostTime - m_CurTickCount;
			m_LeftTime = Mathf.Max(m_LeftTime, 0);
		}

		public int GetTickCount()
		{
			return m_CurTickCount;
		}

		public int GetTickInterval()
		{
			return 1;
		}

		public int GetTotalSeconds()
		{
			return m_BoostTime;
		}

		public void OnFinished()
		{
			OnBoostEnd();
		}

		public void OnPause()
		{

		}

		public void OnResume()
		{

		}

		public void OnStart()
		{

		}

		/// <summary>
		/// One tick per call; m_LeftTime is then recomputed and floored at 0.
		/// </summary>
		public void OnTick(int count)
		{
			m_CurTickCount++;
			SetLeftTime();
		}

		public bool ShouldRemoveWhenAreaChanged()
		{
			return false;
		}
	}
}
