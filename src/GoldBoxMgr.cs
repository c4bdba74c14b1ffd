using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// The gold box the tap bar earns. MainGamePanel asks for one (ShouldShowBox, with type 1 for
    /// a small box, 2 for a big one); WorldController brings it as the next food, and a tap on it
    /// opens its reward, after which the next food slides in.
    /// </summary>
    public class GoldBoxMgr : TSingleton<GoldBoxMgr>
    {
        public const string BOX_OBJ_NAME = "GoldBox";

        private bool m_ShouldShowBox;

        public int type = 1;
        public bool Enable = true;

        /// <summary>
        /// Asking for a new box makes it unopened.
        /// </summary>
        public bool ShouldShowBox
        {
            get { return m_ShouldShowBox; }
            set
            {
                m_ShouldShowBox = value;
                if (value)
                {
                    IsOpened = false;
                }
            }
        }

        public string BoxObjName
        {
            get { return BOX_OBJ_NAME; }
        }

        public bool IsOpened { get; private set; }

        /// <summary>
        /// A small box gives a random reward panel, a big box the nine-box panel.
        /// </summary>
        public void Open()
        {
            IsOpened = true;
            if (type == 2)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.NineBoxPanel);
            }
            else
            {
                MainGamePanel.ShowRandomRewardPanel();
            }
            TSingleton<WorldController>.S.ClearAllSpawnedObj();
        }
    }
}
