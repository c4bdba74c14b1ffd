namespace SydaTia.Game
{
    public static class Define
    {
        /// <summary>
        /// Seconds between two offers of the critic boost.
        /// </summary>
        public const int BOOST_CRITIC_INTERVAL = 180;
    }
}
