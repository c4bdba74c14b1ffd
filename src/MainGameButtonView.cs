/*
 * Holds the serialized UI pieces of one main-game button: texts, icon, arrow, two buttons, a
 * progress fill with a star marker, and the Spine big-update effect. Each piece is exposed through
 * a read-write property for controllers to fill. Its only logic is finding and caching the Image
 * on the main button.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using TMPro;
using Spine.Unity;

namespace SydaTia.Game
{
	public class MainGameButtonView : MonoBehaviour
	{
		[SerializeField]  Text m_NameText;
		[SerializeField]  Text m_LevelText;
		[SerializeField]  Text m_ValueText;
		[SerializeField]  Text m_NextValueText;
		/// <summary>
		/// TextMeshPro text, unlike the other labels, which are legacy UI Text.
		/// </summary>
		[SerializeField]  TextMeshProUGUI m_UpgradeCostText;
		[SerializeField]  Image m_IconImage;
		[SerializeField]  Image m_ArrowImage;
		[SerializeField] Button m_Button;
		[SerializeField] Button m_BgButton;
		[SerializeField] Image m_Progress;
		[SerializeField]  RectTransform m_ProgressStar;
		[SerializeField]  SkeletonGraphic m_BigUpdateEffect;

		/// <summary>
		/// Cache behind BtnImage, filled the first time it is read.
		/// </summary>
		private Image m_BtnImage;

        public Text NameText {
            get { return m_NameText; }
            set { m_NameText = value; }
        }

        public Text LevelText {
            get { return m_LevelText; }
            set { m_LevelText = value; }
        }

        public Text ValueText {
            get { return m_ValueText; }
            set { m_ValueText = value; }
        }

        public Button Button {
            get { return m_Button; }
            set { m_Button = value; }
        }

        public Image IconImage {
            get { return m_IconImage; }
            set { m_IconImage = value; }
        }

        public Image ArrowImage {
            get { return m_ArrowImage; }
            set { m_ArrowImage = value; }
        }

		public TextMeshProUGUI UpgradeCostText {
            get { return m_UpgradeCostText; }
            set { m_UpgradeCostText = value; }
        }

        public Image ProgressBar {
			get { return m_Progress; }
			set { m_Progress = value; }
		}

		public RectTransform ProgressStar {
			get { return m_ProgressStar; }
			set { m_ProgressStar = value; }
		}

		public SkeletonGraphic BigUpdateEffect {
			get { return m_BigUpdateEffect; }
			set { m_BigUpdateEffect = value; }
		}

		public Image BtnImage {
			// The first read fetches the Image component on m_Button and keeps it, so m_Button
			// must be assigned by then. Setting null makes the next read fetch it again.
			get {
				if (m_BtnImage == null) {
					m_BtnImage = this.m_Button.GetComponent<Image>();
                }
				return m_BtnImage;
			}
			set { m_BtnImage = value; }
		}

        public Button BgButton {
            get { return m_BgButton; }
            set { m_BgButton = value; }
        }

		public Text NextValueText {
			get { return m_NextValueText; }
			set { m_NextValueText = value; }
		}
	}
}
