/*
 * Holds the Inspector-assigned UI references of one main game button: texts, icon, arrow, buttons,
 * progress bar, progress star and a Spine effect. It exposes each reference through a read-write
 * property so a controller can fill and rewire them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

namespace SydaTia.Game
{
    public class MainGameButtonView : MonoBehaviour
    {
		[SerializeField] Text m_NameText;
		[SerializeField] Text m_LevelText;
		[SerializeField] Text m_ValueText;
        [SerializeField] Text m_NextValueText;
        [SerializeField] TextMeshProUGUI m_UpgradeCostText;
		[SerializeField] Image m_IconImage;
		[SerializeField] Image m_ArrowImage; 
		[SerializeField] Button m_Button;
        [SerializeField] Button m_BgButton;
        [SerializeField] Image m_Progress;
        [SerializeField] RectTransform m_ProgressStar;
        [SerializeField] SkeletonGraphic m_BigUpdateEffect;
		private Image m_BtnImage;

        public Text NameText { get => m_NameText; set => m_NameText = value; }
        public Text LevelText { get => m_LevelText; set => m_LevelText = value; }
        public Text ValueText { get => m_ValueText; set => m_ValueText = value; }
        public Button Button { get => m_Button; set => m_Button = value; }
        public Image IconImage { get => m_IconImage; set => m_IconImage = value; }
        public Image ArrowImage { get => m_ArrowImage; set => m_ArrowImage = value; }
        public TextMeshProUGUI UpgradeCostText { get => m_UpgradeCostText; set => m_UpgradeCostText = value; }
        public Image ProgressBar { get => m_Progress; set => m_Progress = value; }
        public RectTransform ProgressStar { get => m_ProgressStar; set => m_ProgressStar = value; }
        public SkeletonGraphic BigUpdateEffect { get => m_BigUpdateEffect; set => m_BigUpdateEffect = value; }

        public Image BtnImage
        {
	        get
	        {
		        if (m_BtnImage == null)
		        {
			        // Fetched from m_Button's Image on first read and cached. Unity's null check
			        // also treats a destroyed image as null, which triggers a fresh fetch. If the
			        // button has no Image, the getter returns null and tries again on each read.
			        m_BtnImage = m_Button.GetComponent<Image>();
		        }
		        return m_BtnImage;
	        }
	        set => m_BtnImage = value;
        }

        public Button BgButton { get => m_BgButton; set => m_BgButton = value; }
        public Text NextValueText { get => m_NextValueText; set => m_NextValueText = value; }
    }
}
