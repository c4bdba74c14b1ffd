namespace SydaTia.Game
{
    /// <summary>
    /// The timer that offers the speed boost; it works as BoostCriticTimerObserver does.
    /// </summary>
    public class BoostSpeedTimerObserver : BoostCriticTimerObserver
    {
        public BoostSpeedTimerObserver(int total) : base(total)
        {
        }
    }
}
