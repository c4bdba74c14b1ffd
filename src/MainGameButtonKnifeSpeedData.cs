/*
 * Button data for knife speed, also tied to the KnifeSpeedBuff daily buff and its text. Fall time,
 * cost and big-upgrade flags come from TDKnifeSpeedTable at the level copied from player data, and
 * the maximum level is 50.
 */
using Qarth;

namespace SydaTia.Game
{
	public class MainGameButtonKnifeSpeedData : MainGameButtonData
	{
		public override BuffEnum GetBuffEnum()
		{
			return BuffEnum.KnifeSpeedBuff;
		}

		public override SkillType GetSkillEnum()
		{
			return SkillType.KnifeSpeed;
		}

		public override string GetBuffText()
		{
			return TDLanguageTable.Get("dailybuff_knifespeedactive");
		}

		public override double GetValue()
		{
			return TDKnifeSpeedTable.GetFallTime(m_Level);
		}

		public override string GetValueStr()
		{
			// The fall time is doubled before it fills the localized template; a table value of
			// 0.5 shows as 1.
			return string.Format(TDLanguageTable.Get("maingame_property2_name"), StringHelper.MinifyFormat(GetValue() * 2));
		}

		public override double GetUpgradeCost()
		{
			return TDKnifeSpeedTable.GetUpgradeCost(m_Level);
		}

		public override void SetLevel()
		{
			m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().knifeSpeedLevel;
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
				if (TDKnifeSpeedTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 1;
		}

		private int GetNextUpgradeLevel()
		{
			// Falls back to 50, the maximum level, when no level is flagged.
			for (int i = m_Level; i <= 1500; i++)
			{
				if (TDKnifeSpeedTable.GetData(i).bigUpdate)
				{
					return i;
				}
			}

			return 50;
		}

		public override int GetMaxLevel()
		{
			return 50;
		}
	}
}
