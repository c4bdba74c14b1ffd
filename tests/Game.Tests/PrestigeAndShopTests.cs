/*
 * Tests the prestige upgrade and the shop's random choice. The prestige test plans its coins so
 * that the 20K cost is just out of reach and then just affordable. It checks the enlarged button,
 * its hand tip, the reset of skills and kits, and the new ratio. The shop test unlocks items
 * through ShopData, chooses random food and knife, checks which foods spawn, and checks that both
 * choices last across a restart.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class PrestigeAndShopTests
    {
        /// <summary>
        /// A shortcut to the running game's shop data, read again on each access.
        /// </summary>
        private static ShopData Shop
        {
            get { return TSingleton<GameDataMgr>.S.GetShopData(); }
        }

        /// <summary>
        /// Looks only at MainGamePanel's direct children for the prestige button and returns its x
        /// scale, or 0 if it is not there. The test uses it to see when the button is enlarged.
        /// </summary>
        private static float PrestigeButtonScale()
        {
            Transform panel = Object.FindObjectOfType<MainGamePanel>().transform;
            for (int i = 0; i < panel.childCount; i++)
            {
                if (panel.GetChild(i).name == "m_UpgradePrestigeBtn")
                {
                    return panel.GetChild(i).localScale.x;
                }
            }
            return 0f;
        }

        [Fact]
        public void WithTheCoinsForItThePrestigeRaisesTheRatioAndResetsSkillsAndKits()
        {
            using (GameRun game = new GameRun())
            {
                // 19999 is one coin short of the 20K prestige cost, so the button stays at scale
                // 1.
                PlayerInfo.AddCoinNum(19999);
                game.Run("wait 0.1");
                Assert.Equal(1f, PrestigeButtonScale());
                // The badge (200) and the food value upgrade (15) leave 19999 - 215 = 19784.
                // Adding 1000 makes 20784, which can afford 20000, so the button grows, and after
                // three seconds a hand tip shows on it.
                game.Run("click MainGamePanel/m_BadgeViews[0]/m_Button", "click MainGamePanel/m_FoodValueBtn/m_Button");
                Assert.Contains("GarageKit1", game.Run("world"));
                PlayerInfo.AddCoinNum(1000);
                game.Run("wait 0.1");
                Assert.True(PrestigeButtonScale() > 1f);
                game.Run("wait 3");
                Assert.Equal("[hand_tip]", game.Ui("MainGamePanel/m_UpgradePrestigeBtn/HandTip"));

                game.Run("click MainGamePanel/m_UpgradePrestigeBtn");
                Assert.Null(game.Ui("MainGamePanel/m_UpgradePrestigeBtn/HandTip"));
                Assert.Equal("\"x2\"", game.Ui("UpgradePrestigePanel/m_FactorText"));
                Assert.Equal("\"20K\"", game.Ui("UpgradePrestigePanel/m_CostText"));
                // The prestige leaves 20784 - 20000 = 784 coins. It sets the level to 2 and the
                // ratio to x2, puts the food value back to level 1 and the kits to 0, and hides
                // badge 1 again.
                game.Run("click UpgradePrestigePanel/m_UpgradeBtn", "wait 1");
                Assert.Equal(2, PlayerInfo.GetPrestigeLevel());
                Assert.Equal(20784 - 20000, PlayerInfo.GetCoinNum());
                Assert.DoesNotContain("GarageKit", game.Run("world"));
                Assert.Equal(1, PlayerInfo.GetFoodValueLevel());
                Assert.Equal(0, PlayerInfo.GetGarageKit1Level());
                Assert.Equal("\"2\"", game.Ui("MainGamePanel/m_UpgradePrestigeBtn/Text"));
                Assert.Equal("\"x2\"", game.Ui("MainGamePanel/m_CoinRatioText"));
                Assert.Equal("\"Lv.1\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_LevelText"));
                Assert.Equal("\"Lv.0\"", game.Ui("MainGamePanel/m_BadgeViews[0]/m_LevelText"));
                Assert.Null(game.Ui("MainGamePanel/m_BadgeViews[1]/m_LevelText"));

                // With 784 coins the panel's upgrade button is off, and clicking it prints an
                // error instead of raising the level.
                game.Run("click MainGamePanel/m_UpgradePrestigeBtn");
                Assert.Equal("(button, off)", game.Ui("UpgradePrestigePanel/m_UpgradeBtn"));
                Assert.StartsWith("error", game.Run("click UpgradePrestigePanel/m_UpgradeBtn"));
                Assert.Equal(2, PlayerInfo.GetPrestigeLevel());
            }
        }

        [Fact]
        public void TheRandomChoicePicksAmongTheUnlockedItemsAndHolds()
        {
            using (GameRun game = new GameRun())
            {
                // Food 1003 and knife 2002 are marked as bought before only the random food choice
                // is made.
                Shop.OnFoodBought(1003, false);
                Shop.OnKnifeBought(2002, false);
                game.Run("click MainGamePanel/m_ShopBtn", "click ShopPanel/m_FoodTab/ShopRandomItem/m_UseObj/m_useBtn");
                Assert.Equal("\"In use\"", game.Ui("ShopPanel/m_FoodTab/ShopRandomItem/m_InUseObj/m_inUseText"));
                Assert.Null(game.Ui("ShopPanel/m_KnifeTab/ShopRandomItem/m_InUseObj/m_inUseText"));
                Assert.True(Shop.selectRandomFood);

                // Each round clears the spawned objects and waits for the next food at z 9. Over
                // 12 rounds a cucumber never appears, and a tomato appears at least once but not
                // every time, so the pick varies among the unlocked foods.
                int tomatoes = 0;
                for (int i = 0; i < 12; i++)
                {
                    string next = game.Run("world");
                    Assert.DoesNotContain("CutObj2_Cucumber", next);
                    tomatoes += next.Contains("CutObj3_Tomato(Clone) (0.00, 0.17, 9.00)") ? 1 : 0;
                    TSingleton<WorldController>.S.ClearAllSpawnedObj();
                    game.Run("wait 2");
                }
                Assert.InRange(tomatoes, 1, 11);

                // Choosing random for knives marks that tab in use, and the selected knife id then
                // reads 2000.
                game.Run("click ShopPanel/m_KnifeTab/ShopRandomItem/m_iconBtn");
                Assert.Equal("\"In use\"", game.Ui("ShopPanel/m_KnifeTab/ShopRandomItem/m_InUseObj/m_inUseText"));
                Assert.Equal(2000, Shop.curSelectedKnifeId);

                // Both random flags come back after the restart, and the food tab still shows its
                // random item in use.
                game.Restart();
                Assert.True(Shop.selectRandomFood);
                Assert.True(Shop.selectRandomKnife);
                game.Run("click MainGamePanel/m_ShopBtn");
                Assert.Equal("\"In use\"", game.Ui("ShopPanel/m_FoodTab/ShopRandomItem/m_InUseObj/m_inUseText"));
                game.Run("click ShopPanel/m_CloseBtn", "wait 1");
                // Once the shop is closed, the test expects sending OnNewItemSelected to return
                // false.
                Assert.False(EventSystem.S.Send(EventID.OnNewItemSelected, 0));
            }
        }
    }
}
