// Part of the NGUI replacement (stubs/NGUI): a clipped panel whose contents are scrolled by
// dragging (through UIDragPanelContents on the contents) or by its vertical scroll bar. Moving
// the panel by some amount moves its clip area back by the same amount, so the visible window
// stays in place while the contents slide. Contents are kept inside the clip area on release.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Drag amount per axis: (0, 1, 0) drags only vertically.</summary>
	public Vector3 scale = new Vector3(1f, 1f, 0f);

	public UIScrollBar verticalScrollBar;

	UIPanel mPanel;
	UIScrollBar mHookedBar;
	bool mUpdatingBar;

	UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	/// <summary>Moves the contents by relative (local units) while the clip area stays put.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
		UpdateScrollbars();
	}

	/// <summary>Scrolls to the start: the contents' top-left to the clip area's top-left, on the dragged axes.</summary>
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f);
	}

	internal void Press(bool isDown)
	{
		if (!isDown) RestrictWithinBounds();
	}

	internal void Drag(Vector2 delta)
	{
		Transform space = transform.parent != null ? transform.parent : transform;
		Vector3 a = space.InverseTransformPoint(UICamera.ScreenToWorld(Vector2.zero));
		Vector3 b = space.InverseTransformPoint(UICamera.ScreenToWorld(delta));
		MoveRelative(new Vector3((b.x - a.x) * scale.x, (b.y - a.y) * scale.y, 0f));
	}

	void Update()
	{
		if (verticalScrollBar == mHookedBar) return;
		if (mHookedBar != null) mHookedBar.onChange -= OnScrollBar;
		mHookedBar = verticalScrollBar;
		if (mHookedBar != null) mHookedBar.onChange += OnScrollBar;
		UpdateScrollbars();
	}

	void OnScrollBar(UIScrollBar bar)
	{
		if (!mUpdatingBar) SetDragAmount(0f, bar.scrollValue);
	}

	/// <summary>Contents and clip area in the panel's local space; false without contents or clipping.</summary>
	bool GetRects(out Vector3 cmin, out Vector3 cmax, out Vector2 vmin, out Vector2 vmax)
	{
		vmin = vmax = Vector2.zero;
		if (!NGUITools.CalculateRelativeWidgetBounds(transform, transform, out cmin, out cmax)) return false;
		if (panel == null || panel.clipping == UIDrawCall.Clipping.None) return false;
		panel.GetClipRect(out vmin, out vmax);
		return true;
	}

	/// <summary>0 shows the start (left / top) of the contents, 1 the end, on the dragged axes.</summary>
	void SetDragAmount(float x, float y)
	{
		Vector3 cmin, cmax;
		Vector2 vmin, vmax;
		if (!GetRects(out cmin, out cmax, out vmin, out vmax)) return;
		Vector3 move = Vector3.zero;
		if (scale.x != 0f)
		{
			float left = cmin.x + x * System.Math.Max(0f, (cmax.x - cmin.x) - (vmax.x - vmin.x));
			move.x = vmin.x - left;
		}
		if (scale.y != 0f)
		{
			float top = cmax.y - y * System.Math.Max(0f, (cmax.y - cmin.y) - (vmax.y - vmin.y));
			move.y = vmax.y - top;
		}
		MoveRelative(move);
	}

	void RestrictWithinBounds()
	{
		Vector3 cmin, cmax;
		Vector2 vmin, vmax;
		if (!GetRects(out cmin, out cmax, out vmin, out vmax)) return;
		Vector3 move = Vector3.zero;
		if (scale.x != 0f) move.x = Fit(cmin.x, cmax.x, vmin.x, vmax.x, false);
		if (scale.y != 0f) move.y = Fit(cmin.y, cmax.y, vmin.y, vmax.y, true);
		if (move.x == 0f && move.y == 0f) return;
		MoveRelative(move);
	}

	/// <summary>Shift that brings the contents back over the view (aligned to the start when they are smaller).</summary>
	static float Fit(float cmin, float cmax, float vmin, float vmax, bool fromTop)
	{
		if (cmax - cmin <= vmax - vmin) return fromTop ? vmax - cmax : vmin - cmin;
		if (cmin > vmin) return vmin - cmin;
		if (cmax < vmax) return vmax - cmax;
		return 0f;
	}

	void UpdateScrollbars()
	{
		UIScrollBar bar = verticalScrollBar;
		if (bar == null || mUpdatingBar) return;
		Vector3 cmin, cmax;
		Vector2 vmin, vmax;
		if (!GetRects(out cmin, out cmax, out vmin, out vmax)) return;
		float content = cmax.y - cmin.y, view = vmax.y - vmin.y;
		mUpdatingBar = true;
		try
		{
			if (content > view && content > 0f)
			{
				bar.barSize = view / content;
				bar.scrollValue = (cmax.y - vmax.y) / (content - view);
			}
			else
			{
				bar.barSize = 1f;
				bar.scrollValue = 0f;
			}
		}
		finally { mUpdatingBar = false; }
	}
}

/// <summary>Put on contents of a draggable panel: presses and drags on it scroll that panel.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnPress(bool isDown) { if (enabled && draggablePanel != null) draggablePanel.Press(isDown); }

	void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Drag(delta); }
}
