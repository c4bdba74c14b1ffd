using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// A boost bought with an ad: InitBoost starts it for BoostTime seconds of play, sending the
    /// start event, and the end event goes out when the time is up. The cut rules in
    /// KnifeController read whether it runs.
    /// </summary>
    public abstract class BoostMgr<T> : TSingleton<T>, ITimeObserver where T : BoostMgr<T>, new()
    {
        private int m_TickCount;
        private int m_LeftTime;

        protected abstract int BoostTime { get; }
        protected abstract EventID StartEvent { get; }
        protected abstract EventID EndEvent { get; }

        public void Init()
        {
            m_TickCount = 0;
            m_LeftTime = 0;
        }

        /// <summary>
        /// Starts the boost, or starts it over while it runs.
        /// </summary>
        public void InitBoost()
        {
            m_TickCount = 0;
            m_LeftTime = BoostTime;
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(this);
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);
            EventSystem.S.Send(StartEvent);
        }

        public bool IsBoosting()
        {
            return m_LeftTime > 0;
        }

        public int GetLeftTime()
        {
            return m_LeftTime;
        }

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return BoostTime;
        }

        public void OnFinished()
        {
            m_LeftTime = 0;
            EventSystem.S.Send(EndEvent);
        }

        public void OnPause()
        {
        }

        public void OnResume()
        {
        }

        public void OnStart()
        {
        }

        public void OnTick(int count)
        {
            m_TickCount++;
            m_LeftTime = BoostTime - m_TickCount;
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }
    }
}
