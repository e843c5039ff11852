/*
 * Shows a scrolling chat log in a hard-clipped NGUI panel that Awake builds on this object, with
 * one top-left-pivoted label and an optional scroll bar. append keeps the latest 50 messages,
 * writes them into the label and measures how far the text is taller than the panel. That excess
 * lifts the label so the newest text shows and sizes the scroll bar. Later it lets
 * scrollBarChanged slide the label between the first line and the end.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ChatAreaPanel : MonoBehaviour {

	#region serializatation begin
	
	[HideInInspector]
	[SerializeField]
	private int m_panelWidth;
	[SerializeField]
	[HideInInspector]
	private int m_panelHeight;
	[HideInInspector]
	[SerializeField]
	private Vector2 m_relativeOffset;
	[HideInInspector]
	[SerializeField]
	private UIFont m_font;
	[HideInInspector]
	[SerializeField]
	private UIScrollBar m_scrollBar;

	#endregion serialization end	

	#region no serialization begin

	private UILabel m_uiLabel;
	private UIPanel m_uiPanel;
	private UIAnchor m_uiAnchor;
	
	/// <summary>
	/// Keeps each message separately so the oldest one's length is known when it has to be cut from
	/// the front of m_buffer.
	/// </summary>
	private LinkedList<string> m_appendedStrings;
	private StringBuilder m_buffer;
	private int m_AppendTimes;
	private float m_exceedHeight;
	private readonly int maxAppendTimes = 50;
	private readonly int wordsPerSentence = 100;

	#endregion no serialization end	

	#region public behaviors begin

	public void append(string text)
	{
		if(m_AppendTimes >= maxAppendTimes)
		{
			m_AppendTimes--;

			int firstLength = m_appendedStrings.First.Value.Length;
			// Each entry was appended with two newline characters, so a first message of 5
			// characters removes 7 characters from the front.
			m_buffer.Remove(0, firstLength + 2);
			m_appendedStrings.RemoveFirst();
		}

		m_AppendTimes++;
		m_appendedStrings.AddLast(text);

		m_buffer.Append(text).Append("\n\n");

		m_uiLabel.text = m_buffer.ToString();
		// relativeSize.y is the text height in font units, so multiplying by the font size gives
		// pixels; 260 pixels of text in a 200-pixel panel gives an excess of 60.
		float frameHeight = m_uiLabel.relativeSize.y * m_uiLabel.font.size;
		m_exceedHeight = frameHeight - panelHeight;
		if(m_exceedHeight > 0)
		{
			// With the clip area centred on the origin, (-width/2, height/2) is its top-left
			// corner. Lifting the label by the excess (100 + 60 = 160 for a 200-high panel) brings
			// the end of the text to the panel's bottom edge.
			m_uiLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(-panelWidth * 0.5f), Mathf.FloorToInt(panelHeight * 0.5f + m_exceedHeight), -2);
		}else
		{
			m_exceedHeight = 0;
		}
		ajustScrollbar();
	}
	#endregion public behaviors end

	#region exposed to editor begin

	public int panelWidth
	{
		get
		{
			return m_panelWidth;
		}
		set
		{
			m_panelWidth = value;
		}
	}
	
	public int panelHeight
	{
		get
		{
			return m_panelHeight;
		}
		set
		{
			m_panelHeight = value;
		}
	}
	
	public Vector2 relativeOffset
	{
		get
		{
			return m_relativeOffset;
		}
		set
		{
			m_relativeOffset = value;
		}
	}
	
	public UIFont font
	{
		get
		{
			return m_font;
		}
		set
		{
			m_font = value;
			// Writes straight into the label made in Awake, so this setter works only after Awake
			// has run.
			m_uiLabel.font = m_font;
		}
	}

	
	[ExecuteInEditMode]
	public UIScrollBar scrollBar
	{
		get
		{
			return m_scrollBar;
		}
		set
		{
			if (m_scrollBar != value)
			{
				if (m_scrollBar != null) m_scrollBar.onChange -= new UIScrollBar.OnScrollBarChange(scrollBarChanged);
				m_scrollBar = value;
				if (m_scrollBar != null) m_scrollBar.onChange += new UIScrollBar.OnScrollBarChange(scrollBarChanged);
				ajustScrollbar();
			}
		}
	}
	
	#endregion exposed to editor end
	
	#region auxiliary functions begin
	
	
	// Use this for initialization
	void Awake () 
	{
		m_AppendTimes = 0;
		m_exceedHeight = 0;
		m_buffer = new StringBuilder(this.maxAppendTimes * wordsPerSentence);
		m_appendedStrings = new LinkedList<string>();
		
		m_uiPanel = gameObject.AddComponent<UIPanel>();
		m_uiPanel.clipping = UIDrawCall.Clipping.HardClip;
		
		m_uiAnchor = gameObject.AddComponent<UIAnchor>();
		m_uiAnchor.panelContainer = gameObject.transform.parent.GetComponent<UIPanel>();
		
		m_uiLabel = NGUIComponentFactory.createLabel(gameObject, "lbChatArea", font, Vector3.zero, 0, UIWidget.Pivot.TopLeft, 12, 0xFFFFFF00u, UILabel.Effect.None, 0xFF484848u, true).GetComponent<UILabel>();
		// A bar assigned in the editor is deserialized into the field without passing through the
		// setter, so it is subscribed here.
		if (m_scrollBar != null) m_scrollBar.onChange += new UIScrollBar.OnScrollBarChange(scrollBarChanged);

	}
	
	void Start () 
	{
		m_uiPanel.clipRange = new Vector4(0, 0, panelWidth, panelHeight);
		m_uiAnchor.relativeOffset = relativeOffset;
		
		m_uiLabel.pivot = UIWidget.Pivot.TopLeft;
		m_uiLabel.lineWidth = panelWidth;
		m_uiLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(-panelWidth * 0.5f), Mathf.FloorToInt(panelHeight * 0.5f), -2);
	}
	

	void OnDestroy ()
	{
		if (m_scrollBar != null) m_scrollBar.onChange -= new UIScrollBar.OnScrollBarChange(scrollBarChanged);
	}

	#endregion auxiliary functions end

	#region external event listener
	private void scrollBarChanged(UIScrollBar bar)
	{
		// Nothing scrolls while the text fits; scrollValue 0 puts the first line at the panel top
		// and 1 shows the end.
		if(m_exceedHeight <= 0)
			return;

		m_uiLabel.transform.localPosition = new Vector3(Mathf.CeilToInt(-panelWidth * 0.5f), Mathf.FloorToInt(panelHeight * 0.5f + m_exceedHeight * scrollBar.scrollValue), -2);
	}

	private void ajustScrollbar()
	{
		if(scrollBar == null)
			return;

		if(m_exceedHeight > 0)
		{
			scrollBar.foreground.alpha = 1;
			// The bar size is the visible fraction. An excess of 60 on a 200-high panel gives 0.7,
			// and an excess of 190 would give 0.05, which is raised to the 0.1 floor.
			scrollBar.barSize = 1 - m_exceedHeight / panelHeight;
			if(scrollBar.barSize < 0.1)
				scrollBar.barSize = 0.1f;
			scrollBar.scrollValue = 1;
		}else
		{
			scrollBar.foreground.alpha = 0;
		}
	}
	#endregion
}
