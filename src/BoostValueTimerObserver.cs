namespace SydaTia.Game
{
    /// <summary>
    /// The timer that offers the value boost; it works as BoostCriticTimerObserver does.
    /// </summary>
    public class BoostValueTimerObserver : BoostCriticTimerObserver
    {
        public BoostValueTimerObserver(int total) : base(total)
        {
        }
    }
}
