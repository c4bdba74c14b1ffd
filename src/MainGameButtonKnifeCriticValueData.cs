/*
 * Button data for the critic value skill: value, cost and big-upgrade flags come from
 * TDCriticValueTable at the level SetLevel copies from player data, with a maximum of 1500.
 */
using Qarth;

namespace SydaTia.Game
{
	public class MainGameButtonKnifeCriticValueData : MainGameButtonData
	{
		public override double GetValue()
		{
			return TDCriticValueTable.GetCriticValue(m_Level);
		}

		public override string GetValueStr()
		{
			return TDLanguageTable.Get("maingame_property6_name") + StringHelper.MinifyFormat(GetValue() * 100) + "%";
		}

		public override SkillType GetSkillEnum()
		{
			return SkillType.CriticValue;
		}

		public override double GetUpgradeCost()
		{
			return TDCriticValueTable.GetUpgradeCost(m_Level);
		}

		public override void SetLevel()
		{
			m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().criticValueLevel;
		}

		public override float GetBigUpgradeProgress()
		{
			// 获取上一个大工具升级的等级
			int last = GetLastUpgradeLevel();

			// 获取下一个大工具升级的等级
			int next = GetNextUpgradeLevel();

			// Fraction of the way from the last big-upgrade level to the next. Example: last 10,
			// next 20 and level 15 give 0.5.
			return (m_Level - last) * 1.0f / (next - last);
		}

		private int GetLastUpgradeLevel()
		{
			if (m_Level == 1)
				return 1;

			for (int i = m_Level - 1; i >= 1; i--)
			{
				if (TDCriticValueTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			// Includes the current level; if no level up to 1500 is flagged, returns 1500.
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDCriticValueTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 1500;
		}

		public override int GetMaxLevel()
		{
			return 1500;
		}
	}
}
