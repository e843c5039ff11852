/*
 * Scrolling, clipped text area built on NGUI. Awake adds a clipping UIPanel, a UIAnchor and a
 * child label, and Start sizes them from the serialized width, height and offset. append adds an
 * entry to a rolling buffer of at most 50 entries, measures how far the label overflows the panel
 * and moves the label so the newest text sits at the bottom. The scroll bar shares that overflow
 * height: its size shows the visible fraction and its value moves the label across the overflow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[ExecuteInEditMode]
public class ScrollableTextPanel : MonoBehaviour
{
    [HideInInspector]
    [SerializeField]
    private int m_panelWidth;

    [HideInInspector]
    [SerializeField]
    private int m_panelHeight;

    [HideInInspector]
    [SerializeField]
    private Vector2 m_relativeOffset;

    [SerializeField]
    [HideInInspector]
    private UIFont m_font;

    [HideInInspector]
    [SerializeField]
    private UIScrollBar m_scrollBar;

    private UILabel m_uiLabel;
    private UIPanel m_uiPanel;
    private UIAnchor m_uiAnchor;

    /// <summary>
    /// Entry cap; once it is reached, each append drops the oldest entry.
    /// </summary>
    private readonly int maxAppendTimes = 50;
    /// <summary>
    /// Only sizes the builder's initial capacity at 50 × 100 characters; entries may be longer.
    /// </summary>
    private readonly int wordsPerSentence = 100;
    private int m_AppendTimes;

    /// <summary>
    /// Mirrors the buffer entry by entry so the oldest entry's length is known when trimming.
    /// </summary>
    private LinkedList<string> m_appendedStrings;
    private StringBuilder m_buffer;

    /// <summary>
    /// How far the label's height exceeds the panel's, or 0 when the text fits.
    /// </summary>
    private float m_exceedHeight;

    /// <summary>
    /// 添加新文本.
    /// </summary>
    public void append(string text)
    {
        if (m_AppendTimes >= maxAppendTimes)
        {
            m_AppendTimes--;
            int toRemoveLength = m_appendedStrings.First.Value.Length;
            // Each entry is stored followed by two newlines, hence the extra 2: an oldest entry
            // "hi" removes 4 characters.
            m_buffer.Remove(0, toRemoveLength + 2);
            m_appendedStrings.RemoveFirst();
        }

        m_AppendTimes++;
        m_appendedStrings.AddLast(text);
        m_buffer.Append(text).Append("\n\n");

        //需要滚动的面板，label 的高度是固定的，不能直接使用 m_uiLabel.height;
        m_uiLabel.text = m_buffer.ToString();

        // Example: relativeSize.y 10 with font size 12 gives 120. With panelHeight 100 the
        // overflow is 20, and the label's top moves to y 70, so its bottom lines up with the
        // panel's bottom edge at -50.
        var newHeight = m_uiLabel.relativeSize.y * m_uiLabel.font.size;
        m_exceedHeight = newHeight - panelHeight;
        if (m_exceedHeight > 0)
        {
            m_uiLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(-panelWidth * 0.5f), Mathf.FloorToInt(panelHeight * 0.5f + m_exceedHeight), -2);
        }
        else
        {
            // Clamped to 0 so that scrollBarChanged ignores scrolling and ajustScrollbar hides the
            // bar.
            m_exceedHeight = 0;
        }

        ajustScrollbar();
    }

    public int panelWidth
    {
        set
        {
            m_panelWidth = value;
        }
        get
        {
            return m_panelWidth;
        }
    }

    public int panelHeight
    {
        set
        {
            m_panelHeight = value;
        }
        get
        {
            return m_panelHeight;
        }
    }

    public Vector2 relativeOffset
    {
        set
        {
            m_relativeOffset = value;            
        }
        get
        {
            return m_relativeOffset;
        }
    }

    public UIFont font
    {
        set
        {
            m_font = value;
            // Also pushes the font to the label, so it can only be set after Awake has created the
            // label.
            m_uiLabel.font = m_font;
        }
        get
        {
            return m_font;
        }
    }

    [ExecuteInEditMode]
    public UIScrollBar scrollBar
    {
        set
        {
            // Moving the handler from the old bar to the new one keeps a single subscription;
            // assigning the same bar does nothing.
            if (m_scrollBar != value)
            {
                if (m_scrollBar != null)
                    m_scrollBar.onChange -= scrollBarChanged;

                m_scrollBar = value;

                if (m_scrollBar != null)
                    m_scrollBar.onChange += scrollBarChanged;

                ajustScrollbar();
            }
        }

        get
        {
            return m_scrollBar;
        }
    }

    // Use this for initialization
    void Awake()
    {
        m_AppendTimes = 0;
        m_exceedHeight = 0;
        m_buffer = new StringBuilder(maxAppendTimes * wordsPerSentence);
        m_appendedStrings = new LinkedList<string>();

        m_uiPanel = gameObject.AddComponent<UIPanel>();
        m_uiPanel.clipping = UIDrawCall.Clipping.HardClip;

        m_uiAnchor = gameObject.AddComponent<UIAnchor>();
        // The anchor positions itself within the parent's UIPanel, so this object needs a parent.
        m_uiAnchor.panelContainer = gameObject.transform.parent.GetComponent<UIPanel>();

        GameObject labelObj = NGUIComponentFactory.createLabel(gameObject, "lbChatArea", font,
            Vector3.zero, 0, UIWidget.Pivot.TopLeft, 12, 0xffffff00, UILabel.Effect.None, 0xff484848, true);

        m_uiLabel = labelObj.GetComponent<UILabel>();
    }

    void Start()
    {
        // Clip region centred on this object and sized to the panel; the label offsets below are
        // relative to that centre.
        m_uiPanel.clipRange = new Vector4(0, 0, panelWidth, panelHeight);
        m_uiAnchor.relativeOffset = relativeOffset;
        m_uiLabel.pivot = UIWidget.Pivot.TopLeft;
        m_uiLabel.lineWidth = panelWidth;

        // Top-left corner of the clip area: width 200 and height 100 give (-100, 50, -2).
        m_uiLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(-panelWidth * 0.5f), Mathf.FloorToInt(panelHeight * 0.5f), -2);
    }

    private void scrollBarChanged(UIScrollBar bar)
    {
        if (m_exceedHeight <=0)
        {
            return;
        }

        // scrollValue 0 shows the top of the text and 1 the bottom; with overflow 20, height 100
        // and value 0.5, y is 60.
        m_uiLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(-panelWidth * 0.5f), Mathf.FloorToInt(panelHeight * 0.5f + m_exceedHeight * scrollBar.scrollValue), -2);
    }

    private void ajustScrollbar()
    {
        if (scrollBar == null)
        {
            return;
        }

        if (m_exceedHeight > 0)
        {
            scrollBar.foreground.alpha = 1;
            // Bar length is the visible fraction with a floor of 0.1: overflow 20 on height 100
            // gives 0.8, and overflow 150 gives 0.1. Setting scrollValue to 1 matches the
            // bottom-aligned position that append sets.
            scrollBar.barSize = 1.0f - m_exceedHeight / panelHeight;
            if(scrollBar.barSize < 0.1)
            {
                scrollBar.barSize = 0.1f;
            }
            scrollBar.scrollValue = 1;
        }
        else
        {
            scrollBar.foreground.alpha = 0;
        }
    }   
}
