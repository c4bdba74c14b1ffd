/*
 * Timer observer that counts ticks at an interval of 1 toward a total set by the constructor or
 * SetTotalSec. OnFinished clears the count and runs the optional callback from SetOnFinishAction,
 * and the observer asks to be removed on area change.
 */
using System;
using Qarth;

namespace SydaTia.Game
{
	public class BoostCriticTimerObserver : ITimeObserver
	{
		private int m_TickCount = 0;

		private int m_TotalSecs = 0;

		private Action m_OnTimeReach = null;

		public BoostCriticTimerObserver(int total)
		{
            m_TotalSecs = total;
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
			return m_TotalSecs;
		}

		public void OnFinished()
		{
			m_TickCount = 0;

			if (m_OnTimeReach != null)
			{
				m_OnTimeReach();
			}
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

		/// <summary>
		/// Ignores count and adds one per call.
		/// </summary>
		public void OnTick(int count)
		{
			m_TickCount++;
		}

		public bool ShouldRemoveWhenAreaChanged()
		{
			return true;
		}

		public void SetOnFinishAction(Action ac)
		{
			m_OnTimeReach = ac;
		}

		public void SetTotalSec(int total)
		{
			m_TotalSecs = total;
		}
	}
}
