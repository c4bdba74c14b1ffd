/*
 * Tests the timed video boosts and the daily buff. Each test builds its own GameRun and drives it
 * with host commands such as "wait", "click" and "ads off". It reads results from the ui listing
 * or by calling KnifeController, the boost managers and the value tables directly. Disposing the
 * GameRun resets the player and deletes its data folder, so state only carries across game.Restart
 * within one test. Expected ui strings keep their quotes because Ui returns the rest of the
 * listing line, trimmed.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class BoostTests
    {
        [Fact]
        public void EachBoostIsOfferedOnItsTimerAndRunsForItsTime()
        {
            using (GameRun game = new GameRun())
            {
                // The speed button is absent at 39 seconds and present at 41. The next two
                // 20-second waits check that, at 61 seconds, the critic button has taken its
                // place, and that the value button shows at 81 seconds.
                game.Run("wait 39");
                Assert.Null(game.Ui("MainGamePanel/m_VideoBoostSpeedBtn"));
                game.Run("wait 2");
                Assert.Equal("(button)", game.Ui("MainGamePanel/m_VideoBoostSpeedBtn"));
                game.Run("wait 20");
                Assert.Equal("(button)", game.Ui("MainGamePanel/m_VideoBoostCriticBtn"));
                Assert.Null(game.Ui("MainGamePanel/m_VideoBoostSpeedBtn"));
                game.Run("wait 20");
                Assert.Equal("(button)", game.Ui("MainGamePanel/m_VideoBoostValueBtn"));

                // The fall time is read before the value boost starts, so the check further down
                // can show that this boost leaves the knife speed alone.
                float fallTime = KnifeController.GetFallTime();
                game.Run("click MainGamePanel/m_VideoBoostValueBtn");
                Assert.Equal("\"Value boost\"", game.Ui("ConfirmPanel/m_TitleText"));
                game.Run("click ConfirmPanel/m_ConfirmBtn", "wait 2");
                // Two seconds after confirming, the countdown reads one minute and fifty-odd
                // seconds.
                Assert.StartsWith("\"01:5", game.Ui("MainGamePanel/m_BoostValueTimeObj/Text"));
                bool isCritic;
                // At the starting levels a cut pays 2 coins while the value boost runs, against 1
                // once it has ended.
                Assert.Equal(2, KnifeController.GetCutCoins(out isCritic));
                Assert.Equal(fallTime, KnifeController.GetFallTime());
                Assert.Equal(1, TSingleton<AchievementMgr>.S.GetAchievementData(8).curValue);

                // Waiting 2 + 118 = 120 seconds after confirming removes the timer and brings a
                // cut back to 1 coin.
                game.Run("wait 118");
                Assert.Null(game.Ui("MainGamePanel/m_BoostValueTimeObj/Text"));
                Assert.Equal(1, KnifeController.GetCutCoins(out isCritic));
            }
        }

        [Fact]
        public void TheSpeedAndCriticBoostsChangeTheCut()
        {
            using (GameRun game = new GameRun())
            {
                // Starting the boost directly skips the ad flow. The speed boost halves the fall
                // time from the normal 0.5 to 0.25.
                TSingleton<BoostSpeedMgr>.S.InitBoost();
                Assert.Equal(0.25f, KnifeController.GetFallTime());
                Assert.Equal(90, TSingleton<BoostSpeedMgr>.S.GetLeftTime());
                // The boost is still running at 89.5 seconds and over at 90.5, which matches the
                // 90 seconds reported as left.
                game.Run("wait 89.5");
                Assert.True(TSingleton<BoostSpeedMgr>.S.IsBoosting());
                game.Run("wait 1");
                Assert.False(TSingleton<BoostSpeedMgr>.S.IsBoosting());
                Assert.Equal(0.5f, KnifeController.GetFallTime());

                // The critic level is raised first so that critics are frequent. With the critic
                // boost on, 95 to 150 of 200 cuts are expected to be critics. That is well above
                // the 30 to 100 that the cutting tests expect at the same level without the boost.
                PlayerInfo.AddKnifeCriticLevel(149);
                TSingleton<BoostCriticMgr>.S.InitBoost();
                int critics = 0;
                for (int i = 0; i < 200; i++)
                {
                    bool isCritic;
                    KnifeController.GetCutCoins(out isCritic);
                    critics += isCritic ? 1 : 0;
                }
                Assert.InRange(critics, 95, 150);
            }
        }

        [Fact]
        public void WithAdsOffNoBoostIsOfferedAndTheTimersGoOn()
        {
            using (GameRun game = new GameRun())
            {
                // No button is offered during 100 seconds with ads off. After ads come back on,
                // the speed button is offered by 161 seconds in total.
                game.Run("ads off", "wait 100");
                Assert.Null(game.Ui("MainGamePanel/m_VideoBoostSpeedBtn"));
                Assert.Null(game.Ui("MainGamePanel/m_VideoBoostValueBtn"));
                game.Run("ads on", "wait 61");
                Assert.Equal("(button)", game.Ui("MainGamePanel/m_VideoBoostSpeedBtn"));
            }
        }

        [Theory]
        [InlineData(1, "\"Today's buff: knife 20% faster\"")]
        [InlineData(2, "\"Today's buff: upgrades 20% cheaper\"")]
        [InlineData(3, "\"Today's buff: critic value +50%\"")]
        public void EnoughAdsInADayTurnTheDaysBuffOn(int buffId, string text)
        {
            using (GameRun game = new GameRun())
            {
                // The buff id is written to PlayerPrefs before the restart, so the restarted game
                // picks that buff.
                PlayerPrefs.SetInt("DailyBuffId", buffId);
                game.Restart();
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanelNew);
                // Clicking this ad button counts as one video, and the tip then asks for two more.
                game.Run("click BoxRewardMoneyPanelNew/m_AdMoneyRateBtn");
                Assert.Equal("\"Watch 2 more videos for today's buff\"", game.Ui("MainGamePanel/m_BuffTipText"));
                // After the second video the base values still hold: a fall time of 0.5, an
                // upgrade cost of 15 and a critic value of 0.5.
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                Assert.Equal(0.5f, KnifeController.GetFallTime());
                Assert.Equal(15, TDFoodValueTable.GetUpgradeCost(1));
                Assert.Equal(0.5f, TDCriticValueTable.GetCriticValue(1));

                // The third video turns on only the chosen buff. Buff 1 takes the fall time from
                // 0.5 to 0.4, buff 2 takes the cost from 15 to 12, and buff 3 takes the critic
                // value from 0.5 to 0.75. The precision argument of 4 absorbs float rounding.
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                Assert.Equal(text, game.Ui("MainGamePanel/m_BuffTipText"));
                Assert.Equal(buffId == 1 ? 0.4f : 0.5f, KnifeController.GetFallTime(), 4);
                Assert.Equal(buffId == 2 ? 12 : 15, TDFoodValueTable.GetUpgradeCost(1), 4);
                Assert.Equal(buffId == 2 ? "\"12\"" : "\"15\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_UpgradeCostText"));
                Assert.Equal(buffId == 3 ? 0.75f : 0.5f, TDCriticValueTable.GetCriticValue(1), 4);

                // After the restart the buff tip and the lowered cost still show, so the buff is
                // kept in the saved data.
                game.Restart();
                Assert.Equal(text, game.Ui("MainGamePanel/m_BuffTipText"));
                Assert.Equal(buffId == 2 ? "\"12\"" : "\"15\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_UpgradeCostText"));
            }
        }
    }
}
