namespace SydaTia.Game
{
    /// <summary>
    /// The speed boost: for 90 seconds the knife cuts twice as fast.
    /// </summary>
    public class BoostSpeedMgr : BoostMgr<BoostSpeedMgr>
    {
        protected override int BoostTime
        {
            get { return AbTestActor.GeBoostSpeedTestValue(); }
        }

        protected override EventID StartEvent
        {
            get { return EventID.OnBoostSpeedStart; }
        }

        protected override EventID EndEvent
        {
            get { return EventID.OnBoostSpeedEnd; }
        }
    }
}
