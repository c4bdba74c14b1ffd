/*
 * The tests buy skill upgrades with coins and check the new level, the cost taken and the next
 * cost shown. They also check the progress fill, the button background and the caps. The free
 * upgrade offer is checked too: it appears on a click made after 51 seconds, and an ad adds twenty
 * levels. Coins and levels are set directly on PlayerInfo, and the results are read back from
 * PlayerInfo and from the Ui strings.
 */
using System.Globalization;
using Qarth;
using SydaTia.Game;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class UpgradeTests
    {
        /// <summary>
        /// Each row gives the cost of the first purchase and the next cost label after it. Food
        /// value spends 15 of 20000, leaving 19985, and next shows 16. Offline time starts at level
        /// 81, so its one upgrade reaches 82.
        /// </summary>
        [Theory]
        [InlineData("m_FoodValueBtn", SkillType.FoodValue, 15, "\"16\"", "fill=0.11")]
        [InlineData("m_KnifeSpeedBtn", SkillType.KnifeSpeed, 50, "\"57\"", "fill=0.11")]
        [InlineData("m_KnifeCriticBtn", SkillType.CriticRate, 30, "\"32\"", "fill=0.11")]
        [InlineData("m_OfflineTimeBtn", SkillType.OfflineTime, 10579, "\"11.2K\"", "fill=0.20")]
        [InlineData("m_KnifeCriticValueBtn", SkillType.CutWidth, 25, "\"27\"", "fill=0.11")]
        public void AnUpgradeTakesTheCostOfTheLevelBeforeAndRaisesTheLevelByOne(string button, SkillType skill, double cost, string nextCost, string progress)
        {
            using (GameRun game = new GameRun())
            {
                PlayerInfo.AddCoinNum(20000);
                int level = PlayerInfo.GetSkillLevel(skill);
                game.Run("click MainGamePanel/" + button + "/m_Button");
                Assert.Equal(level + 1, PlayerInfo.GetSkillLevel(skill));
                Assert.Equal(20000 - cost, PlayerInfo.GetCoinNum());
                Assert.Equal("\"Lv." + (level + 1) + "\"", game.Ui("MainGamePanel/" + button + "/m_LevelText"));
                Assert.Equal(nextCost, game.Ui("MainGamePanel/" + button + "/m_UpgradeCostText"));
                // The fill counts levels within the current band of ten: level 2 gives 1/9, about
                // 0.11, because the first band starts at level 1, while level 82 gives 2/10, which
                // is 0.20.
                Assert.Equal(progress, game.Ui("MainGamePanel/" + button + "/m_Progress"));
            }
        }

        [Fact]
        public void WithoutEnoughCoinsNothingChangesAndTheNoGoldTextShows()
        {
            using (GameRun game = new GameRun())
            {
                PlayerInfo.AddCoinNum(10);
                game.Run("click MainGamePanel/m_FoodValueBtn/m_Button");
                Assert.Equal(1, PlayerInfo.GetFoodValueLevel());
                // With 10 coins against a cost of 15, neither the coins nor the level change.
                Assert.Equal(10, PlayerInfo.GetCoinNum());
                Assert.Equal("\"Not enough coins\"", game.Ui("ToastPanel/m_MessageText"));
                game.Run("wait 2");
                // The toast disappears within two seconds.
                Assert.Null(game.Ui("ToastPanel/m_MessageText"));
            }
        }

        [Fact]
        public void TheButtonBackgroundFollowsWhetherTheNextLevelIsAffordable()
        {
            using (GameRun game = new GameRun())
            {
                Assert.Contains("[maingame_btn_disable]", game.Ui("MainGamePanel/m_FoodValueBtn/m_Button"));
                // Fifteen coins exactly cover the first food value cost and enable that button,
                // while knife speed, which costs 50, stays disabled; one coin less disables food
                // value again.
                PlayerInfo.AddCoinNum(15);
                Assert.Contains("[maingame_btn_enable]", game.Ui("MainGamePanel/m_FoodValueBtn/m_Button"));
                Assert.Contains("[maingame_btn_disable]", game.Ui("MainGamePanel/m_KnifeSpeedBtn/m_Button"));
                PlayerInfo.AddCoinNum(-1);
                Assert.Contains("[maingame_btn_disable]", game.Ui("MainGamePanel/m_FoodValueBtn/m_Button"));
            }
        }

        [Fact]
        public void TheFreeUpgradeOfferAddsTheOfferedLevelsForAnAd()
        {
            using (GameRun game = new GameRun())
            {
                PlayerInfo.AddCoinNum(100);
                // The first paid click raises the level to 2, which costs 15, and brings no offer;
                // the offer needs the 51 seconds waited before the next click.
                game.Run("click MainGamePanel/m_FoodValueBtn/m_Button");
                Assert.Null(game.Ui("PopSkillPanel/m_TitleText"));
                game.Run("wait 51", "click MainGamePanel/m_FoodValueBtn/m_Button");
                Assert.Equal("\"Get 20 free levels of Food value\"", game.Ui("PopSkillPanel/m_DescriptionText"));
                game.Run("click PopSkillPanel/m_AdBtn");
                // The click after the wait raises the level to 3 for 16 coins, and the ad's twenty
                // levels then bring it to 23.
                Assert.Equal(23, PlayerInfo.GetFoodValueLevel());
                Assert.Equal("\"Food value level 3 -> 23\"", game.Ui("EffectActivePanel/m_ContentText"));
                Assert.Equal("\"Lv.23\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_LevelText"));
                game.Run("click EffectActivePanel/m_ConfirmBtn", "wait 1");
                Assert.Null(game.Ui("EffectActivePanel/m_ContentText"));
            }
        }

        [Fact]
        public void NoThanksShowsAfterTwoSecondsAndClosesTheOfferWithoutAChange()
        {
            using (GameRun game = new GameRun())
            {
                PlayerInfo.AddCoinNum(100);
                game.Run("wait 51", "click MainGamePanel/m_KnifeSpeedBtn/m_Button");
                // No thanks cannot be clicked during the first two seconds.
                Assert.StartsWith("error", game.Run("click PopSkillPanel/m_NoThanksBtn"));
                game.Run("wait 2", "click PopSkillPanel/m_NoThanksBtn", "wait 1");
                Assert.Null(game.Ui("PopSkillPanel/m_TitleText"));
                // Only the paid level remains, taking knife speed from 1 to 2.
                Assert.Equal(2, PlayerInfo.knifeSpeedLevel);
            }
        }

        [Fact]
        public void KnifeSpeedStopsAtItsCap()
        {
            using (GameRun game = new GameRun())
            {
                // Knife speed starts at 1, so 48 added levels reach 49 and one purchase reaches
                // the cap of 50.
                PlayerInfo.AddKnifeSpeedLevel(48);
                PlayerInfo.AddCoinNum(1e9);
                game.Run("click MainGamePanel/m_KnifeSpeedBtn/m_Button");
                Assert.Equal(50, PlayerInfo.knifeSpeedLevel);
                Assert.Equal("\"MAX\"", game.Ui("MainGamePanel/m_KnifeSpeedBtn/m_UpgradeCostText"));
                Assert.Contains("[maingame_btn_disable]", game.Ui("MainGamePanel/m_KnifeSpeedBtn/m_Button"));
                // Levels added past the cap are dropped.
                PlayerInfo.AddKnifeSpeedLevel(5);
                Assert.Equal(50, PlayerInfo.knifeSpeedLevel);
            }
        }

        [Fact]
        public void CutWidthGoesOnPastLevelOneHundredFiftyToItsCap()
        {
            using (GameRun game = new GameRun())
            {
                // A device whose numbers take a decimal comma still reads the table's "0.85".
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // From 1, adding 149 reaches 150, so the purchase takes cut width to 151.
                PlayerInfo.AddCutWidthLevel(149);
                PlayerInfo.AddCoinNum(1e9);
                game.Run("click MainGamePanel/m_KnifeCriticValueBtn/m_Button");
                Assert.Equal("\"Lv.151\"", game.Ui("MainGamePanel/m_KnifeCriticValueBtn/m_LevelText"));
                Assert.Equal("\"Cut width 8.5\"", game.Ui("MainGamePanel/m_KnifeCriticValueBtn/m_ValueText"));
                PlayerInfo.AddCutWidthLevel(100);
                Assert.Equal("\"MAX\"", game.Ui("MainGamePanel/m_KnifeCriticValueBtn/m_UpgradeCostText"));
                // With the German culture still set, the coin counter must still show the balance
                // in K form.
                PlayerInfo.AddCoinNum(-997610752);
                Assert.Equal("\"1K\"", game.Ui("MainGamePanel/m_CoinNumText"));
            }
        }

        [Fact]
        public void BigUpgradeProgressFillsUpToEachTenthLevel()
        {
            using (GameRun game = new GameRun())
            {
                PlayerInfo.AddFoodValueLevel(8);
                // Level 9 is eight of the nine steps in the first band, so the fill is 0.89.
                Assert.StartsWith("fill=0.89", game.Ui("MainGamePanel/m_FoodValueBtn/m_Progress"));
                PlayerInfo.AddFoodValueLevel(1);
                Assert.Equal("\"Lv.10\"", game.Ui("MainGamePanel/m_FoodValueBtn/m_LevelText"));
                // At level 10 the fill is gone and the big upgrade animation plays; the ?? guards
                // against Ui returning null.
                Assert.DoesNotContain("fill", game.Ui("MainGamePanel/m_FoodValueBtn/m_Progress") ?? "");
                Assert.Contains("<animation>", game.Ui("MainGamePanel/m_FoodValueBtn/m_BigUpdateEffect"));
                PlayerInfo.AddFoodValueLevel(1);
                // Level 11 starts a band of ten, so its fill is 1/10.
                Assert.StartsWith("fill=0.10", game.Ui("MainGamePanel/m_FoodValueBtn/m_Progress"));
            }
        }
    }
}
