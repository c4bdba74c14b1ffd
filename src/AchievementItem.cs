using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// One achievement in AchievementPanel's list: its icon, a lock until it is done, and a mark
    /// while it is the one selected. Pressed, it selects itself.
    /// </summary>
    public class AchievementItem : MonoBehaviour
    {
        [SerializeField]
        private Button m_Btn;
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_LockImg;
        [SerializeField]
        private Image m_SelectImg;

        private int m_Id;
        private AchievementPanel m_Panel;

        public void Init(int id, bool isDone, AchievementPanel panel)
        {
            m_Id = id;
            m_Panel = panel;
            m_Icon.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_item_" + id);
            m_LockImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_lock");
            m_SelectImg.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("ach_select");
            CheckUnlock(isDone);
            m_SelectImg.enabled = false;
            m_Btn.onClick.AddListener(() =>
            {
                m_Panel.OnSelectedItem(m_Id);
                CheckSelected();
            });
        }

        public void CheckUnlock(bool isDone)
        {
            m_LockImg.enabled = !isDone;
        }

        /// <summary>
        /// Marks the panel's selected item, and only that one, among this item and its siblings.
        /// </summary>
        public void CheckSelected()
        {
            foreach (AchievementItem item in transform.parent.gameObject.GetComponentsInChildren<AchievementItem>())
            {
                item.m_SelectImg.enabled = item.m_Id == m_Panel.CurrentItemId;
            }
        }
    }
}
