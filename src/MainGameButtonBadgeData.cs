/*
 * Shared upgrade-button data for a garage kit, driven by two lookups each subclass passes in: a
 * row getter and a cost getter, both indexed by the kit's saved level. The constructor reads that
 * level at once, so name, value, cost and progress are ready before the first Refresh.
 */
using System;
using System.Globalization;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Upgrade button data for one garage kit (badge). Level 0 is a locked kit, and its cost
    /// unlocks it; levels run up to 2500.
    /// </summary>
    public class MainGameButtonBadgeData : MainGameButtonData
    {
        private readonly SkillType m_Kit;
        private readonly Func<int, TDFoodValueA> m_GetData;
        private readonly Func<int, double> m_GetUpgradeCost;

        protected MainGameButtonBadgeData(SkillType kit, Func<int, TDFoodValueA> getData, Func<int, double> getUpgradeCost)
        {
            m_Kit = kit;
            m_GetData = getData;
            m_GetUpgradeCost = getUpgradeCost;
            SetLevel();
        }

        public override string GetName()
        {
            // The kit number is the enum's distance from GarageKit1 plus one, so GarageKit1 itself
            // shows 1.
            return string.Format(TDLanguageTable.Get("maingame_garagekit_name"), m_Kit - SkillType.GarageKit1 + 1);
        }

        public override double GetValue()
        {
            // The row keeps its value as text; invariant culture makes the decimal point parse the
            // same on any device locale.
            return double.Parse(m_GetData(m_Level).value, CultureInfo.InvariantCulture);
        }

        public override SkillType GetSkillEnum()
        {
            return m_Kit;
        }

        public override double GetUpgradeCost()
        {
            return m_GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetSkillLevel(m_Kit);
        }

        public override float GetBigUpgradeProgress()
        {
            return GetBigUpgradeProgress(m_GetData, 0, GetMaxLevel());
        }

        public override int GetMaxLevel()
        {
            return 2500;
        }
    }
}
