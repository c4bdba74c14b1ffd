/*
 * Runs a single timed trial of a shop item. StartOnTrial records the item, takes the duration from
 * AbTestActor and registers as a one-second TimeUpdateMgr observer. Each tick and each resume
 * (adding offline seconds) advance m_CurTickCount, and m_LeftTime is recomputed from it.
 * OnFinished leads to OnTrialEnd, which unregisters, clears the trial flag, broadcasts OnTrialEnd
 * and opens a finish panel.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// 试用管理器
    /// </summary>
    public class OnTrialMgr : TSingleton<OnTrialMgr>, ITimeObserver
    {
        private int m_CurTickCount;
        private int m_LeftTime;
        private bool m_IsOnTrialing;
        private ShopItemType m_OnTrialType;
        private int m_OnTrialId;

        /// <summary>
        /// Overwritten in StartOnTrial by AbTestActor.GeTrialTestValue, which returns 60.
        /// </summary>
        private int m_OnTrialTime = 60;    //试用总时长

        public void Init()
        {
            m_OnTrialTime = 60;
        }

        public void StartOnTrial(ShopItemType type, int id)
        {
            m_OnTrialType = type;
            m_OnTrialId = id;
            m_CurTickCount = 0;
            m_OnTrialTime = AbTestActor.GeTrialTestValue();
            m_LeftTime = m_OnTrialTime;
            TSingleton<TimeUpdateMgr>.S.AddObserver(this);
            m_IsOnTrialing = true;

            TSingleton<EventSystem>.S.Send(EventID.OnTrialStart, m_OnTrialType, m_OnTrialId);
        }

        /// <summary>
        /// Only pushes the tick count to the full duration; unregistering, the OnTrialEnd event and
        /// the panel still come only through OnFinished, and m_LeftTime is not recomputed here.
        /// </summary>
        public void EndTrialManually()
        {
            m_CurTickCount = m_OnTrialTime;
        }

        public ShopItemType GetOnTrialType()
        {
            return m_OnTrialType;
        }

        /// <summary>
        /// Both checks require an active trial, so they turn false after OnTrialEnd even though the
        /// last type and id are kept.
        /// </summary>
        public bool IsFoodOnTrial()
        {
            return m_IsOnTrialing && m_OnTrialType == ShopItemType.Food;
        }

        public bool IsKnifeOnTrial()
        {
            return m_IsOnTrialing && m_OnTrialType == ShopItemType.Knife;
        }

        public int GetOnTrialId()
        {
            return m_OnTrialId;
        }

        private void OnTrialEnd()
        {
            TSingleton<TimeUpdateMgr>.S.RemoveObserver(this);
            m_IsOnTrialing = false;
            m_CurTickCount = 0;

            // 通知试用结束
            TSingleton<EventSystem>.S.Send(EventID.OnTrialEnd, m_OnTrialType);
            // 打开试用结束的弹窗

            if (AbTestActor.IsTrialChange())
            {
                // IsTrialChange returns true, so this newer finish panel is the one opened.
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.TryNewFinishPanelNew, null);
            }
            else
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.TryNewFinishPanel, null);
            }
        }

        public int GetLeftTime()
        {
            return m_LeftTime;
        }

        private void SetLeftTime()
        {
            // Example: a 60 s trial with 10 ticks, then a resume after 100 s offline, gives 60 -
            // 110, floored to 0.
            m_LeftTime = m_OnTrialTime - m_CurTickCount;
            m_LeftTime = Mathf.Max(m_LeftTime, 0);
        }

        public int GetTickCount()
        {
            return m_CurTickCount;
        }

        public int GetTickInterval()
        {
            return 1;
        }

        public int GetTotalSeconds()
        {
            return m_OnTrialTime;
        }

        public void OnFinished()
        {
            OnTrialEnd();
        }

        public void OnPause()
        {

        }

        public void OnResume()
        {
            // Offline seconds are measured from the player's lastPlayTime and clamped to
            // Int32.MaxValue, so a long absence uses up the trial.
            m_CurTickCount += TSingleton<OfflineTimeMgr>.S.GetOfflineSecondsInInt();
            SetLeftTime();
        }

        public void OnStart()
        {

        }

        public void OnTick(int count)
        {
            m_CurTickCount++;
            SetLeftTime();
        }

        public bool ShouldRemoveWhenAreaChanged()
        {
            return false;
        }
    }
}
