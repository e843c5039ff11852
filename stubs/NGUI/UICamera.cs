// Part of the NGUI replacement (stubs/NGUI): event delivery. NGUI's events (OnHover, OnPress,
// OnClick, OnDrag, OnSelect) are sent by name to every component of the target object, through
// GameObject.SendMessage, and only while the object is active.
//
// Events come in through the static entry points that the host or a test calls: Click, Press,
// Hover, Drag on a GameObject, and Raycast / ClickAt on a screen point. A click reaches nothing when
// the object's collider is disabled, as NGUI's raycast would not find it.
// UI space follows NGUI's pixel-perfect convention: a screen pixel p sits at p - screen centre in
// world space. Hit tests consider the enabled BoxColliders (center/size in their object's space) of
// active objects that sit under a UIPanel; the nearest one (lowest z) wins, and a clipping panel
// hides what lies outside its clip area.
using UnityEngine;

public static class UICamera
{
	/// <summary>Object under the mouse (last hovered).</summary>
	public static GameObject hoveredObject;

	/// <summary>-1 left button, -2 right button, -100 none; set while an event is delivered.</summary>
	public static int currentTouchID = -100;

	/// <summary>Screen position of the event being delivered.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	static GameObject mSelected;

	/// <summary>Object with the input focus; changing it sends OnSelect(false) and OnSelect(true).</summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	// ---- static entry points ----

	/// <summary>A full click on go: OnPress(true), OnPress(false), OnClick(). touchID -1 is the left button, -2 the right. Nothing when go's collider is disabled.</summary>
	public static void Click(GameObject go, int touchID = -1)
	{
		if (go == null) return;
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return;
		Press(go, true, touchID);
		Press(go, false, touchID);
		Deliver(go, "OnClick", null, touchID, true);
	}

	/// <summary>OnPress(isDown) to go; pressing also gives go the focus.</summary>
	public static void Press(GameObject go, bool isDown, int touchID = -1)
	{
		Press(go, isDown, touchID, true);
	}

	static void Press(GameObject go, bool isDown, int touchID, bool placeTouch)
	{
		if (go == null) return;
		if (isDown) selectedObject = go;
		Deliver(go, "OnPress", isDown, touchID, placeTouch);
	}

	/// <summary>
	/// OnHover to go; hovering a new object first sends OnHover(false) to the old one, with
	/// hoveredObject already the new one, as NGUI's raycast sets it before the highlight changes.
	/// </summary>
	public static void Hover(GameObject go, bool isOver)
	{
		if (isOver)
		{
			GameObject old = hoveredObject;
			hoveredObject = go;
			if (old != null && old != go) Notify(old, "OnHover", false);
			if (go != null) Notify(go, "OnHover", true);
		}
		else if (go != null)
		{
			if (hoveredObject == go) hoveredObject = null;
			Notify(go, "OnHover", false);
		}
	}

	/// <summary>OnDrag(delta) to go, delta in screen pixels; the touch moves on from where it was (go's centre after Press).</summary>
	public static void Drag(GameObject go, Vector2 delta, int touchID = -1)
	{
		if (go == null) return;
		lastTouchPosition = new Vector2(lastTouchPosition.x + delta.x, lastTouchPosition.y + delta.y);
		Deliver(go, "OnDrag", delta, touchID, false);
	}

	/// <summary>
	/// Top-most (smallest z, then highest widget depth) active object with an enabled BoxCollider
	/// under the screen point, among the UI's objects (see Accepts), or null.
	/// </summary>
	public static GameObject Raycast(Vector2 screenPoint)
	{
		Vector3 wp = ScreenToWorld(screenPoint);
		GameObject best = null;
		float bestZ = float.MaxValue;
		int bestDepth = int.MinValue;
		foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
		{
			BoxCollider box = o as BoxCollider;
			if (box == null || !box.enabled || !box.gameObject.activeInHierarchy) continue;
			Transform t = box.transform;
			Vector3 lp = t.InverseTransformPoint(wp);
			Vector3 c = box.center, s = box.size;
			if (System.Math.Abs(lp.x - c.x) > System.Math.Abs(s.x) * 0.5f) continue;
			if (System.Math.Abs(lp.y - c.y) > System.Math.Abs(s.y) * 0.5f) continue;
			Vector3 hit = t.TransformPoint(new Vector3(lp.x, lp.y, c.z));
			if (!Accepts(t, hit)) continue;
			float z = hit.z;
			int depth = NGUITools.CalculateNextDepth(box.gameObject);
			if (z < bestZ || (z == bestZ && depth > bestDepth))
			{
				best = box.gameObject;
				bestZ = z;
				bestDepth = depth;
			}
		}
		return best;
	}

	/// <summary>Clicks the object under the screen point (see Raycast) and returns it, or null.</summary>
	public static GameObject ClickAt(Vector2 screenPoint)
	{
		GameObject go = Raycast(screenPoint);
		if (go != null)
		{
			lastTouchPosition = screenPoint;
			Press(go, true, -1, false);
			Press(go, false, -1, false);
			Deliver(go, "OnClick", null, -1, false);
		}
		return go;
	}

	// ---- helpers shared with the widgets ----

	/// <summary>Screen pixel to UI world position (see the file comment).</summary>
	internal static Vector3 ScreenToWorld(Vector2 screen)
	{
		return new Vector3(screen.x - Screen.width * 0.5f, screen.y - Screen.height * 0.5f, 0f);
	}

	/// <summary>UI world position to screen pixel.</summary>
	internal static Vector2 WorldToScreen(Vector3 world)
	{
		return new Vector2(world.x + Screen.width * 0.5f, world.y + Screen.height * 0.5f);
	}

	/// <summary>
	/// Whether a hit on t counts: t must sit under a UIPanel, and the nearest panel must not clip
	/// the point away.
	/// </summary>
	static bool Accepts(Transform t, Vector3 world)
	{
		UIPanel panel = null;
		for (; t != null && panel == null; t = t.parent) panel = t.GetComponent<UIPanel>();
		return panel != null && panel.IsVisible(world);
	}

	/// <summary>Sends an event with currentTouchID set; lastTouchPosition becomes go's position unless kept.</summary>
	static void Deliver(GameObject go, string message, object arg, int touchID, bool placeTouch)
	{
		if (go == null) return;
		if (placeTouch)
		{
			BoxCollider box = go.GetComponent<BoxCollider>();
			lastTouchPosition = WorldToScreen(go.transform.TransformPoint(box != null ? box.center : Vector3.zero));
		}
		int old = currentTouchID;
		currentTouchID = touchID;
		try { Notify(go, message, arg); }
		finally { currentTouchID = old; }
	}

	/// <summary>Sends the message by name to every component of an active object.</summary>
	internal static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Internal relay: forwards NGUI events on an object (a thumb, an arrow, a list item) to delegates.</summary>
internal sealed class UIEventListener : MonoBehaviour
{
	public System.Action<GameObject> onClick;
	public System.Action<GameObject, bool> onPress;
	public System.Action<GameObject, Vector2> onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isDown) { if (onPress != null) onPress(gameObject, isDown); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		return l != null ? l : go.AddComponent<UIEventListener>();
	}
}
