using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The A/B switches, each read from its remote-config value; off, or the code's own default,
    /// when unset.
    /// </summary>
    public static class AbTestActor
    {
        public static bool IsInGarageSystemTest()
        {
            return IsOn(RemoteConfigKey.garage_system_test);
        }

        public static bool IsInBoxSegmentTest()
        {
            return IsOn(RemoteConfigKey.box_segment_test);
        }

        public static bool IsMoneyBoxChange()
        {
            return IsOn(RemoteConfigKey.money_box_change);
        }

        public static bool IsWheelChange()
        {
            return IsOn(RemoteConfigKey.wheel_change);
        }

        public static bool IsTrialChange()
        {
            return IsOn(RemoteConfigKey.trial_change);
        }

        public static bool IsInPrestigeRemoveTest()
        {
            return IsOn(RemoteConfigKey.prestige_remove_test);
        }

        /// <summary>
        /// Seconds an item can be tried.
        /// </summary>
        public static int GeTrialTestValue()
        {
            return RemoteConfig.GetInt(RemoteConfigKey.trial_time.ToString(), 60);
        }

        /// <summary>
        /// Seconds the speed boost lasts.
        /// </summary>
        public static int GeBoostSpeedTestValue()
        {
            return RemoteConfig.GetInt(RemoteConfigKey.boost_speed_time.ToString(), 120);
        }

        private static bool IsOn(RemoteConfigKey key)
        {
            return RemoteConfig.GetBool(key.ToString(), false);
        }
    }
}
