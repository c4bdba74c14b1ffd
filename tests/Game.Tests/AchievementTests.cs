/*
 * Each test starts a fresh game with GameRun and drives it with scripted commands: clicks on
 * object paths, taps and waits. It sets player state directly through PlayerInfo or the shop data,
 * then checks the achievement panel's printed UI and AchievementMgr's records. Ui gives a quoted
 * text, a bracketed sprite name or a fill value, and null where the tests expect nothing to be
 * shown. The tests cover the item list and overall count, each item's goal and progress, unlocking
 * and keeping it across a restart, and how each kind of achievement advances.
 */
using System.Globalization;
using System.Text;
using Qarth;
using SydaTia.Game;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class AchievementTests
    {
        /// <summary>
        /// Instantiated achievement items share one clone name, so a path picks one by the number
        /// appended after the '#'.
        /// </summary>
        private const string Items = "AchievementPanelMod/m_ItemRoot/AchievementItem(Clone)#";

        [Fact]
        public void TheButtonOpensOneItemPerAchievementAndTheOverallProgress()
        {
            using (GameRun game = new GameRun())
            {
                game.Run("click MainGamePanel/m_AchievementBtn");
                // A fresh run has finished none of the 11 achievements, and item 12 does not exist
                // although item 11 does.
                Assert.Equal("\"0/11\"", game.Ui("AchievementPanelMod/m_AllProgressRoot/m_AllProgressText"));
                Assert.Equal("[ach_item_11]", game.Ui(Items + "11/m_Icon"));
                Assert.Null(game.Ui(Items + "12/m_Icon"));
            }
        }

        [Fact]
        public void SelectingAnItemShowsItsGoalAndProgressOrWhenDoneTheGlobalShare()
        {
            using (GameRun game = new GameRun())
            {
                // The coins are added before the panel opens, so the first view already shows
                // them: 250 of a 1000 goal gives "250/1K" and a fill of 250/1000 = 0.25.
                PlayerInfo.AddCoinNum(250);
                game.Run("click MainGamePanel/m_AchievementBtn", "click " + Items + "1/m_Btn");
                Assert.Equal("\"Earn 1K coins\"", game.Ui("AchievementPanelMod/m_ItemContentRoot/m_DescribeText"));
                Assert.Equal("\"250/1K\"", game.Ui("AchievementPanelMod/m_ItemContentRoot/m_ProgressRoot/m_ProgressText"));
                Assert.Equal("fill=0.25", game.Ui("AchievementPanelMod/m_ItemContentRoot/m_ProgressRoot/m_ProgressImg"));
                Assert.Equal("[ach_select]", game.Ui(Items + "1/m_SelectImg"));

                // The extra 750 brings the total to the 1000 goal, and clicking the item again
                // redraws it as finished: the progress text is gone and the global share shows
                // instead.
                PlayerInfo.AddCoinNum(750);
                game.Run("click " + Items + "1/m_Btn");
                Assert.Null(game.Ui("AchievementPanelMod/m_ItemContentRoot/m_ProgressRoot/m_ProgressText"));
                Assert.Matches("^\"[0-9.]+% of players have this achievement\"$", game.Ui("AchievementPanelMod/m_ItemContentRoot/m_GlobalText"));

                game.Run("click " + Items + "0/m_Btn");
                Assert.Equal("\"1/11\"", game.Ui("AchievementPanelMod/m_AllProgressRoot/m_AllProgressText"));

                // A rate range with decimals, read on a device whose numbers take a decimal comma.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // The rate column holds a minimum and a maximum separated by a comma, which under
                // de-DE is also the decimal mark. The assertion parses globalFinish in that same
                // culture, so it passes only if the bounds were read as 12.5 and 30 and the share
                // is written in a form that culture reads back.
                TDAchievementConfigTable.Parse(Encoding.UTF8.GetBytes("Id\tAchievementType\tAchievementContent\tAchievementValue\tCompleteRate\tLevel\n1\tGetCoin\t-1\t1000\t12.5,30\t1\n"));
                Assert.InRange(float.Parse(TDAchievementConfigTable.GetAllAchievementList()[0].globalFinish), 12.5f, 30f);
            }
        }

        [Fact]
        public void ReachingAGoalUnlocksItsItemAtOnceAndItStaysDone()
        {
            using (GameRun game = new GameRun())
            {
                game.Run("click MainGamePanel/m_AchievementBtn");
                Assert.Equal("[ach_lock]", game.Ui(Items + "6/m_LockImg"));
                // Only the upgrade click below causes the check: the lock image disappears from
                // the open panel without reopening it.
                PlayerInfo.AddKnifeSpeedLevel(8);
                PlayerInfo.AddCoinNum(1000);
                game.Run("click MainGamePanel/m_KnifeSpeedBtn/m_Button");
                Assert.Null(game.Ui(Items + "6/m_LockImg"));
                // After the restart the done flag is read back from saved state. Two achievements
                // are finished: item 6 and one more that the same steps reach.
                game.Restart();
                Assert.True(TSingleton<AchievementMgr>.S.GetAchievementData(6).isDone);
                Assert.Equal(2, TSingleton<AchievementMgr>.S.GetFinishAchievementCount());
            }
        }

        [Fact]
        public void EachKindOfAchievementCountsItsOwnProgress()
        {
            using (GameRun game = new GameRun())
            {
                AchievementMgr achievements = TSingleton<AchievementMgr>.S;
                Assert.Equal("Reach food value level 10", achievements.GetAchievementData(5).description);
                Assert.Equal("Unlock the Bread", achievements.GetAchievementData(10).description);
                game.Run("wait 2");
                for (int i = 0; i < 3; i++)
                {
                    game.Run("tap");
                }
                // Three taps after the wait count as 2, so not every tap adds to this
                // achievement's value.
                Assert.Equal(2, achievements.GetAchievementData(3).curValue);
                // Using the critic boost finishes achievement 9 but leaves achievement 7
                // unfinished, so each kind only counts its own event.
                achievements.OnUseCriticBoost();
                Assert.True(achievements.GetAchievementData(9).isDone);
                Assert.False(achievements.GetAchievementData(7).isDone);
                // Buying food 1003 does not finish the "Unlock the Bread" goal; only buying food
                // 1005 does.
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(1003, false);
                Assert.False(achievements.GetAchievementData(10).isDone);
                TSingleton<GameDataMgr>.S.GetShopData().OnFoodBought(1005, false);
                Assert.True(achievements.GetAchievementData(10).isDone);
            }
        }
    }
}
