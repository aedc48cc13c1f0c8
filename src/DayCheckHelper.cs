/*
 * Records the last day played in PlayerPrefs and sets newDay when nothing valid is stored or the
 * stored day is before today.
 */
using UnityEngine;

public class DayCheckHelper
{
    #region external fields

    public bool newDay;
    #endregion

    #region private fields

    private string m_LastSignDayKey = "lastPlayDay";

    #endregion

    #region internal API

    private void Save()
    {
        PlayerPrefs.SetString(m_LastSignDayKey, System.DateTime.Today.ToShortDateString());
    }

    /// <summary>
    /// 检查是否是新的一天
    /// </summary>
    public void Check()
    {
        // Load must precede Save, which overwrites the stored day with today, so a second Check
        // that day yields false.
        Load();
        Save();
    }

    private void Load()
    {
        string lastPlayDayStr = PlayerPrefs.GetString(m_LastSignDayKey, "");
        if (!string.IsNullOrEmpty(lastPlayDayStr))
        {
            System.DateTime lastPlayDay;
            if (System.DateTime.TryParse(lastPlayDayStr, out lastPlayDay))
            {
                // Yesterday gives 1, a new day; today or a later stored date gives 0 or less, not
                // new.
                if ((System.DateTime.Today - lastPlayDay).Days < 1)
                {
                    newDay = false;
                    return;
                }
                newDay = true;
                return;
            }
            newDay = true;
            return;
        }
        newDay = true;
    }
    #endregion
}
