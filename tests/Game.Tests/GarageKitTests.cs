/*
 * Tests the garage kit badges on MainGamePanel. Clicking a badge spends coins to unlock or raise
 * its kit, spawns the kit under GarageSpawnMgr and reveals the next badge. With too few coins a
 * tip shows and nothing changes. Raising a kit can offer 20 free levels through an ad. Key S
 * spawns the next kit directly, and unlocked badges survive a restart.
 */
using Qarth;
using SydaTia.Game;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class GarageKitTests
    {
        private static string Badge(int index)
        {
            // Builds the ui path of the badge at that index, in the "m_BadgeViews[n]" form the ui
            // listing uses.
            return "MainGamePanel/m_BadgeViews[" + index + "]";
        }

        [Fact]
        public void EachBadgeUnlocksItsKitAndShowsTheNextBadge()
        {
            using (GameRun game = new GameRun())
            {
                // A very large balance makes every click affordable. The first unlock costs
                // exactly 200.
                PlayerInfo.AddCoinNum(1e12);
                game.Run("click " + Badge(0) + "/m_Button");
                Assert.Equal(1, PlayerInfo.GetGarageKit1Level());
                Assert.Equal(1e12 - 200, PlayerInfo.GetCoinNum());
                Assert.Contains("GarageSpawnMgr(Clone)/GarageKit1 (3.00, 0.00, 1.50)", game.Run("world"));
                // Only the badge right after the highest unlocked one is named, so badge 2 stays
                // hidden.
                Assert.Equal("\"Garage kit 2\"", game.Ui(Badge(1) + "/m_NameText"));
                Assert.Null(game.Ui(Badge(2) + "/m_NameText"));

                // The second click on the same badge raises it to level 2 with value 2 and shows
                // 228 as the next cost.
                game.Run("click " + Badge(0) + "/m_Button");
                Assert.Equal("\"Lv.2\"", game.Ui(Badge(0) + "/m_LevelText"));
                Assert.Equal("\"2\"", game.Ui(Badge(0) + "/m_ValueText"));
                Assert.Equal("\"228\"", game.Ui(Badge(0) + "/m_UpgradeCostText"));

                // The test treats the kits as consecutive SkillType values starting at GarageKit1.
                // Each of badges 1 to 7 is unlocked in turn once the one before is revealed.
                for (int i = 1; i < 8; i++)
                {
                    game.Run("click " + Badge(i) + "/m_Button");
                    Assert.Equal(1, PlayerInfo.GetSkillLevel(SkillType.GarageKit1 + i));
                }
                Assert.Equal("\"Lv.1\"", game.Ui(Badge(7) + "/m_LevelText"));
                Assert.Contains("GarageSpawnMgr(Clone)/GarageKit8", game.Run("world"));
            }
        }

        [Fact]
        public void WithoutEnoughCoinsABadgeChangesNothing()
        {
            using (GameRun game = new GameRun())
            {
                // A new game starts with no coins, so the first unlock cannot be paid.
                game.Run("click " + Badge(0) + "/m_Button");
                Assert.Equal(0, PlayerInfo.GetGarageKit1Level());
                Assert.Equal("\"Not enough coins\"", game.Ui("TipsPanel/m_MessageText"));
                Assert.Null(game.Ui(Badge(1) + "/m_NameText"));
            }
        }

        [Fact]
        public void RaisingAKitCanOfferItsFreeUpgrade()
        {
            using (GameRun game = new GameRun())
            {
                // With 500 coins, the first click unlocks the kit for 200 and brings no offer. The
                // second raises it to level 2 for 228 and offers the free levels, and the ad takes
                // the kit from level 2 to 22.
                PlayerInfo.AddCoinNum(500);
                game.Run("wait 51", "click " + Badge(0) + "/m_Button");
                Assert.Null(game.Ui("PopSkillPanel/m_DescriptionText"));
                game.Run("click " + Badge(0) + "/m_Button");
                Assert.Equal("\"Get 20 free levels for this garage kit\"", game.Ui("PopSkillPanel/m_DescriptionText"));
                game.Run("click PopSkillPanel/m_AdBtn");
                Assert.Equal(22, PlayerInfo.GetGarageKit1Level());
                Assert.Equal("\"Garage kit level 2 -> 22\"", game.Ui("EffectActivePanel/m_ContentText"));
            }
        }

        [Fact]
        public void KeySSpawnsTheNextKitInTheWorld()
        {
            using (GameRun game = new GameRun())
            {
                Assert.DoesNotContain("GarageKit1", game.Run("world"));
                // Each key S press spawns the next kit in the world without a purchase.
                game.Run("key S");
                Assert.Contains("GarageSpawnMgr(Clone)/GarageKit1 (3.00, 0.00, 1.50)", game.Run("world"));
                game.Run("key S");
                Assert.Contains("GarageSpawnMgr(Clone)/GarageKit2", game.Run("world"));
            }
        }

        [Fact]
        public void UnlockedBadgesShowAgainAfterARestart()
        {
            using (GameRun game = new GameRun())
            {
                // One million coins cover both clicks on badge 0 (200 + 228) and the unlock of
                // badge 1.
                PlayerInfo.AddCoinNum(1e6);
                game.Run("click " + Badge(0) + "/m_Button", "click " + Badge(0) + "/m_Button", "click " + Badge(1) + "/m_Button");
                game.Restart();
                Assert.Equal("\"Lv.2\"", game.Ui(Badge(0) + "/m_LevelText"));
                Assert.Equal("\"Lv.1\"", game.Ui(Badge(1) + "/m_LevelText"));
                // After the restart, badge 2 shows at level 0 as the next to buy and badge 3 stays
                // hidden.
                Assert.Equal("\"Lv.0\"", game.Ui(Badge(2) + "/m_LevelText"));
                Assert.Null(game.Ui(Badge(3) + "/m_LevelText"));
                Assert.Contains("GarageKit2", game.Run("world"));
            }
        }
    }
}
