using System;

namespace SydaTia.Game
{
    /// <summary>
    /// What an upgrade button shows for one skill: its level (read by SetLevel), value, cost and
    /// the progress toward the next big upgrade.
    /// </summary>
    public abstract class MainGameButtonData
    {
        protected int m_Level;

        public int GetLevel()
        {
            return m_Level;
        }

        public virtual string GetName()
        {
            return "";
        }

        public abstract double GetValue();

        public virtual string GetValueStr()
        {
            return StringHelper.MinifyFormat(GetValue());
        }

        public virtual SkillType GetSkillEnum()
        {
            return default(SkillType);
        }

        /// <summary>
        /// The daily buff that changes this skill, if any.
        /// </summary>
        public virtual BuffEnum GetBuffEnum()
        {
            return BuffEnum.None;
        }

        public virtual string GetBuffText()
        {
            return "";
        }

        public abstract double GetUpgradeCost();

        public abstract void SetLevel();

        public abstract float GetBigUpgradeProgress();

        public virtual int GetMaxLevel()
        {
            return int.MaxValue;
        }

        /// <summary>
        /// Progress from the last big-upgrade level below the current one to the next at or above
        /// it, in a table of TDFoodValueA rows; next is maxLevel when none is found.
        /// </summary>
        protected float GetBigUpgradeProgress(Func<int, TDFoodValueA> getData, int firstLevel, int maxLevel)
        {
            int last = firstLevel;
            for (int i = m_Level - 1; i > firstLevel; i--)
            {
                if (getData(i).bigUpdate)
                {
                    last = i;
                    break;
                }
            }

            int next = maxLevel;
            for (int i = m_Level; i <= maxLevel; i++)
            {
                if (getData(i).bigUpdate)
                {
                    next = i;
                    break;
                }
            }

            return next == last ? 1f : (m_Level - last) * 1.0f / (next - last);
        }
    }
}
