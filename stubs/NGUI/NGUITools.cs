// Part of the NGUI replacement (stubs/NGUI): the static helpers src calls to build widgets, plus
// the widget-bounds math the collider helper and the draggable panel need.
using UnityEngine;

public static class NGUITools
{
	/// <summary>New child with an identity local transform, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// New child carrying a widget of type T, named after the type without its "UI" prefix,
	/// 100x100 and one depth above every widget already under go.
	/// </summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		GameObject child = AddChild(go);
		string name = typeof(T).Name;
		child.name = name.StartsWith("UI") ? name.Substring(2) : name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		child.transform.localScale = new Vector3(100f, 100f, 1f);
		return widget;
	}

	/// <summary>
	/// Gives go a trigger BoxCollider (reusing one it already has) that covers every widget under
	/// it, in go's local space, with zero thickness.
	/// </summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		Vector3 min, max;
		if (!CalculateRelativeWidgetBounds(go.transform, go.transform, out min, out max))
			min = max = Vector3.zero;
		box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f);
		box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
		return box;
	}

	/// <summary>One more than the highest widget depth under go (go included); 0 if there is none.</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		if (go != null)
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
				if (w.depth > depth) depth = w.depth;
		return depth + 1;
	}

	/// <summary>Random integer with both bounds inclusive.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	/// <summary>
	/// Activates or deactivates go. When activating an object whose children are all inactive, the
	/// children are activated too (NGUI 2.x keeps Unity 3.5's recursive activation for that case).
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		int count = t.childCount;
		for (int i = 0; i < count; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < count; ++i) Activate(t.GetChild(i));
	}

	/// <summary>
	/// Bounds of the active widgets under child, expressed in root's local space. False if there
	/// is no widget.
	/// </summary>
	internal static bool CalculateRelativeWidgetBounds(Transform root, Transform child, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			Vector3 lo, hi;
			w.GetLocalRect(out lo, out hi);
			Transform wt = w.transform;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, 0f);
				Vector3 p = root.InverseTransformPoint(wt.TransformPoint(corner));
				min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
				max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
			}
			any = true;
		}
		return any;
	}
}
