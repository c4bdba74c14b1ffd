namespace SydaTia.Game
{
    /// <summary>
    /// The view of a garage-kit badge.
    /// </summary>
    public class MainGameButtonBadgeView : MainGameButtonView
    {
        /// <summary>
        /// Puts the badge back to how a locked badge looks, before its controller shows the kit's
        /// current level again.
        /// </summary>
        public void ResetUnlock()
        {
            LevelText.text = "";
            ValueText.text = "";
            NextValueText.text = "";
            ProgressBar.fillAmount = 0f;
        }
    }
}
