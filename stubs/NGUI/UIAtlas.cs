// Part of the NGUI replacement (stubs/NGUI): atlas and font. There is no art here, so an atlas is a
// placeholder that answers any sprite name with a blank sprite, and a font measures text with a
// plain estimate (half a font size per ASCII character, a full one for others, one per line).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "";
		public Rect outer = new Rect(0f, 0f, 0f, 0f);
		public Rect inner = new Rect(0f, 0f, 0f, 0f);
	}

	/// <summary>Sprites the atlas really lists (empty for a placeholder); sprite animations cycle through them.</summary>
	public List<Sprite> spriteList = new List<Sprite>();

	Material mMaterial;

	/// <summary>The atlas material; a placeholder gets a blank 256x256 texture.</summary>
	public Material spriteMaterial
	{
		get
		{
			if (mMaterial == null)
			{
				mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
				mMaterial.mainTexture = new Texture2D(256, 256);
			}
			return mMaterial;
		}
		set { mMaterial = value; }
	}

	/// <summary>The listed sprite of that name, or else a blank sprite of that name.</summary>
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList)
			if (s.name == name) return s;
		Sprite blank = new Sprite();
		blank.name = name;
		return blank;
	}
}

public class UIFont : MonoBehaviour
{
	public enum SymbolStyle { None, Uncolored, Colored }

	/// <summary>Line height in pixels.</summary>
	public int size { get; set; } = 12;

	/// <summary>Printed size in font-size units: widest line by the number of lines; zero for no text.</summary>
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		List<string> lines = Wrap(encoding ? StripEncoding(text) : text, 0f, 0);
		float w = 0f;
		foreach (string line in lines) w = System.Math.Max(w, LineWidth(line));
		return new Vector2(w, lines.Count);
	}

	internal static float CharWidth(char c) { return c < 0x80 ? 0.5f : 1f; }

	internal static float LineWidth(string line)
	{
		float w = 0f;
		foreach (char c in line) w += CharWidth(c);
		return w;
	}

	/// <summary>Removes the [rrggbb] and [-] colour codes.</summary>
	internal static string StripEncoding(string text)
	{
		if (text.IndexOf('[') < 0) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
			if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}

	/// <summary>
	/// Splits text into lines at line breaks and, when limit is positive, wherever a line would get
	/// wider than limit (breaking at the last space when there is one). maxLines 0 means no limit.
	/// </summary>
	internal static List<string> Wrap(string text, float limit, int maxLines)
	{
		List<string> lines = new List<string>();
		foreach (string raw in text.Replace("\r\n", "\n").Split('\n'))
		{
			string rest = raw;
			while (limit > 0f && LineWidth(rest) > limit)
			{
				int cut = 0;
				float w = 0f;
				while (cut < rest.Length && w + CharWidth(rest[cut]) <= limit) w += CharWidth(rest[cut++]);
				if (cut == 0) cut = 1;
				int space = rest.LastIndexOf(' ', cut - 1, cut);
				if (space > 0) cut = space;
				lines.Add(rest.Substring(0, cut));
				rest = rest.Substring(cut).TrimStart(' ');
			}
			lines.Add(rest);
		}
		if (maxLines > 0 && lines.Count > maxLines) lines.RemoveRange(maxLines, lines.Count - maxLines);
		return lines;
	}
}
