/*
 * These tests check the special event. It only opens once the food value level is past fifty,
 * gives a three-day deadline stored in PlayerPrefs, and keeps its own board, coins and levels
 * while the player is in it. At the deadline an end panel pays out the rewards earned. Most tests
 * change the stored end time or the player data and then call Restart, because the event state is
 * only set up again when the game starts.
 */
using System;
using System.Threading;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class SpecialEventTests
    {
        /// <summary>
        /// Shorthand for the event manager singleton, so the asserts read the live event state.
        /// </summary>
        private static SpecialEventMgr Event
        {
            get { return TSingleton<SpecialEventMgr>.S; }
        }

        /// <summary>
        /// A game whose food value is past 50, started again so that the event can start.
        /// </summary>
        private static GameRun EventGame(params string[] config)
        {
            // The extra config strings let a test turn the event off.
            GameRun game = new GameRun(config);
            PlayerInfo.AddFoodValueLevel(50);
            game.Restart();
            return game;
        }

        [Fact]
        public void PastFoodValueFiftyTheEventStartsWithAThreeDayDeadline()
        {
            using (GameRun game = EventGame())
            {
                Assert.True(Event.IsSpecialEventOpen);
                DateTime end = DateTime.Parse(PlayerPrefs.GetString("EndTime", ""));
                // The deadline must be about 72 hours from now; the lower bound of 71.9 allows for
                // the time start-up takes.
                Assert.InRange((end - DateTime.Now).TotalHours, 71.9, 72);
                Assert.Equal("\"Kitchen festival\"", game.Ui("MainGamePanel/m_SpecialEventBtn/m_ActivityBtnText"));
                game.Run("wait 1");
                // One second in, 72 hours less that second rounds down to 2 days 23 hours.
                Assert.Equal("\"Ends in 2d 23h\"", game.Ui("MainGamePanel/m_SpecialEventBtn/m_ActivityLeftTimeText"));
                Assert.Equal("\"Ends in 2d 23h\"", game.Ui("ActivityTipPanel/m_TimeText"));
                Assert.Equal("\"Chef level 2\"", game.Ui("ActivityTipPanel/m_Items[0]/m_DescribeText"));
                Assert.Equal("\"0.0%\"", game.Ui("ActivityTipPanel/m_Items[0]/m_ProgressText"));
            }
        }

        [Fact]
        public void InTheEventTheBoardFoodsCoinsAndLevelsAreItsOwn()
        {
            using (GameRun game = EventGame())
            {
                PlayerInfo.AddCoinNum(1000);
                game.Run("click ActivityTipPanel/m_Btn", "wait 2");
                Assert.True(Event.IsInSpecialEvent);
                string world = game.Run("world");
                Assert.Contains("ActivityTable1(Clone)", world);
                Assert.Contains("CutObjEvent", world);
                // Coins added before entering the event must not show inside it: the event counter
                // starts at 0 and its food value starts at level 1.
                Assert.Equal("\"0\"", game.Ui("MainGamePanel/m_CoinNumText"));
                Assert.Equal("\"Lv.1\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_LevelText"));
                PlayerInfo.AddCoinNum(100);
                game.Run("click MainGamePanel/m_FoodValueBtn/m_Button");
                // An upgrade made inside the event raises the event's own food value level.
                Assert.Equal(2, PlayerInfo.specialEventFoodValuelLevel);

                game.Run("click MainGamePanel/m_QuitActivityBtn", "wait 2");
                Assert.False(Event.IsInSpecialEvent);
                Assert.Contains("Table1(Clone)", game.Run("world"));
                // After quitting, the 1000 coins show again, and so does level 51, which is 1 plus
                // the 50 that EventGame added.
                Assert.Equal("\"1K\"", game.Ui("MainGamePanel/m_CoinNumText"));
                Assert.Equal("\"Lv.51\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_LevelText"));
            }
        }

        /// <summary>
        /// Chef level 5 earns 50 diamonds, a knife and two achievements behind a Claim button;
        /// level 1 earns nothing and shows Back.
        /// </summary>
        [Theory]
        [InlineData(5, "\"Claim\"", 50)]
        [InlineData(1, "\"Back\"", 0)]
        public void AtTheDeadlineTheEndPanelGrantsTheRewardsEarned(int chefLevel, string button, int diamonds)
        {
            using (GameRun game = EventGame())
            {
                PlayerInfo.specialEventPrestigeLevel = chefLevel;
                // A deadline five seconds away, read at the Restart below, makes the end panel due
                // within the seven seconds waited.
                PlayerPrefs.SetString("EndTime", DateTime.Now.AddSeconds(5).ToString());
                game.Restart();
                game.Run("wait 7");
                Assert.Equal(button, game.Ui("ActivityEndPanel/m_Btn/m_ButtonText"));
                Assert.Equal(chefLevel > 1 ? "[knife_icon_2003]" : null, game.Ui("ActivityEndPanel/m_ItemsRoot/ActivityRewardItem(Clone)#1"));
                game.Run("click ActivityEndPanel/m_Btn", "wait 1");
                Assert.Equal(diamonds, PlayerInfo.GetDiamondNum());
                Assert.Equal(chefLevel > 1, TSingleton<GameDataMgr>.S.GetShopData().unlockedKnifeIds.Contains(2003));
                Assert.Equal(chefLevel > 1, TSingleton<AchievementMgr>.S.GetAchievementData(10).isDone && TSingleton<AchievementMgr>.S.GetAchievementData(11).isDone);
                Assert.Null(game.Ui("ActivityEndPanel/m_Btn/m_ButtonText"));

                // Once the rewards are claimed, a restart must find the event closed and its main
                // screen button gone.
                game.Restart();
                Assert.False(Event.IsSpecialEventOpen);
                Assert.Null(game.Ui("MainGamePanel/m_SpecialEventBtn"));
            }
        }

        [Fact]
        public void TheEventEndsWhenItsSecondsReachTheTimeLeftAtItsStart()
        {
            using (GameRun game = EventGame())
            {
                PlayerPrefs.SetString("EndTime", DateTime.Now.AddSeconds(7).ToString());
                game.Restart();
                // Real time passes too, as it does while a player plays.
                Thread.Sleep(3000);
                game.Run("wait 4");
                Assert.Null(game.Ui("ActivityEndPanel/m_Btn/m_ButtonText"));
                game.Run("wait 3");
                Assert.Equal("\"Back\"", game.Ui("ActivityEndPanel/m_Btn/m_ButtonText"));
            }
        }

        [Fact]
        public void ADeadlinePassedWhileAwayEndsTheEventAtTheFirstSecond()
        {
            using (GameRun game = EventGame())
            {
                PlayerPrefs.SetString("EndTime", DateTime.Now.AddSeconds(-60).ToString());
                game.Restart();
                // A deadline that is already past must bring up the end panel within the first
                // game second.
                game.Run("wait 1.1");
                Assert.Equal("\"Back\"", game.Ui("ActivityEndPanel/m_Btn/m_ButtonText"));
            }
        }

        [Fact]
        public void EnteringTheEventPaysForTheTimeAwayFromItOnce()
        {
            using (GameRun game = EventGame())
            {
                // The last event play time is set three hours back, so entering the event reports
                // offline earnings.
                PlayerInfo.specialEventLastPlayTime = OfflineTests.SecondsAgo(3 * 3600);
                game.Run("click ActivityTipPanel/m_Btn", "wait 2");
                Assert.Equal("\"01:50:00\"", game.Ui("OfflinePanel/m_TimeText"));
                Assert.Equal("\"4.4K\"", game.Ui("OfflinePanel/m_MoneyText"));
                game.Run("click OfflinePanel/m_CloseBtn", "click MainGamePanel/m_QuitActivityBtn", "wait 2");
                // Entering the event a second time must not pay the time away again.
                game.Run("click MainGamePanel/m_SpecialEventBtn", "click ActivityTipPanel/m_Btn", "wait 2");
                Assert.True(Event.IsInSpecialEvent);
                Assert.Null(game.Ui("OfflinePanel/m_TimeText"));
            }
        }

        [Fact]
        public void WithTheSwitchOffOrFoodValueAtFiftyNoEventStarts()
        {
            // With the config switch off, the event stays closed even past food value fifty.
            using (GameRun game = EventGame("special_event=false"))
            {
                Assert.False(Event.IsSpecialEventOpen);
            }
            using (GameRun game = new GameRun())
            {
                // Level 1 plus 49 is exactly 50, which is not enough; the next level opens the
                // event without a restart.
                PlayerInfo.AddFoodValueLevel(49);
                game.Restart();
                Assert.False(Event.IsSpecialEventOpen);
                PlayerInfo.AddFoodValueLevel(1);
                Assert.True(Event.IsSpecialEventOpen);
            }
        }

        [Fact]
        public void ProgressRunsTowardTheNextChefLevelsFoodValue()
        {
            using (GameRun game = EventGame())
            {
                game.Run("click ActivityTipPanel/m_Btn", "wait 2");
                // The progress values are compared as exact floats, so each expected value has to
                // equal the computed ratio exactly, for example 150f / 220.
                Assert.Equal(0f, Event.GetProgress());
                PlayerInfo.AddFoodValueLevel(109);
                Assert.Equal(0.5f, Event.GetProgress());
                PlayerInfo.AddFoodValueLevel(40);
                Assert.Equal(150f / 220, Event.GetProgress());
                PlayerInfo.AddCoinNum(20000);
                Assert.Equal(1f, Event.GetProgress());
                // A full progress bar alone is not enough for a reward; raising the chef level to
                // 2 is.
                Assert.False(Event.IsHaveReward());
                PlayerInfo.specialEventPrestigeLevel = 2;
                Assert.True(Event.IsHaveReward());
            }
        }
    }
}
