// Stand-in for UnityEngine.UI (Unity UI): Graphic, MaskableGraphic, Image and Text (state only, nothing is drawn).
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // Without an own material every graphic shares the default UI material, as in Unity.
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                    s_DefaultMaterial.name = "Default UI Material";
                }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        /// <summary>
        /// Returns the plain material here; Unity UI first passes it through the object's material
        /// modifiers, such as masks.
        /// </summary>
        public virtual Material materialForRendering
        {
            get { return material; }
        }

        /// <summary>
        /// Empty here, and Image does not override it, so calling SetNativeSize on an Image leaves
        /// its size unchanged; in Unity UI, Image resizes its RectTransform to the sprite's size.
        /// </summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;
        private float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public float alphaHitTestMinimumThreshold
        {
            get { return m_AlphaHitTestMinimumThreshold; }
            set { m_AlphaHitTestMinimumThreshold = value; }
        }

        // The sprite's pixel width; the blank sprites here have no pixels.
        public float preferredWidth
        {
            get { return 0f; }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        // An estimate: the longest line (rich-text tags left out) at half the font size per character.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Regex.Replace(m_Text, "<[^>]*>", "").Split('\n'))
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * m_FontSize * 0.5f;
            }
        }
    }
}
