/*
 * Draws one text block from the library as a GUI label. The style is built on the first draw from
 * the shared dynamic text style and then cached, so later changes to that shared style do not
 * reach this element. hAlign and vAlign each pick 0, 1 or 2 (left/top, center/middle,
 * right/bottom); other values keep the base style's alignment.
 */
using System;
using UnityEngine;

/// <summary>
/// text to draw for dll
/// </summary>
public class TextToDraw : ElementToDraw
{
	protected string m_text;
	protected GUIStyle m_textStyle;
	protected bool m_styleSet;
	
	private int size;
	private bool bold;
	private UInt32 color;
	private int hAlign;
	private int vAlign;
	
	//-- ctor
	public TextToDraw(ICWND owner, string text, int size, bool bold, UInt32 color, int x, int y, int w, int h, int hAlign, int vAlign, bool underline)
		:base(owner, x, y, w, h)
	{
		m_text = text;
		m_styleSet = false;
		this.size = size;
		this.bold = bold;
		this.color = color;
		this.hAlign = hAlign;
		this.vAlign = vAlign;
	}
	
	//-- draw
	public override void draw()
	{
		if (!m_styleSet)
		{
			m_textStyle = new GUIStyle(GameKernalObjects.dynamicTextStyle);
			m_textStyle.fontSize = size;
			if (bold)
			{
				m_textStyle.fontStyle = FontStyle.Bold;
			}
			m_textStyle.normal.textColor = UnityUtils.parseSolidColorBGR(color);

			//alignment
			if (hAlign == 0)
			{
				if (vAlign == 0)
				{
					m_textStyle.alignment = TextAnchor.UpperLeft;
				}
				if (vAlign == 1)
				{
					m_textStyle.alignment = TextAnchor.MiddleLeft;
				}
				if (vAlign == 2)
				{
					m_textStyle.alignment = TextAnchor.LowerLeft;
				}
			}
			else if (hAlign == 1)
			{
				if (vAlign == 0)
				{
					m_textStyle.alignment = TextAnchor.UpperCenter;
				}
				if (vAlign == 1)
				{
					m_textStyle.alignment = TextAnchor.MiddleCenter;
				}
				if (vAlign == 2)
				{
					m_textStyle.alignment = TextAnchor.LowerCenter;
				}
			}
			else if (hAlign == 2)
			{
				if (vAlign == 0)
				{
					m_textStyle.alignment = TextAnchor.UpperRight;
				}
				if (vAlign == 1)
				{
					m_textStyle.alignment = TextAnchor.MiddleRight;
				}
				if (vAlign == 2)
				{
					m_textStyle.alignment = TextAnchor.LowerRight;
				}
			}

			// Wrapping is measured on a copy so m_textStyle is only changed when needed. It is
			// turned on only when the height computed at the rect's width is greater than the
			// height from CalcSize, for example 32 against 16.
			GUIStyle tempStyle = new GUIStyle(m_textStyle);
			tempStyle.wordWrap = true;
			GUIContent text_content = new GUIContent(m_text);
			float textHeight = tempStyle.CalcHeight(text_content, m_destRect.width);
			float textSetHeight = tempStyle.CalcSize(text_content).y;
			if (textHeight > textSetHeight)
			{
				m_textStyle.wordWrap = true;
			}

			m_styleSet = true;
		}
		
		GUI.Label(m_destRect, m_text, m_textStyle);
	}
}
