// Part of the NGUI replacement (stubs/NGUI): the widget base and the sprite and texture widgets.
// Nothing is drawn; a widget holds its values. As in NGUI 2.x, a widget's size is its transform's
// localScale (a label's is its printed size times its scale), placed around its pivot.
using System;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color { get; set; } = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public int depth { get; set; }

	public Pivot pivot { get; set; } = Pivot.Center;

	public virtual Material material { get { return null; } }

	public virtual Texture mainTexture
	{
		get { Material m = material; return m != null ? m.mainTexture : null; }
		set { }
	}

	/// <summary>Size in local units (before the transform's scale); 1x1 for sprites.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Snaps the local position to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
	}

	/// <summary>Rectangle covered by the widget in its own local space (z = 0).</summary>
	internal void GetLocalRect(out Vector3 min, out Vector3 max)
	{
		Vector2 size = relativeSize;
		float x = 0f, y = 0f;
		switch (pivot)
		{
			case Pivot.Top: case Pivot.Center: case Pivot.Bottom: x = -0.5f; break;
			case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: x = -1f; break;
		}
		switch (pivot)
		{
			case Pivot.TopLeft: case Pivot.Top: case Pivot.TopRight: y = -1f; break;
			case Pivot.Left: case Pivot.Center: case Pivot.Right: y = -0.5f; break;
		}
		min = new Vector3(x * size.x, y * size.y, 0f);
		max = new Vector3((x + 1f) * size.x, (y + 1f) * size.y, 0f);
	}
}

public class UISprite : UIWidget
{
	string mSpriteName = "";

	public UIAtlas atlas { get; set; }

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	/// <summary>The atlas sprite shown; setting it shows that sprite's name.</summary>
	public UIAtlas.Sprite sprite
	{
		get { return (atlas != null && mSpriteName.Length > 0) ? atlas.GetSprite(mSpriteName) : null; }
		set { mSpriteName = (value != null) ? (value.name ?? "") : ""; }
	}

	public override Material material { get { return atlas != null ? atlas.spriteMaterial : null; } }

	/// <summary>Scales the sprite to its atlas pixels; a placeholder sprite (no pixels) keeps its scale.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite sp = sprite;
		if (sp == null || sp.outer.width <= 0f || sp.outer.height <= 0f) return;
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(sp.outer.width, sp.outer.height, s.z);
	}
}

/// <summary>Nine-sliced sprite: its scale is its size, so pixel-perfect only rounds it.</summary>
public class UISlicedSprite : UISprite
{
	public override void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), p.z);
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3((float)Math.Round(s.x), (float)Math.Round(s.y), s.z);
	}
}

public class UIFilledSprite : UISprite
{
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	float mFillAmount = 1f;

	public FillDirection fillDirection { get; set; } = FillDirection.Radial360;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	/// <summary>Scales the widget to the texture's pixel size when a texture is set.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture == null) return;
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(mTexture.width, mTexture.height, s.z);
	}
}
