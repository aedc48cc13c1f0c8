namespace SydaTia.Game
{
    public enum RemoteConfigKey
    {
        /// <summary>
        /// Explicit value; default(RemoteConfigKey) is zero, which names no member.
        /// </summary>
        garage_system_test = 19
    }
}
