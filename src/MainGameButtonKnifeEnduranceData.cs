/*
 * Button data for knife endurance: the name comes from the language table, and the cost and
 * big-upgrade levels come from TDKnifeEnduranceTable at the level SetLevel copies from player
 * data.
 */
using Qarth;

namespace SydaTia.Game
{
	public class MainGameButtonKnifeEnduranceData : MainGameButtonData
	{
		public override string GetName()
		{
			return TDLanguageTable.Get("maingame_property3_name");
		}

		public override double GetValue()
		{
			// Reads the level straight from player data rather than from m_Level, so the value
			// does not wait on SetLevel.
			return TDKnifeEnduranceTable.GetAutoTime(TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel);
		}

		public override double GetUpgradeCost()
		{
			return TDKnifeEnduranceTable.GetUpgradeCost(m_Level);
		}

		public override void SetLevel()
		{
			m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeEnduranceLevel;
		}

		public override float GetBigUpgradeProgress()
		{
			// 获取上一个大工具升级的等级
			int last = GetLastUpgradeLevel();

			// 获取下一个大工具升级的等级
			int next = GetNextUpgradeLevel();

			return (m_Level - last) * 1.0f / (next - last);
		}

		private int GetLastUpgradeLevel()
		{
			if (m_Level == 1)
				return 1;

			for (int i = m_Level - 1; i >= 1; i--)
			{
				if (TDKnifeEnduranceTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			// Searches levels up to 1500 and returns 2000 when none is flagged.
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDKnifeEnduranceTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 2000;
		}
	}
}
