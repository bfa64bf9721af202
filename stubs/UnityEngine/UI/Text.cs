// Stand-in for UnityEngine.UI's Text (engine stand-in, not the real engine).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; }
        }

        // Height the text needs: its lines times the font size. Without a real font each
        // character is taken as one em wide, so wrapped lines are counted against the rect width.
        public float preferredHeight
        {
            // Unlike Unity, which measures with the font's glyphs, style and line spacing, this
            // estimate ignores font and fontStyle: with fontSize 14 and a 70-wide rect, a
            // 10-character line wraps to 2 lines, giving 28.
            get
            {
                if (m_Text.Length == 0)
                {
                    return 0f;
                }
                RectTransform rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0f;
                int lines = 0;
                foreach (string line in m_Text.Split('\n'))
                {
                    int n = 1;
                    if (m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && line.Length > 0)
                    {
                        n = Mathf.CeilToInt(line.Length * m_FontSize / width);
                    }
                    lines += Mathf.Max(1, n);
                }
                return lines * m_FontSize;
            }
        }
    }
}
