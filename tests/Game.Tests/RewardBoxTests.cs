/*
 * Each test drives a fresh GameRun through reward panels and checks the payout. The tests cover
 * the coin box, the ad wheel, the nine-box picks, item trials and the flying box. Panels are
 * opened directly through the UIMgr singleton, and then text commands advance game time and click
 * paths. Results are read both from PlayerInfo and from the strings that Ui returns. A null from
 * Ui is taken to mean the object is no longer shown, which is how the tests check that a panel has
 * closed.
 */
using System.Globalization;
using Qarth;
using SydaTia.Game;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    public class RewardBoxTests
    {
        /// <summary>
        /// Reads a numeric label: the text comes back quoted, so the quotes are trimmed and the
        /// rest is parsed with the invariant culture, which keeps a decimal point valid whatever
        /// culture the test runs under.
        /// </summary>
        private static double Shown(GameRun game, string path)
        {
            return double.Parse(game.Ui(path).Trim('"'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The no-thanks button pays the shown amount once, and the ad button pays three times that
        /// amount.
        /// </summary>
        [Theory]
        [InlineData("BoxRewardMoneyPanelNew/m_NoThxBtn", 1)]
        [InlineData("BoxRewardMoneyPanelNew/m_AdMoneyRateBtn", 3)]
        public void TheMoneyBoxPaysTheCoinsShownOrThreeTimesThemForAnAd(string button, int rate)
        {
            using (GameRun game = new GameRun())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxRewardMoneyPanelNew);
                double shown = Shown(game, "BoxRewardMoneyPanelNew/m_MoneyText");
                game.Run("wait 2", "click " + button, "wait 3");
                Assert.Null(game.Ui("BoxRewardMoneyPanelNew/m_MoneyText"));
                // The label is rounded, so the payout is allowed one coin either side per unit of
                // rate; a shown 12 at rate 3 accepts 33 to 39.
                Assert.InRange(PlayerInfo.GetCoinNum(), (shown - 1) * rate, (shown + 1) * rate);
                // The balance is taken again and compared after five more seconds, so any second
                // payout arriving late fails the test.
                double coins = PlayerInfo.GetCoinNum();
                game.Run("wait 5");
                Assert.Equal(coins, PlayerInfo.GetCoinNum());
            }
        }

        [Fact]
        public void TheWheelSpinsForAnAdAndGivesThePrizeItStopsAt()
        {
            using (GameRun game = new GameRun())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxWheelPanelNew);
                // The first wheel slot's reward text must start with a plus sign before the spin.
                Assert.StartsWith("\"+", game.Ui("BoxWheelPanelNew/m_View/m_WheelItemRoot/m_NodePrefeb(Clone)#0/m_RewardText"));
                game.Run("click BoxWheelPanelNew/m_View/m_AdWheelBtn");
                // Clicking the wheel background after the ad must not log an ad request, so the
                // wheel that is already spinning is not charged again.
                Assert.DoesNotContain("[ads]", game.Run("wait 1", "click BoxWheelPanelNew/m_WheelBgBtn"));
                // The prize panel must not appear until the spin has had time to stop.
                Assert.Null(game.Ui("EffectActivePanel/m_ContentText"));
                game.Run("wait 3");
                string prize = game.Ui("EffectActivePanel/m_ContentText");
                // Any one of the four prize kinds passes; the prize text is passed as the failure
                // message so a failed run shows what was awarded.
                Assert.True(PlayerInfo.GetCoinNum() > 0 || PlayerInfo.GetDiamondNum() > 0 || PlayerInfo.knifeSpeedLevel > 1 || PlayerInfo.GetFoodValueLevel() > 1, prize);
                game.Run("click EffectActivePanel/m_ConfirmBtn", "wait 1");
                Assert.Null(game.Ui("BoxWheelPanelNew/m_NoThxBtn"));
            }
        }

        [Fact]
        public void ARollPicksTheWheelSlotByTheWeights()
        {
            using (GameRun game = new GameRun())
            {
                // Each pair of rolls marks where a slot's range begins or ends: rolls 0 and 29
                // both give 1001 and roll 30 gives 1002, so the first slot covers thirty values of
                // the roll.
                Assert.Equal(1001, TDLuckyWheelTable.CalcReward(0));
                Assert.Equal(1001, TDLuckyWheelTable.CalcReward(29));
                Assert.Equal(1002, TDLuckyWheelTable.CalcReward(30));
                Assert.Equal(1005, TDLuckyWheelTable.CalcReward(89));
                Assert.Equal(1006, TDLuckyWheelTable.CalcReward(99));
            }
        }

        [Fact]
        public void ATrialSwapsTheWorldToALockedItemForSixtySeconds()
        {
            using (GameRun game = new GameRun())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxTryNewPanelNew);
                game.Run("click BoxTryNewPanelNew/m_AdBtn", "wait 2");
                // The trial can be either a food or a knife, so both are accepted and the checks
                // that follow read the chosen id instead of assuming one.
                Assert.True(TSingleton<OnTrialMgr>.S.IsFoodOnTrial() || TSingleton<OnTrialMgr>.S.IsKnifeOnTrial());
                int id = TSingleton<OnTrialMgr>.S.GetOnTrialId();
                string prefab = TDShopConfigTable.GetPrefabName(id);
                Assert.Contains(prefab + "(Clone)", game.Run("world"));
                Assert.Contains("[" + TDShopConfigTable.GetIconName(id) + "]", game.Ui("MainGamePanel/m_OnTrialTimeObj/m_OnTrialIcon"));
                // A label starting with "00:5" means between fifty and fifty-nine seconds are
                // left, two seconds after the trial began.
                Assert.StartsWith("\"00:5", game.Ui("MainGamePanel/m_OnTrialTimeObj/Text"));

                game.Run("wait 56");
                // At 56 seconds the icon is still shown; after four more seconds the full sixty
                // have passed and it must be gone.
                Assert.NotNull(game.Ui("MainGamePanel/m_OnTrialTimeObj/m_OnTrialIcon"));
                game.Run("wait 4");
                Assert.Null(game.Ui("MainGamePanel/m_OnTrialTimeObj/m_OnTrialIcon"));
                if (TSingleton<OnTrialMgr>.S.GetOnTrialType() == ShopItemType.Knife)
                {
                    Assert.DoesNotContain(prefab + "(Clone)", game.Run("world"));
                }
                else
                {
                    // For a food, only the clone at the back slot position must be gone, so a
                    // trial food still at the front does not fail the test.
                    Assert.DoesNotContain(prefab + "(Clone) (0.00, 0.17, 9.00)", game.Run("world"));
                }
            }
        }

        [Fact]
        public void ATrialTakenWhileTheFoodSlidesInLeavesAFoodInFront()
        {
            using (GameRun game = new GameRun())
            {
                // Clearing the spawned objects first puts the trial into the moment when no food
                // is on the board yet.
                TSingleton<WorldController>.S.ClearAllSpawnedObj();
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.BoxTryNewPanelNew);
                game.Run("click BoxTryNewPanelNew/m_AdBtn", "wait 2");
                string world = game.Run("world");
                Assert.DoesNotContain("CutSpawnedObjRoot", world);
                // Even so, a food must stand at the front position, and a tap must then earn coins
                // from it.
                Assert.Contains("(0.00, 0.17, 0.00)", world);
                game.Run("wait 2", "tap", "wait 1");
                Assert.True(PlayerInfo.GetCoinNum() > 0);
            }
        }

        [Fact]
        public void TimeAwayCountsAgainstATrial()
        {
            using (GameRun game = new GameRun())
            {
                TSingleton<OnTrialMgr>.S.StartOnTrial(ShopItemType.Knife, 2002);
                game.Run("wait 5", "pause");
                // Moving the last play time back 30 seconds stands for time spent away; a
                // sixty-second trial less 5 seconds played and 30 away leaves 25, checked with one
                // second of slack.
                PlayerInfo.lastPlayTime = (long.Parse(PlayerInfo.lastPlayTime) - 30).ToString();
                game.Run("resume");
                Assert.InRange(TSingleton<OnTrialMgr>.S.GetLeftTime(), 24, 26);
            }
        }

        [Fact]
        public void TheNineBoxGivesThreePicksAKeyRoundPerAdAndThenTheCloseButton()
        {
            using (GameRun game = new GameRun())
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
                for (int round = 0; round < 3; round++)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Item index is round times three plus i, so the three rounds pick items
                        // 0–2, 3–5 and 6–8.
                        game.Run("click NineBoxPanel/m_Items[" + (round * 3 + i) + "]/m_Btn");
                    }
                    Assert.StartsWith("\"+", game.Ui("NineBoxPanel/m_Items[" + (round * 3) + "]/m_RewardText"));
                    // A fourth pick in the same round must fail, whichever item it targets.
                    Assert.StartsWith("error", game.Run("click NineBoxPanel/m_Items[8]/m_Btn"));
                    if (round < 2)
                    {
                        // The close button stays hidden until the last round, and an ad unlocks
                        // each of the next two rounds.
                        Assert.Null(game.Ui("NineBoxPanel/m_CloseBtn"));
                        game.Run("click NineBoxPanel/m_AdBtnRoot/m_AdBtn");
                    }
                }
                Assert.Equal("(button)", game.Ui("NineBoxPanel/m_CloseBtn"));
                Assert.True(PlayerInfo.GetCoinNum() > 0);
            }
        }

        [Fact]
        public void TheFlyingBoxComesWhenItsTimerEndsAndItsAdPaysCoinsAndDiamonds()
        {
            using (GameRun game = new GameRun())
            {
                game.Run("wait 35");
                // At 35 seconds the flying box has not appeared; two seconds later it has.
                Assert.Null(game.Ui("MainGamePanel/FlyableBox(Clone)/m_BoxBtn"));
                game.Run("wait 2");
                game.Run("click MainGamePanel/FlyableBox(Clone)/m_BoxBtn");
                Assert.Null(game.Ui("MainGamePanel/FlyableBox(Clone)/m_BoxBtn"));
                // The get button is hidden until the ad button has been used.
                Assert.Null(game.Ui("BigBoxPanel/m_ObjAfterAd/m_GetBtn"));
                double coins = Shown(game, "BigBoxPanel/m_MoneyText");
                int diamonds = (int)Shown(game, "BigBoxPanel/m_DiamondText");
                game.Run("click BigBoxPanel/m_ObjBeforeAd/m_AdMoneyRateBtn", "click BigBoxPanel/m_ObjAfterAd/m_GetBtn", "wait 3");
                // Coins may differ from the rounded label by one, while diamonds must match it
                // exactly.
                Assert.InRange(PlayerInfo.GetCoinNum(), coins - 1, coins + 1);
                Assert.Equal(diamonds, PlayerInfo.GetDiamondNum());

                // After the first box is taken it must not return within 66 seconds, but it must
                // be back five seconds after that.
                game.Run("wait 66");
                Assert.Null(game.Ui("MainGamePanel/FlyableBox(Clone)/m_BoxBtn"));
                game.Run("wait 5");
                Assert.Equal("(button)", game.Ui("MainGamePanel/FlyableBox(Clone)/m_BoxBtn"));
            }
        }
    }
}
