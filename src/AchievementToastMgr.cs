/*
 * Queues finished achievements and shows them one toast at a time. Each OnAchievementDone event
 * appends its data, and ShowAchievementToastPanel opens a panel only when none is showing.
 * m_IsShowingToast stays true until OnLastAchievementToastPanelClosed is called, and that call
 * clears it and opens the next queued entry in arrival order.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class AchievementToastMgr : TSingleton<AchievementToastMgr>
	{
		private bool m_IsShowingToast;
		private List<AchievementMgr.AchievementData> m_NeedToShowData = new List<AchievementMgr.AchievementData>();

		public void Init()
		{
			RegisterEvents();
		}

		private void RegisterEvents()
		{
			EventSystem.S.Register(EventID.OnAchievementDone, HandleEvent);
		}

		private void HandleEvent(int key, params object[] param)
		{
			switch (key)
			{
				case (int)EventID.OnAchievementDone:
					{
						AchievementMgr.AchievementData data = (AchievementMgr.AchievementData)param[0];
						m_NeedToShowData.Add(data);
						ShowAchievementToastPanel();
						break;
					}
			}

		}

		private void ShowAchievementToastPanel()
		{
			if(m_NeedToShowData.Count > 0 && !m_IsShowingToast)
			{
				m_IsShowingToast = true;

				AchievementMgr.AchievementData data = m_NeedToShowData[0];

				m_NeedToShowData.RemoveAt(0);

				UIMgr.S.OpenTopPanel(UIID.AchievementToastPanel, null, data);
			}
		}

		public void OnLastAchievementToastPanelClosed()
		{
			m_IsShowingToast = false;

			ShowAchievementToastPanel();
		}

	}
}
