/*
 * A text display object that keeps its text in its own field and all of its formatting in a
 * GUIStyle. The style is created lazily, and most properties read and write it directly. Rendering
 * draws nothing when the label is hidden or its text is null or empty. Once an outline color has
 * been set, each render draws the text eight times at one-pixel offsets in that color, then draws
 * it once more at its own position in the text color. Setting outlineColor is the only way the
 * outline gets created, and nothing shown removes it.
 */
using UnityEngine;

public class AUILabel : AUIDisplayObject
{
    public class Outline
    {
        private Color m_color;

        public Outline(Color outlineColor)
        {
            m_color = outlineColor;
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }
    }

    protected string m_content;
    protected GUIStyle m_style;
    protected Outline m_outline;

    public AUILabel()
    {
        wordWrap = true;
        text = string.Empty;
        textColor = Color.white;
        fontStyle = FontStyle.Normal;
        fontSize = 12;
        textClipping = TextClipping.Clip;
        m_outline = null;
    }

    /// <summary>
    /// The style is made on first access. The constructor's setters go through this property, so
    /// the style already exists once construction finishes.
    /// </summary>
    public GUIStyle contentStyle
    {
        get
        {
            if (m_style == null)
            {
                m_style = new GUIStyle();
            }
            return m_style;
        }
    }

    public bool wordWrap
    {
        get { return contentStyle.wordWrap; }

        set { contentStyle.wordWrap = value; }
    }

    public TextAnchor alignment
    {
        get { return contentStyle.alignment; }
        set { contentStyle.alignment = value; }
    }

    public string text
    {
        get
        {
            return m_content;
        }
        set
        {
            m_content = value;
        }
    }

    public Color textColor
    {
        get { return contentStyle.normal.textColor; }
        set { contentStyle.normal.textColor = value; }
    }

    public Font font
    {
        get { return contentStyle.font; }
        set { contentStyle.font = value; }
    }

    public FontStyle fontStyle
    {
        get { return contentStyle.fontStyle; }
        set { contentStyle.fontStyle = value; }
    }

    public int fontSize
    {
        get { return contentStyle.fontSize; }
        set { contentStyle.fontSize = value; }
    }

    public TextClipping textClipping
    {
        get { return contentStyle.clipping; }
        set { contentStyle.clipping = value; }
    }

    public Color outlineColor
    {
        // Without an outline this returns black and does not create one. Only the setter below
        // creates one.
        get { return m_outline == null ? Color.black : m_outline.color; }

        set
        {
            if (m_outline == null)
            {
                m_outline = new Outline(value);
            }
            else
            {
                m_outline.color = value;
            }
        }
    }


    protected override void _render()
    {
        if (!visible || string.IsNullOrEmpty(m_content))
        {
            return;
        }

        // The outline color is swapped into the same style that the final draw uses. It has to be
        // put back at the end of this block, or the main text would be drawn in the outline color.
        if (m_outline != null)
        {
            Color oldColor = textColor;
            Color newColor = m_outline.color;

            textColor = newColor;
            // These are the eight neighbours of the centre cell in a 3x3 grid, so the copies
            // surround the text by one pixel on every side.
            Vector2[] offsetArray = new Vector2[]
            {
                new Vector2(-1,-1),new Vector2(0,-1),new Vector2(1,-1),
                new Vector2(-1,0),new Vector2(1,0),
                new Vector2(-1,1),new Vector2(0,1),new Vector2(1,1)
            };

            for (int i = 0; i < 8; ++i)
            {
                GUI.Label(new Rect(m_stageX + offsetArray[i].x, m_stageY + offsetArray[i].y, width, height),
                 m_content, contentStyle);
            }

            textColor = oldColor;
        }

        // This draw comes last so the real text sits on top of the outline copies.
        GUI.Label(new Rect(m_stageX, m_stageY, width, height), m_content, contentStyle);
    }
}
