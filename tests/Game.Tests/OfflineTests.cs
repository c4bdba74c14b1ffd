/*
 * Fakes time away by writing an earlier lastPlayTime into the player data and restarting, since
 * the restart saves and reloads it. It then checks how the offline panel measures the time away
 * and pays coins through its close, ad and diamond buttons, and that a return from pause is
 * checked as well.
 */
using System;
using Qarth;
using SydaTia.Game;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class OfflineTests
    {
        internal static string SecondsAgo(int seconds)
        {
            // Takes the current local clock's seconds since 1970-01-01, subtracts the given
            // seconds and returns the result as a decimal string; 600 gives a moment ten minutes
            // back.
            return ((long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds - seconds).ToString();
        }

        /// <summary>
        /// Starts again as if the player had been away that long.
        /// </summary>
        private static void ComeBackAfter(GameRun game, int seconds)
        {
            PlayerInfo.lastPlayTime = SecondsAgo(seconds);
            game.Restart();
        }

        [Theory]
        [InlineData("OfflinePanel/m_CloseBtn", 0, 400)]
        [InlineData("OfflinePanel/m_AdRateBtn", 0, 800)]
        [InlineData("OfflinePanel/m_DiamondRateBtn", 20, 1200)]
        public void AfterTwoMinutesAwayTheOfflinePanelPaysForTheTimeAway(string button, int diamondsSpent, double coins)
        {
            using (GameRun game = new GameRun())
            {
                // Ten minutes away pay about 400 coins. Closing pays 400, the ad doubles it to
                // 800, and the diamond button triples it to 1200 for 20 diamonds. The 0.5% upper
                // bound allows the few extra seconds that pass, and totalGetDiamond stays at 25
                // after spending.
                PlayerInfo.AddDiamondNum(25);
                ComeBackAfter(game, 600);
                Assert.StartsWith("\"00:10:0", game.Ui("OfflinePanel/m_TimeText"));
                Assert.StartsWith("\"40", game.Ui("OfflinePanel/m_MoneyText"));
                game.Run("click " + button, "wait 1");
                Assert.Null(game.Ui("OfflinePanel/m_TimeText"));
                Assert.InRange(PlayerInfo.GetCoinNum(), coins, coins * 1.005);
                Assert.Equal(25 - diamondsSpent, PlayerInfo.GetDiamondNum());
                Assert.Equal(25, PlayerInfo.totalGetDiamond);
                double paid = PlayerInfo.GetCoinNum();
                // The reward is paid only once: five more seconds add nothing.
                game.Run("wait 5");
                Assert.Equal(paid, PlayerInfo.GetCoinNum());
            }
        }

        [Fact]
        public void WithFewerThanTwentyDiamondsTheDiamondButtonSpendsNothing()
        {
            using (GameRun game = new GameRun())
            {
                // Nineteen diamonds are one short of the 20 the button costs. A toast shows,
                // nothing is spent or paid, and the panel stays open.
                PlayerInfo.AddDiamondNum(19);
                ComeBackAfter(game, 600);
                game.Run("click OfflinePanel/m_DiamondRateBtn");
                Assert.Equal("\"Not enough diamonds\"", game.Ui("ToastPanel/m_MessageText"));
                Assert.Equal(19, PlayerInfo.GetDiamondNum());
                Assert.Equal(0, PlayerInfo.GetCoinNum());
                Assert.NotNull(game.Ui("OfflinePanel/m_TimeText"));
            }
        }

        [Fact]
        public void UnderTwoMinutesAwayNoPanelOpens()
        {
            using (GameRun game = new GameRun())
            {
                ComeBackAfter(game, 100);
                Assert.Null(game.Ui("OfflinePanel/m_TimeText"));
            }
        }

        [Fact]
        public void TheTimeAwayIsCappedByTheOfflineTimeLevel()
        {
            using (GameRun game = new GameRun())
            {
                // Five hours away are cut to 1:50:00, which is 6600 seconds. At 400 coins per 600
                // seconds that pays 6600 × 400 / 600 = 4400, shown as 4.4K.
                ComeBackAfter(game, 5 * 3600);
                Assert.Equal("\"01:50:00\"", game.Ui("OfflinePanel/m_TimeText"));
                Assert.Equal("\"4.4K\"", game.Ui("OfflinePanel/m_MoneyText"));
            }
        }

        [Fact]
        public void ComingBackFromTheBackgroundChecksAgain()
        {
            using (GameRun game = new GameRun())
            {
                // The time is backdated while the game is paused, so the resume sees five minutes
                // away and opens the panel.
                game.Run("wait 3", "pause");
                PlayerInfo.lastPlayTime = SecondsAgo(300);
                game.Run("resume");
                Assert.StartsWith("\"00:05:0", game.Ui("OfflinePanel/m_TimeText"));
            }
        }
    }
}
