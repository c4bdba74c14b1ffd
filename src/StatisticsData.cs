using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Play statistics kept in the save.
    /// </summary>
    public class StatisticsData : DataDirtyHandler
    {
        public int allFoodCutCount; //切完的食物总数
        public List<double> achievementValues = new List<double>(); //各成就的进度，按成就id

        /// <summary>
        /// Counts one more finished food and marks the data dirty so it gets saved.
        /// </summary>
        public void AddFoodCutCount()
        {
            allFoodCutCount++;
            SetDataDirty();
        }
    }
}
