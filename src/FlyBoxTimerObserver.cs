namespace SydaTia.Game
{
    /// <summary>
    /// The timer that sends the flying box; it works as BoostCriticTimerObserver does.
    /// </summary>
    public class FlyBoxTimerObserver : BoostCriticTimerObserver
    {
        public FlyBoxTimerObserver(int total) : base(total)
        {
        }
    }
}
