using System;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Keeps the save's last play time current while the game runs: every second, and when the
    /// app goes to the background. The event's own time is kept when the player leaves the event
    /// or the app goes to the background in it, and every second in it from the third on, once
    /// OfflineTimeMgr's check 1.5 s after entering has read the time the player was away.
    /// Nothing is written on start or resume, so the offline checks there still see the time the
    /// player was away.
    /// </summary>
    public class PlayerInfoTimeObserver : ITimeObserver
    {
        private int m_TickCount;
        private int m_SecondsInEvent;

        public PlayerInfoTimeObserver()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnExitSpecialEvent, (key, param) => RecordPlayTime(true));
        }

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
            RecordPlayTime(TSingleton<SpecialEventMgr>.S.IsInSpecialEvent);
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
            m_SecondsInEvent = TSingleton<SpecialEventMgr>.S.IsInSpecialEvent ? m_SecondsInEvent + 1 : 0;
            RecordPlayTime(m_SecondsInEvent > 2);
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }

        /// <summary>
        /// Seconds since 1970-01-01 on the local clock, the form OfflineTimeMgr reads back.
        /// </summary>
        private void RecordPlayTime(bool inEvent)
        {
            string now = ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            PlayerInfoData playerInfoData = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            playerInfoData.SetLastPlayTime(now);
            if (inEvent)
            {
                playerInfoData.SetSpecialEventLastPlayTime(now);
            }
        }
    }
}
