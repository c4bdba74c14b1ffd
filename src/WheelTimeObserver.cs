/*
 * ITimeObserver that reports a one-second tick interval, returns the tick and total counts held in
 * its fields, is kept when the area changes, and does nothing in any callback.
 */
namespace SydaTia.Game
{
	public class WheelTimeObserver : ITimeObserver
	{

		private int m_TickCount;
		private int m_TotalCount;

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
			return m_TotalCount;
		}

		public void OnFinished()
		{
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
		}

		public bool ShouldRemoveWhenAreaChanged()
		{
			return false;
		}
	}
}
