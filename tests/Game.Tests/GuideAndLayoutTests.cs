/*
 * Tests two guide steps, started with the "guide" command and watched through the log. It also
 * tests two ui helpers: the clip panel, which places its clip relative to a target, and
 * UICenterHelper, which lays an image and a text side by side. Objects are created or moved
 * directly and their transforms are compared as numbers.
 */
using Qarth;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class GuideAndLayoutTests
    {
        [Fact]
        public void TheScreenTouchStepFinishesOnTheNextTapOnly()
        {
            using (GameRun game = new GameRun())
            {
                Assert.Contains("step ScreenTouchCommand started", game.Run("guide ScreenTouchCommand"));
                // The first tap logs the touch and finishes the step. The second tap logs no
                // touch, so the step reacts only once.
                string firstTap = game.Run("tap");
                Assert.Contains("=======screen touched======", firstTap);
                Assert.Contains("step ScreenTouchCommand finished", firstTap);
                Assert.DoesNotContain("screen touched", game.Run("tap"));
            }
        }

        [Fact]
        public void TheShowMonsterStepStartsAndChangesNothing()
        {
            using (GameRun game = new GameRun())
            {
                string before = game.Run("ui");
                Assert.Contains("step ShowMonsterCommand started", game.Run("guide ShowMonsterCommand"));
                // A tap on a ui element does not finish this step, and the ui listing is the same
                // as before the step started.
                Assert.DoesNotContain("finished", game.Run("tap MainGamePanel/m_CoinNumText"));
                Assert.Equal(before, game.Run("ui"));
            }
        }

        [Fact]
        public void TheClipPanelPlacesItsClipOnTheTarget()
        {
            using (GameRun game = new GameRun())
            {
                // With the target at (100, 200, 0) and an offset of (10, -20, 0), the clip lands
                // at (110, 180, 0), the target plus the offset. The 1.5 argument becomes its
                // scale.
                Transform target = Object.FindObjectOfType<MainGamePanel>().transform.GetChild(0);
                target.position = new Vector3(100f, 200f, 0f);
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.UIClipPanel, null, target, 1.5f, new Vector3(10f, -20f, 0f));
                UIClipImage clip = Object.FindObjectOfType<UIClipImage>();
                Assert.Equal("(110.00, 180.00, 0.00)", clip.transform.position.ToString());
                Assert.Equal(1.5f, clip.transform.localScale.x);
            }
        }

        [Fact]
        public void TheCenterHelperLaysAnImageAndATextAroundTheCentre()
        {
            using (GameRun game = new GameRun())
            {
                Image img = new GameObject("Icon").AddComponent<Image>();
                img.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("coin_icon");
                Text text = new GameObject("Label").AddComponent<Text>();
                text.text = "Coins";
                // With a gap of 10, the image's centre ends at x = -40 and the text's centre at x
                // = 20.
                UICenterHelper.CenterImageWithText(img, text, 10f);
                Assert.Equal(-40f, img.transform.localPosition.x);
                Assert.Equal(20f, text.transform.localPosition.x);
            }
        }
    }
}
