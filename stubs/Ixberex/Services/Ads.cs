// Stand-in for the Ixberex framework (in-house): ads (AdsMgrExtend, AdDisplayer); no ad is shown, every ad counts as watched.
using System;

namespace Ixberex
{
    public class AdsMgrExtend : TSingleton<AdsMgrExtend>
    {
        public bool AdsIsReadyByName()
        {
            return true;
        }

        public bool CheckAdsIsReady()
        {
            return true;
        }
    }

    // Show logs the ad and, on the next frame, reports it shown and rewarded.
    public class AdDisplayer
    {
        private Action<bool, bool, bool, string> m_Callback;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, bool, string> callback)
        {
            m_Callback = callback;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            return this;
        }

        public void Show(string adName)
        {
            Log.i("ad shown " + adName);
            Action<bool, bool, bool, string> callback = m_Callback;
            if (callback != null)
            {
                FrameworkRunner.Delay(null, () =>
                {
                    // The SDK counts rewarded videos in PlayerPrefs; the game reads the count.
                    UnityEngine.PlayerPrefs.SetInt("Reward0", UnityEngine.PlayerPrefs.GetInt("Reward0", 0) + 1);
                    callback(true, true, false, adName);
                }, 0f);
            }
        }
    }
}
