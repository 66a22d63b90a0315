// Stand-in for Unity's UI module: UnityEngine.UI.Graphic, Text, Image and RawImage (nothing is drawn).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        static Graphic()
        {
            EngineLoop.onReset += () => s_DefaultMaterial = null;
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Without a material of its own, a graphic uses the default UI material shared by all.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")));
            }
            set { m_Material = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        /// <summary>
        /// With no font to measure, every character is taken as half the default font size (14) wide.
        /// </summary>
        public float preferredWidth
        {
            get { return m_Text.Length * 7f; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>
        /// The sprite's width (0 without a sprite; the placeholder sprites have no size).
        /// </summary>
        public float preferredWidth
        {
            get { return m_Sprite == null ? 0f : m_Sprite.rect.width; }
        }

        /// <summary>
        /// Sizes the rect to the sprite; a sprite without a size (missing art) leaves it as it is.
        /// </summary>
        public void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (m_Sprite == null || rt == null)
            {
                return;
            }
            Rect r = m_Sprite.rect;
            if (r.width > 0f && r.height > 0f)
            {
                rt.sizeDelta = new Vector2(r.width, r.height);
            }
        }
    }

    public class RawImage : Graphic
    {
    }
}
