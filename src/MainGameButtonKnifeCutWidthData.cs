/*
 * Button data for cut width: value, cost and big-upgrade flags come from TDFoodSizeTable at the
 * level SetLevel reads from player data, capped at 200.
 */
using Qarth;

namespace SydaTia.Game
{
	public class MainGameButtonKnifeCutWidthData : MainGameButtonData
	{
		public override double GetValue()
		{
			return TDFoodSizeTable.GetCutWidth(m_Level);
		}

		public override string GetValueStr()
		{
			// The value times 10 fills the placeholder of the localized template.
			return string.Format(TDLanguageTable.Get("maingame_property7_name"), StringHelper.MinifyFormat(GetValue() * 10));
		}

		public override SkillType GetSkillEnum()
		{
			return SkillType.CutWidth;
		}

		public override double GetUpgradeCost()
		{
			return TDFoodSizeTable.GetUpgradeCost(m_Level);
		}

		public override void SetLevel()
		{
			m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCutWidthLevel();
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
				if (TDFoodSizeTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			// Searches from the current level through 200, and falls back to 200, the maximum
			// level.
			for (int i = m_Level; i <= 200; i++)
			{
				if (TDFoodSizeTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 200;
		}

		public override int GetMaxLevel()
		{
			return 200;
		}
	}
}
