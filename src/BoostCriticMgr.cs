namespace SydaTia.Game
{
    /// <summary>
    /// The critic boost: for 90 seconds critic cuts come twice as often.
    /// </summary>
    public class BoostCriticMgr : BoostMgr<BoostCriticMgr>
    {
        protected override int BoostTime
        {
            get { return 90; }
        }

        protected override EventID StartEvent
        {
            get { return EventID.OnBoostCriticStart; }
        }

        protected override EventID EndEvent
        {
            get { return EventID.OnBoostCriticEnd; }
        }
    }
}
