using Qarth;
using UnityEngine;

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
        private int m_LoadedType = 1;
        private GameObject m_FrontBox;
        private int m_FrontType;
        private bool m_FrontOpened;

        public int type = 1;
        public bool Enable = true;

        /// <summary>
        /// WorldController clears the request when it loads the box into the waiting slot, so
        /// that box keeps the type asked for then.
        /// </summary>
        public bool ShouldShowBox
        {
            get { return m_ShouldShowBox; }
            set
            {
                if (m_ShouldShowBox && !value)
                {
                    m_LoadedType = type;
                }
                m_ShouldShowBox = value;
            }
        }

        public string BoxObjName
        {
            get { return BOX_OBJ_NAME; }
        }

        /// <summary>
        /// Whether the box in front of the knife has been opened. A box comes to the front only
        /// from the waiting slot, so a new one there is the one loaded last.
        /// </summary>
        public bool IsOpened
        {
            get
            {
                GameObject box = TSingleton<WorldController>.S.CurCutObj;
                if (box != m_FrontBox)
                {
                    m_FrontBox = box;
                    m_FrontType = m_LoadedType;
                    m_FrontOpened = false;
                }
                return m_FrontOpened;
            }
        }

        /// <summary>
        /// A small box gives a random reward panel, a big box the nine-box panel.
        /// </summary>
        public void Open()
        {
            m_FrontOpened = true;
            if (m_FrontType == 2)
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
