// Part of the NGUI replacement (stubs/NGUI): panels (clip settings, a panel-wide alpha) and the
// anchor that keeps an object at a side of the screen or of a panel's clip area.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping { get; set; }

	/// <summary>Clip area in the panel's local space: centre x, y and size z, w (a size of 0 does not clip).</summary>
	public Vector4 clipRange { get; set; }

	public Vector2 clipSoftness { get; set; } = new Vector2(40f, 40f);

	/// <summary>Alpha applied to every widget of the panel; TweenAlpha on a panel drives it.</summary>
	public float alpha { get; set; } = 1f;

	/// <summary>Whether a world point falls inside the clip area (always, without clipping).</summary>
	internal bool IsVisible(Vector3 worldPos)
	{
		if (clipping == UIDrawCall.Clipping.None) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		Vector4 cr = clipRange;
		if (cr.z > 0f && System.Math.Abs(p.x - cr.x) > cr.z * 0.5f) return false;
		if (cr.w > 0f && System.Math.Abs(p.y - cr.y) > cr.w * 0.5f) return false;
		return true;
	}

	/// <summary>Clip area corners in the panel's local space, shrunk by the softness for soft clipping.</summary>
	internal void GetClipRect(out Vector2 min, out Vector2 max)
	{
		Vector4 cr = clipRange;
		Vector2 soft = clipping == UIDrawCall.Clipping.SoftClip ? clipSoftness : Vector2.zero;
		min = new Vector2(cr.x - cr.z * 0.5f + soft.x, cr.y - cr.w * 0.5f + soft.y);
		max = new Vector2(cr.x + cr.z * 0.5f - soft.x, cr.y + cr.w * 0.5f - soft.y);
	}
}

/// <summary>
/// Each frame places the object at a side of the screen (or of panelContainer's clip area when
/// that panel clips), moved by relativeOffset times that area's size. depthOffset is added once to
/// the object's world z, so a window with a more negative offset sits in front.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public UIPanel panelContainer;
	public float depthOffset;

	float mAppliedDepth;

	void Update()
	{
		float fx = 0.5f, fy = 0.5f;
		switch (side)
		{
			case Side.BottomLeft: case Side.Left: case Side.TopLeft: fx = 0f; break;
			case Side.BottomRight: case Side.Right: case Side.TopRight: fx = 1f; break;
		}
		switch (side)
		{
			case Side.BottomLeft: case Side.Bottom: case Side.BottomRight: fy = 0f; break;
			case Side.TopLeft: case Side.Top: case Side.TopRight: fy = 1f; break;
		}
		fx += relativeOffset.x;
		fy += relativeOffset.y;

		Vector3 target;
		if (panelContainer != null && panelContainer.clipping != UIDrawCall.Clipping.None)
		{
			Vector4 cr = panelContainer.clipRange;
			Vector3 local = new Vector3(cr.x + (fx - 0.5f) * cr.z, cr.y + (fy - 0.5f) * cr.w, 0f);
			target = panelContainer.transform.TransformPoint(local);
		}
		else
		{
			Vector2 screen = new Vector2((float)System.Math.Round(Screen.width * fx), (float)System.Math.Round(Screen.height * fy));
			target = UICamera.ScreenToWorld(screen);
		}
		Vector3 pos = transform.position;
		float z = pos.z + depthOffset - mAppliedDepth;
		mAppliedDepth = depthOffset;
		transform.position = new Vector3(target.x, target.y, z);
	}
}
