/*
 * Reads the knife-critic level from the save and takes rate, cost and big-upgrade rows from
 * TDKnifeCriticTable. The rate is the chance KnifeController rolls against on each cut, before the
 * critic boost doubles it.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Upgrade button data for the knife's critic rate, the chance of a critic cut; levels run
    /// from 1 to 1500.
    /// </summary>
    public class MainGameButtonKnifeCriticData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property5_name");
        }

        public override double GetValue()
        {
            return TDKnifeCriticTable.GetCriticRate(m_Level);
        }

        public override string GetValueStr()
        {
            // The table rate is a fraction; it is scaled by 100 before formatting and given a
            // percent sign.
            return StringHelper.MinifyFormat(GetValue() * 100) + "%";
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.CriticRate;
        }

        public override double GetUpgradeCost()
        {
            return TDKnifeCriticTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetKnifeCriticLevel();
        }

        public override float GetBigUpgradeProgress()
        {
            // As with food value, big-upgrade progress counts from level 1.
            return GetBigUpgradeProgress(TDKnifeCriticTable.GetData, 1, GetMaxLevel());
        }

        public override int GetMaxLevel()
        {
            return 1500;
        }
    }
}
