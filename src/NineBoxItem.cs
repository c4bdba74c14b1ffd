using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One of the nine boxes. Picked, it opens: a third of the boxes hold diamonds, the others
    /// coins worth a number of cuts at the current food value and prestige.
    /// </summary>
    public class NineBoxItem : MonoBehaviour
    {
        [SerializeField]
        private Button m_Btn;
        [SerializeField]
        private Text m_RewardText;

        private NineBoxPanel m_Panel;
        private bool m_IsOpened;

        public void Init(NineBoxPanel panel)
        {
            m_Panel = panel;
            m_Btn.onClick.AddListener(Open);
        }

        public void Reset()
        {
            m_IsOpened = false;
            m_RewardText.text = "";
            m_Btn.interactable = true;
        }

        /// <summary>
        /// An opened box stays shut to picks.
        /// </summary>
        public void SetBtn(bool enable)
        {
            m_Btn.interactable = enable && !m_IsOpened;
        }

        private void Open()
        {
            m_IsOpened = true;
            m_Btn.interactable = false;
            PlayerInfoData data = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            if (Random.Range(0, 3) == 0)
            {
                int diamonds = Random.Range(5, 16);
                data.AddDiamondNum(diamonds);
                m_RewardText.text = "+" + diamonds + " diamonds";
            }
            else
            {
                double coins = TDFoodValueTable.GetCutValue(data.GetFoodValueLevel()) / 1.5 * TDPrestigeConfigTable.GetFactor(data.GetPrestigeLevel()) * Random.Range(20, 61);
                data.AddCoinNum(coins);
                m_RewardText.text = "+" + StringHelper.MinifyFormat(coins);
            }
            m_Panel.count++;
            m_Panel.RefreshData();
        }
    }
}
