/*
 * Reads the food-value level from the save, then looks up value, cost and big-upgrade rows in
 * TDFoodValueTable at that level. KnifeController pays from the same cut value, so this shows one
 * cut before prestige and boosts.
 */
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Upgrade button data for food value, the coins one cut earns; levels run from 1 to 2500.
    /// </summary>
    public class MainGameButtonFoodValueData : MainGameButtonData
    {
        public override string GetName()
        {
            return TDLanguageTable.Get("maingame_property1_name");
        }

        public override double GetValue()
        {
            return TDFoodValueTable.GetCutValue(m_Level);
        }

        public override SkillType GetSkillEnum()
        {
            return SkillType.FoodValue;
        }

        public override double GetUpgradeCost()
        {
            return TDFoodValueTable.GetUpgradeCost(m_Level);
        }

        public override void SetLevel()
        {
            m_Level = TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetFoodValueLevel();
        }

        public override float GetBigUpgradeProgress()
        {
            // Counting starts at level 1: at level 5 with a big upgrade at 10, progress is
            // (5-1)/(10-1), about 0.44.
            return GetBigUpgradeProgress(TDFoodValueTable.GetData, 1, GetMaxLevel());
        }

        public override int GetMaxLevel()
        {
            return 2500;
        }
    }
}
