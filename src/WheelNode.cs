/*
 * One wheel slot. SetIndex turns a slot index into reward ID 1001 + index, loads that reward's
 * config, picks its icon and fills the reward text. WheelController calls RefreshValue again
 * whenever it refreshes its UI.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelNode : MonoBehaviour
    {
        [SerializeField] private Text m_RewardText;
        [SerializeField] private Image m_RewardIcon;
        [SerializeField] private Image m_RewardMask;

        public Image RewardMask
        {
            get { return m_RewardMask; }
        }

        private int m_Id;
        private TDLuckyWheel m_Config;

        public void SetIndex(int index)
        {
            m_Id = 1001 + index;
            InitUI();
        }

        void InitUI()
        {
            m_Config = TDLuckyWheelTable.GetData(m_Id);
            if (AbTestActor.IsWheelChange())
            {
                // In the test variant, the icon name comes from the ID, so slot 2 loads
                // wheel_icon_1003; otherwise the config's resName is used.
                m_RewardIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName($"wheel_icon_{m_Id}");

            }
            else 
            {
                m_RewardIcon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName(m_Config.resName);
            }
        
            m_RewardIcon.SetNativeSize();
            RefreshValue();
        }

        public void RefreshValue()
        {
            // Only these four item kinds set the text; any other kind leaves the text unchanged.
            switch (m_Config.itemContent)
            {
                case "AutoCutSpeedLv":
                case "FoodValueLv":
                    m_RewardText.text = string.Format(TDLanguageTable.Get("lucky_property_text"), m_Config.GetRewardValue);
                    break;
                case "Diamond":
                case "Gold":
                    // Currency rewards show as "+" followed by the minified amount.
                    m_RewardText.text = "+" + StringHelper.MinifyFormat(m_Config.GetRewardValue);
                    break;
            }
        }
    }
}
