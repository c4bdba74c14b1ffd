// Stand-in for uGUI (UnityEngine.UI) and UnityEngine.Events: texts, images, buttons with their
// click event, and scroll views, holding the state the host prints with `ui`.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = new Color(1f, 1f, 1f, 1f);

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private int m_FontSize = 28;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        /// <summary>
        /// Half the font size per character.
        /// </summary>
        public float preferredWidth
        {
            get { return m_Text.Length * m_FontSize * 0.5f; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); }
        }

        public float preferredWidth
        {
            get { return m_Sprite == null ? 0f : Sprite.Size; }
        }

        /// <summary>
        /// This does nothing here, whereas Unity resizes the rect to the sprite's native size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }
    }

    /// <summary>
    /// This stub has no scrolling: Unity's ScrollRect has content, viewport and scroll members, and
    /// none of them exist here.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
    }
}
