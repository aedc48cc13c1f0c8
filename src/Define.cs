namespace SydaTia.Game
{
    public static class Define
    {
        /// <summary>
        /// Seconds between two offers of the critic boost; the first comes after a third of it.
        /// </summary>
        public const int BOOST_CRITIC_INTERVAL = 360;
    }
}
