/*
 * Loads the achievement rows from the config table in Init and restores each one's progress from
 * the statistics save, indexed by id. The On* reports take one of two paths. Counting events go
 * through AddProgress, which adds one. Level or total events go through SetProgress, which writes
 * the current absolute figure from the player data. Both paths pick their targets with Matches and
 * hand each to Store, which writes the value back into the save, grows the saved list as needed
 * and decides completion. Init has to run before any report, since m_List starts empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Tracks the achievements of the AchievementConfig table. Entry 0 is the overall entry; every
    /// other entry counts toward its goal (finishValue) from the reports below and is done, once,
    /// when it reaches it: OnAchievementDone then goes out with its data. Progress is kept in the
    /// statistics save.
    /// </summary>
    public class AchievementMgr : TSingleton<AchievementMgr>
    {
        public class AchievementData
        {
            public int id;
            public AchievementType type;
            public string targetId;
            public string finishValue;
            public string globalFinish;
            public string description;
            public bool isDone;
            public double curValue;

            public float CurProgressPercent
            {
                // The ratio of progress to goal, capped at 1, with finishValue parsed on each
                // read: curValue 30 with finishValue "50" gives 0.6, and curValue 80 gives 1.
                get { return (float)Math.Min(1.0, curValue / double.Parse(finishValue, CultureInfo.InvariantCulture)); }
            }
        }

        private List<AchievementData> m_List = new List<AchievementData>();

        public void Init()
        {
            m_List = TDAchievementConfigTable.GetAllAchievementList();
            StatisticsData statistics = TSingleton<GameDataMgr>.S.GetStaticsData();
            foreach (AchievementData data in m_List)
            {
                // Entries whose id lies past the saved list keep the values they came with from
                // the table, and the overall entry 0 is never marked done here.
                if (data.id < statistics.achievementValues.Count)
                {
                    data.curValue = statistics.achievementValues[data.id];
                    data.isDone = data.id > 0 && data.curValue >= double.Parse(data.finishValue, CultureInfo.InvariantCulture);
                }
            }
        }

        public int GetAchievementCount()
        {
            return m_List.Count;
        }

        public AchievementData GetAchievementData(int index)
        {
            // index is a position in the list, not an id, and an out-of-range index gives null.
            return index >= 0 && index < m_List.Count ? m_List[index] : null;
        }

        /// <summary>
        /// Done entries, the overall entry left out.
        /// </summary>
        public int GetFinishAchievementCount()
        {
            return m_List.FindAll(data => data.id > 0 && data.isDone).Count;
        }

        public void OnGetCoin()
        {
            // Sets rather than adds: progress becomes the player's lifetime coin total, so
            // repeating the call changes nothing.
            SetProgress(AchievementType.GetCoin, null, TSingleton<GameDataMgr>.S.GetPlayerInfoData().totalGetCoinNum);
        }

        public void OnClick()
        {
            AddProgress(AchievementType.Click, null);
        }

        public void OnCutFood()
        {
            AddProgress(AchievementType.CutFood, null);
        }

        /// <summary>
        /// PropertyLevel entries name the skill by its SkillType number and count its level.
        /// </summary>
        public void OnUpgradeSkill(SkillType skill)
        {
            SetProgress(AchievementType.PropertyLevel, ((int)skill).ToString(), TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetSkillLevel(skill));
        }

        public void OnUnlockFood(int id)
        {
            // The food id becomes the target, so only entries for that food or for "-1" count it.
            AddProgress(AchievementType.UnlockFood, id.ToString());
        }

        public void OnUnlockKnife(int id)
        {
            AddProgress(AchievementType.UnlockKnife, id.ToString());
        }

        public void OnUseSpeedBoost()
        {
            AddProgress(AchievementType.UseSpeedBoost, null);
        }

        public void OnUseGoldBoost()
        {
            AddProgress(AchievementType.UseGoldBoost, null);
        }

        public void OnUseCriticBoost()
        {
            AddProgress(AchievementType.UseCriticBoost, null);
        }

        private void AddProgress(AchievementType type, string targetId)
        {
            foreach (AchievementData data in Matches(type, targetId))
            {
                Store(data, data.curValue + 1);
            }
        }

        private void SetProgress(AchievementType type, string targetId, double value)
        {
            foreach (AchievementData data in Matches(type, targetId))
            {
                Store(data, value);
            }
        }

        /// <summary>
        /// The unfinished entries of a type; with targetId, those for that target or for any
        /// ("-1").
        /// </summary>
        private List<AchievementData> Matches(AchievementType type, string targetId)
        {
            // Done entries are left out, so a finished one is never counted again nor announced
            // twice. A null targetId ignores targets, while OnUnlockKnife(3) matches targets "3"
            // and "-1" but not "4".
            return m_List.FindAll(data => data.id > 0 && !data.isDone && data.type == type
                && (targetId == null || data.targetId == targetId || data.targetId == "-1"));
        }

        private void Store(AchievementData data, double value)
        {
            data.curValue = value;
            StatisticsData statistics = TSingleton<GameDataMgr>.S.GetStaticsData();
            // Pads the saved list with zeros until index id exists: with 2 values stored and id 5,
            // four zeros are added.
            while (statistics.achievementValues.Count <= data.id)
            {
                statistics.achievementValues.Add(0);
            }
            // The value is saved before the goal check, so the final figure is kept even when the
            // entry completes.
            statistics.achievementValues[data.id] = value;
            statistics.SetDataDirty();
            if (value >= double.Parse(data.finishValue, CultureInfo.InvariantCulture))
            {
                data.isDone = true;
                Log.i("Achievement done: " + data.id + " " + data.description);
                EventSystem.S.Send(EventID.OnAchievementDone, data);
            }
        }
    }
}
