using System;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Keeps the save's last play time current while the game runs: every second, and when the
    /// app goes to the background. During the special event the event's own time is kept too.
    /// Nothing is written on start or resume, so the offline checks there still see the time the
    /// player was away.
    /// </summary>
    public class PlayerInfoTimeObserver : ITimeObserver
    {
        private int m_TickCount;

        public int GetTickCount()
        {
            return m_TickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        /// <summary>
        /// Never finishes.
        /// </summary>
        public int GetTotalSeconds()
        {
            return -1;
        }

        public void OnFinished()
        {
        }

        public void OnPause()
        {
            RecordPlayTime();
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
            RecordPlayTime();
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }

        /// <summary>
        /// Seconds since 1970-01-01 on the local clock, the form OfflineTimeMgr reads back.
        /// </summary>
        private void RecordPlayTime()
        {
            string now = ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            playerInfoData.SetLastPlayTime(now);
            if (TSingleton<SpecialEventMgr>.S.IsInSpecialEvent)
            {
                playerInfoData.SetSpecialEventLastPlayTime(now);
            }
        }
    }
}
