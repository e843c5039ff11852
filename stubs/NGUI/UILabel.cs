// Part of the NGUI replacement (stubs/NGUI): the text label. It holds its text and settings and
// measures itself with the font's plain estimate, wrapping at lineWidth.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public enum Alignment { Left, Center, Right }

	string mText = "";
	int mMaxLineCount;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont font { get; set; }

	/// <summary>Wrap width in pixels; 0 means no wrapping.</summary>
	public int lineWidth { get; set; }

	/// <summary>0 means no limit.</summary>
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = value < 0 ? 0 : value; }
	}

	/// <summary>As in NGUI 2.x, a single-line label is one whose maxLineCount is 1.</summary>
	public bool multiLine
	{
		get { return mMaxLineCount != 1; }
		set { if ((mMaxLineCount != 1) != value) mMaxLineCount = value ? 0 : 1; }
	}

	public bool supportEncoding { get; set; } = true;

	public Effect effectStyle { get; set; }

	public Color effectColor { get; set; } = Color.black;

	/// <summary>Printed size in font-size units (a line is 1 high), after wrapping; at least 1x1.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			float scale = transform.localScale.x;
			float limit = (lineWidth > 0 && scale > 0f) ? lineWidth / scale : 0f;
			List<string> lines = UIFont.Wrap(supportEncoding ? UIFont.StripEncoding(mText) : mText, limit, mMaxLineCount);
			float w = 0f;
			foreach (string line in lines) w = System.Math.Max(w, UIFont.LineWidth(line));
			if (limit > 0f) w = System.Math.Max(w, limit);
			return new Vector2(System.Math.Max(w, 1f), System.Math.Max(lines.Count, 1));
		}
	}

	/// <summary>Rounds the position and gives the label the font's own size.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (font == null) return;
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(font.size, font.size, s.z);
	}
}
