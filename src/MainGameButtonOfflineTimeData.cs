/*
 * Button data for offline time: the name comes from the language table, and the offline value,
 * cost and big-upgrade flags come from TDOfflineTimeTable at the level SetLevel copies from player
 * data, capped at 2000.
 */
using Qarth;

namespace SydaTia.Game
{
	public class MainGameButtonOfflineTimeData : MainGameButtonData
	{
		public override string GetName()
		{
			return TDLanguageTable.Get("maingame_property4_name");
		}

		public override double GetValue()
		{
			return TDOfflineTimeTable.GetOfflineValue(m_Level);
		}

		public override SkillType GetSkillEnum()
		{
			return SkillType.OfflineTime;
		}

		public override double GetUpgradeCost()
		{
			return TDOfflineTimeTable.GetUpgradeCost(m_Level);
		}

		public override void SetLevel()
		{
			m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().offlineTimeLevel;
		}

		public override float GetBigUpgradeProgress()
		{
			// 获取上一个大工具升级的等级
			int last = GetLastUpgradeLevel();

			// 获取下一个大工具升级的等级
			int next = GetNextUpgradeLevel();

			return (m_Level - last) * 1.0f / (next - last);
		}

		/// <summary>
		/// Level 1 returns at once; higher levels scan down from the level below and fall back to
		/// 1, the lowest level.
		/// </summary>
		private int GetLastUpgradeLevel()
		{
			if (m_Level == 1)
				return 1;

			for (int i = m_Level - 1; i >= 1; i--)
			{
				if (TDOfflineTimeTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			// Falls back to 2000, the maximum level.
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDOfflineTimeTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 2000;
		}

		public override int GetMaxLevel()
		{
			return 2000;
		}
	}
}
