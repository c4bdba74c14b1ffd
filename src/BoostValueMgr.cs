namespace SydaTia.Game
{
    /// <summary>
    /// The value boost: for 120 seconds each cut earns twice the coins.
    /// </summary>
    public class BoostValueMgr : BoostMgr<BoostValueMgr>
    {
        protected override int BoostTime
        {
            get { return 120; }
        }

        protected override EventID StartEvent
        {
            get { return EventID.OnBoostValueStart; }
        }

        protected override EventID EndEvent
        {
            get { return EventID.OnBoostValueEnd; }
        }
    }
}
