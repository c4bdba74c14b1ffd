/*
 * Tests the cutting loop: taps drive the knife, each cut pays coins, the tap bar brings gold
 * boxes, boxes open, and a store review is asked for at the fiftieth food. The world listing gives
 * object paths and positions, and player and statistics data are read directly. Taps on a ui
 * element count as ui taps and do not reach the knife. KeepTapping and KeepTappingLog keep the
 * knife moving with one tap every two seconds.
 */
using System.Text.RegularExpressions;
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class CuttingTests
    {
        /// <summary>
        /// Taps every two seconds, so the knife never stops, for that many seconds.
        /// </summary>
        private static void KeepTapping(GameRun game, int seconds)
        {
            // The loop count uses integer division, so 40 seconds give 20 taps and an odd count
            // such as 5 gives 2 taps, covering only 4 seconds.
            for (int i = 0; i < seconds / 2; i++)
            {
                game.Run("tap", "wait 2");
            }
        }

        [Fact]
        public void ATapMakesTheKnifeCutUntilTheFoodIsThroughAndTheNextSlidesIn()
        {
            using (GameRun game = new GameRun())
            {
                // A single tap pays 1 coin at once. After three more seconds the total is at least
                // 6, so the knife keeps cutting after one tap. Five seconds after that the total
                // is unchanged, so it has stopped.
                game.Run("wait 2", "tap");
                Assert.Equal(1, PlayerInfo.GetCoinNum());
                Assert.Contains("\"+1\"", game.Ui("CoinReward/m_CoinText"));
                game.Run("wait 3");
                double coins = PlayerInfo.GetCoinNum();
                Assert.True(coins >= 6);
                game.Run("wait 5");
                Assert.Equal(coins, PlayerInfo.GetCoinNum());
                // Once stopped, the knife is not reported at the origin.
                Assert.DoesNotContain("Knife(Clone) (0.00, 0.00, 0.00)", game.Run("world"));

                // The loop taps every half second, at most 40 times (20 seconds), and stops as
                // soon as the first food is counted as cut through.
                for (int i = 0; i < 40 && TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount == 0; i++)
                {
                    game.Run("tap", "wait 0.5");
                }
                Assert.Equal(1, TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount);
                Assert.Contains("CutSpawnedObjRoot/CutObj1_CarrotYellow(Clone)", game.Run("world"));
                game.Run("wait 2");
                string world = game.Run("world");
                // The two carrot entries sit at z 0 and z 9. The next food waits at z 9 and then
                // stands in front at z 0; gold boxes use the same two spots.
                Assert.Contains("\nCutObj1_CarrotYellow(Clone)#0 (0.00, 0.17, 0.00)", world);
                Assert.Contains("\nCutObj1_CarrotYellow(Clone)#1 (0.00, 0.17, 9.00)", world);
            }
        }

        [Fact]
        public void ATapOverTheScreenDoesNotCut()
        {
            using (GameRun game = new GameRun())
            {
                // A tap on a ui element neither cuts nor fills the tap bar.
                game.Run("wait 2", "tap MainGamePanel/m_CoinNumText", "wait 3");
                Assert.Equal(0, PlayerInfo.GetCoinNum());
                Assert.Equal("fill=0.00", game.Ui("MainGamePanel/m_ClickProgressObj2/m_ClickProgressBar2"));
            }
        }

        [Fact]
        public void ACutEarnsTheFoodValueTimesThePrestigeFactorAndMoreOnACritic()
        {
            using (GameRun game = new GameRun())
            {
                // Raising the prestige and food value levels makes every cut pay 10 × 3 = 30, or
                // 30 × 1.5 = 45 on a critic, where 0.5 is the critic value at level 1. The raised
                // critic level should give 30 to 100 critics in 200 cuts.
                PlayerInfo.OnUpgradePrestigeLevel(2);
                PlayerInfo.AddFoodValueLevel(9);
                PlayerInfo.AddKnifeCriticLevel(149);
                int critics = 0;
                for (int i = 0; i < 200; i++)
                {
                    bool isCritic;
                    double coins = KnifeController.GetCutCoins(out isCritic);
                    Assert.Equal(isCritic ? 10 * 3 * (1 + 0.5) : 10 * 3, coins);
                    critics += isCritic ? 1 : 0;
                }
                Assert.InRange(critics, 30, 100);
            }
        }

        [Fact]
        public void TheTapBarBringsASmallBoxAtEachThirdAndABigBoxWhenFull()
        {
            using (GameRun game = new GameRun())
            {
                // These 119 ui taps do not count toward the bar.
                for (int i = 0; i < 119; i++)
                {
                    game.Run("tap MainGamePanel/m_CoinNumText");
                }
                game.Run("wait 2");
                // The 119 real taps fill the bar to 0.33. The 120th tap then crosses the first
                // third and brings a small box (type 1) at the back spot, z 9. That puts a third
                // at 120 taps and a full bar at 360.
                for (int i = 0; i < 119; i++)
                {
                    game.Run("tap");
                }
                Assert.Equal("fill=0.33", game.Ui("MainGamePanel/m_ClickProgressObj2/m_ClickProgressBar2"));
                Assert.DoesNotContain("GoldBox", game.Run("world"));
                game.Run("tap");
                Assert.Contains("GoldBox(Clone) (0.00, 0.17, 9.00)", game.Run("world"));
                Assert.Equal(1, TSingleton<GoldBoxMgr>.S.type);
                // At 360 taps the bar is full: the box becomes the big one (type 2), and
                // clickRewardTime counts one full bar. The 361st tap starts the bar again from
                // empty.
                for (int i = 0; i < 240; i++)
                {
                    game.Run("tap");
                }
                Assert.Equal(2, TSingleton<GoldBoxMgr>.S.type);
                Assert.Equal(1, PlayerInfo.clickRewardTime);
                game.Run("tap");
                Assert.Equal("fill=0.00", game.Ui("MainGamePanel/m_ClickProgressObj2/m_ClickProgressBar2"));
            }
        }

        [Fact]
        public void EachBoxOpensOnceInFrontAsTheKindItWasAskedFor()
        {
            using (GameRun game = new GameRun())
            {
                // The 120 taps bring the small box to the back spot. About 40 seconds of cutting
                // then moves it to the front at z 0.
                for (int i = 0; i < 120; i++)
                {
                    game.Run("tap");
                }
                KeepTapping(game, 40);
                Assert.Contains("GoldBox(Clone) (0.00, 0.17, 0.00)", game.Run("world"));
                // While the box stands in front the knife earns nothing, so the coins stay the
                // same for three seconds.
                double coins = PlayerInfo.GetCoinNum();
                game.Run("wait 3");
                Assert.Equal(coins, PlayerInfo.GetCoinNum());

                // The bar fills while the small box waits: the big box takes the waiting slot.
                for (int i = 0; i < 220; i++)
                {
                    game.Run("tap");
                }
                // Tapping the front box opens one of three reward panels, whichever is chosen. It
                // does not open the nine-box panel, and the big box stays in the world.
                game.Run("tap GoldBox(Clone)#0");
                Assert.Matches(new Regex("^Box(RewardMoney|Wheel|TryNew)PanelNew/", RegexOptions.Multiline), game.Run("ui"));
                Assert.Null(game.Ui("NineBoxPanel/m_TitleText"));
                Assert.Contains("CutSpawnedObjRoot/GoldBox(Clone)", game.Run("world"));
                game.Run("wait 2");

                // Tapping the big box opens the nine-box choice. Afterwards a carrot stands in
                // front again.
                game.Run("tap GoldBox(Clone)");
                Assert.Equal("\"Pick a box\"", game.Ui("NineBoxPanel/m_TitleText"));
                game.Run("wait 2");
                Assert.Contains("CutObj1_CarrotYellow(Clone)#0 (0.00, 0.17, 0.00)", game.Run("world"));
            }
        }

        [Fact]
        public void TheReviewIsAskedOnceWhenTheFiftiethFoodIsCut()
        {
            using (GameRun game = new GameRun())
            {
                // Starting from 48 foods, one tap plus about 44 seconds of cutting reaches the
                // fiftieth food. The review line can show up in the "wait 1" output or in any of
                // the tapping output, so they are joined before the check.
                TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount = 48;
                game.Run("tap");
                Assert.Contains("[store review]", game.Run("wait 1") + (KeepTappingLog(game, 44)));
                // The count is set back to 49 and saved by the restart. Cutting the fiftieth food
                // again brings no second review, so the fact that it was asked is kept across
                // restarts.
                TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount = 49;
                game.Restart();
                Assert.DoesNotContain("[store review]", KeepTappingLog(game, 16));
                Assert.Equal(50, TSingleton<GameDataMgr>.S.GetStaticsData().allFoodCutCount);
            }
        }

        private static string KeepTappingLog(GameRun game, int seconds)
        {
            // Works like KeepTapping but collects everything the commands printed, so a single
            // message can be searched for across all the steps.
            string log = "";
            for (int i = 0; i < seconds / 2; i++)
            {
                log += game.Run("tap", "wait 2");
            }
            return log;
        }
    }
}
