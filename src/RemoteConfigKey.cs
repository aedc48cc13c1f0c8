/*
 * Names remote config settings; numbering starts at 19 and counts on, so box_segment_test is 20
 * and boost_speed_time is 26.
 */
namespace SydaTia.Game
{
    public enum RemoteConfigKey
    {
        garage_system_test = 19,
        box_segment_test,
        money_box_change,
        wheel_change,
        trial_change,
        prestige_remove_test,
        trial_time,
        boost_speed_time
    }
}
