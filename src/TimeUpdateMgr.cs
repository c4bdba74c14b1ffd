using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Runs the game's timers once a second of game time. An observer gets OnStart when added,
    /// OnTick every GetTickInterval seconds, and, once its tick count reaches the GetTotalSeconds
    /// it had when added (at once when that is 0 or less; never when it is -1), is removed and
    /// gets OnFinished. Ticks stop while the app is in the background.
    /// </summary>
    public class TimeUpdateMgr : TSingleton<TimeUpdateMgr>
    {
        private readonly List<ITimeObserver> m_Observers = new List<ITimeObserver>();
        private readonly Dictionary<ITimeObserver, int> m_Seconds = new Dictionary<ITimeObserver, int>();
        private readonly Dictionary<ITimeObserver, int> m_Totals = new Dictionary<ITimeObserver, int>();
        private bool m_IsRunning;
        private bool m_IsPaused;

        public void AddObserver(ITimeObserver observer)
        {
            if (m_Observers.Contains(observer))
            {
                return;
            }
            if (!m_IsRunning)
            {
                m_IsRunning = true;
                Timer.S.Post2Really(OnSecond, 1.0f, -1);
            }
            m_Observers.Add(observer);
            m_Seconds[observer] = 0;
            m_Totals[observer] = observer.GetTotalSeconds();
            observer.OnStart();
        }

        public void RemoveObserver(ITimeObserver observer)
        {
            m_Observers.Remove(observer);
        }

        /// <summary>
        /// Called when the app goes to the background (true) and comes back (false).
        /// </summary>
        public void OnApplicationPause(bool pause)
        {
            m_IsPaused = pause;
            foreach (ITimeObserver observer in m_Observers.ToArray())
            {
                if (pause)
                {
                    observer.OnPause();
                }
                else
                {
                    observer.OnResume();
                }
            }
        }

        private void OnSecond(int count)
        {
            if (m_IsPaused)
            {
                return;
            }
            foreach (ITimeObserver observer in m_Observers.ToArray())
            {
                if (!m_Observers.Contains(observer))
                {
                    continue;
                }
                m_Seconds[observer]++;
                if (m_Seconds[observer] % observer.GetTickInterval() != 0)
                {
                    continue;
                }
                observer.OnTick(m_Seconds[observer] / observer.GetTickInterval());
                if (m_Totals[observer] != -1 && observer.GetTickCount() >= m_Totals[observer])
                {
                    m_Observers.Remove(observer);
                    observer.OnFinished();
                }
            }
        }
    }
}
