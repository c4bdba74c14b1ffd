namespace SydaTia.Game
{
    /// <summary>
    /// A timer run by TimeUpdateMgr: OnStart when added, OnTick every GetTickInterval seconds,
    /// OnFinished once the tick count reaches the GetTotalSeconds it had when added (never when -1),
    /// OnPause and OnResume when the app goes to the background and back.
    /// </summary>
    public interface ITimeObserver
    {
        int GetTickCount();
        int GetTickInterval();
        int GetTotalSeconds();
        void OnFinished();
        void OnPause();
        void OnResume();
        void OnStart();
        void OnTick(int count);
        bool ShouldRemoveWhenAreaChanged();
    }
}
