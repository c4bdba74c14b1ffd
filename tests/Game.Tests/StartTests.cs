/*
 * The tests start a fresh GameRun and check the first screen and the world: the labels, the
 * upgrade buttons, a single badge, and two carrots placed at z 0 and z 9. They also check that the
 * coin and diamond counts survive a restart. A bad command must produce a single error line, and
 * the host must keep answering commands afterwards.
 */
using Qarth;
using SydaTia.Game;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMainScreenAndTheWorld()
        {
            using (GameRun game = new GameRun())
            {
                // The start log must contain no error-level entries.
                Assert.DoesNotContain("[E]", game.StartLog);
                Assert.Equal("\"0\"", game.Ui("MainGamePanel/m_CoinNumText"));
                Assert.Equal("\"0\"", game.Ui("MainGamePanel/m_DiamondNumText"));
                Assert.Equal("\"1\"", game.Ui("MainGamePanel/m_UpgradePrestigeBtn/Text"));
                Assert.Equal("\"x1\"", game.Ui("MainGamePanel/m_CoinRatioText"));
                Assert.Equal("\"Food value\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_NameText"));
                Assert.Equal("\"Lv.1\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_LevelText"));
                Assert.Equal("\"15\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_UpgradeCostText"));
                Assert.Equal("\"Speed 1s\"", game.Ui("MainGamePanel/m_KnifeSpeedBtn/m_ValueText"));
                Assert.Equal("\"Lv.81\"", game.Ui("MainGamePanel/m_OfflineTimeBtn/m_LevelText"));
                Assert.Equal("\"1%\"", game.Ui("MainGamePanel/m_KnifeCriticBtn/m_ValueText"));
                Assert.Equal("\"Cut width 1\"", game.Ui("MainGamePanel/m_KnifeCriticValueBtn/m_ValueText"));
                Assert.Equal("\"Garage kit 1\"", game.Ui("MainGamePanel/m_BadgeViews[0]/m_NameText"));
                // Only the first badge view is shown at start; the second must be absent.
                Assert.Null(game.Ui("MainGamePanel/m_BadgeViews[1]/m_NameText"));

                string world = game.Run("world");
                Assert.Contains("Table1(Clone)", world);
                Assert.Contains("Knife(Clone)/Knife1(Clone)", world);
                Assert.Contains("CutObj1_CarrotYellow(Clone)#0 (0.00, 0.17, 0.00)", world);
                Assert.Contains("CutObj1_CarrotYellow(Clone)#1 (0.00, 0.17, 9.00)", world);
            }
        }

        [Fact]
        public void DiamondsAndCoinsAreKeptAcrossARestart()
        {
            using (GameRun game = new GameRun())
            {
                game.Run("key A");
                Assert.Equal("\"0\"", game.Ui("MainGamePanel/m_DiamondNumText"));
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum(100);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(1234);
                game.Restart();
                Assert.Equal("\"100\"", game.Ui("MainGamePanel/m_DiamondNumText"));
                // 1234 coins are shown in short form as "1.23K".
                Assert.Equal("\"1.23K\"", game.Ui("MainGamePanel/m_CoinNumText"));
            }
        }

        [Fact]
        public void AMistakenCommandPrintsOneLineAndTheHostGoesOn()
        {
            using (GameRun game = new GameRun())
            {
                // Carriage returns are stripped so that the line endings are the same on every
                // platform.
                Assert.Equal("error: unknown command jump\n", game.Run("jump").Replace("\r", ""));
                Assert.Equal("error: no shown object at MainGamePanel/m_Nothing\n", game.Run("click MainGamePanel/m_Nothing").Replace("\r", ""));
                // An object that exists but is hidden gives the same error as one that does not
                // exist.
                Assert.StartsWith("error: no shown object", game.Run("click MainGamePanel/m_BoostSpeedTimeObj"));
                // The host still answers a valid query after the errors.
                Assert.Equal("\"0\"", game.Ui("MainGamePanel/m_CoinNumText"));
            }
        }
    }
}
