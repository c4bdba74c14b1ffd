/*
 * Serialized references for the wheel UI: the root that nodes are cloned under and rotated with,
 * the node prefab, and the ad and diamond buttons with their texts, all exposed as read-only
 * properties for WheelController. Init does nothing, and SetBtnShow shows or hides both buttons
 * together.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class WheelView : MonoBehaviour
    {
        #region 属性

        /// <summary>
        /// WheelController parents every cloned node here and rotates this transform, so all nodes
        /// turn together.
        /// </summary>
        [SerializeField] private Transform m_WheelItemRoot;

        [SerializeField] private Text m_AdWheelBtnText;
        [SerializeField] private WheelNode m_NodePrefeb;

        [SerializeField] private Text m_DiamondCostText;

        [SerializeField] private Button m_AdWheelBtn;
        [SerializeField] private Button m_DiamondBtn;

        public Transform WheelItemRoot
        {
            get { return m_WheelItemRoot; }
        }

        public Text AdWheelBtnText
        {
            get { return m_AdWheelBtnText; }
        }

        public WheelNode NodePrefeb
        {
            get { return m_NodePrefeb; }
        }

        public Text DiamondCostText
        {
            get { return m_DiamondCostText; }
        }

        public Button AdWheelBtn
        {
            get { return m_AdWheelBtn; }
        }

        public Button DiamondBtn
        {
            get { return m_DiamondBtn; }
        }

        #endregion

        #region 初始化

        public void Init()
        {
        }

        #endregion

        #region 成员函数

        public void SetBtnShow(bool show)
        {
            m_AdWheelBtn.gameObject.SetActive(show);
            m_DiamondBtn.gameObject.SetActive(show);
        }

        #endregion
    }
}
