/*
 * Holds the wheel's settings (six reward slots, a maximum count of three, a diamond cost of 20), a
 * settable left count, and the current spin's reward ID, which WheelController writes in
 * StartWheel and reads in WheelComplete.
 */
namespace SydaTia.Game
{
	public class WheelModel 
	{
		#region 成员变量

		private int m_LuckyWheelMaxCount = 3;
		private int m_AdPlayWheelLeftCount;
		private int m_RewardCount = 6;
		private int m_CostDiamondCount = 20;
		
		private int m_RewardId;
		#endregion

		#region 属性

		public int AdPlayWheelLeftCount
		{
			get { return m_AdPlayWheelLeftCount; }
			set { m_AdPlayWheelLeftCount = value; }
		}

		public int LuckyWheelMaxCount
		{
			get { return m_LuckyWheelMaxCount; }
		}

		public int RewardCount
		{
			get { return m_RewardCount; }
		}

		public int CostDiamondCount
		{
			get { return m_CostDiamondCount; }
		}

		public int RewardId
		{
			get { return m_RewardId; }
			set { m_RewardId = value; }
		}

		#endregion
	}
}
