// Part of the NGUI replacement (stubs/NGUI): button feedback (sprite swap, tint, scale, offset) and
// the checkbox. Feedback is applied at once instead of tweened; the normal state is captured when
// a button leaves it and restored exactly when it returns.
using UnityEngine;

/// <summary>Swaps target's sprite between normalSprite, hoverSprite and pressedSprite.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	/// <summary>This code base's tab groups: a button pressed in its group keeps the pressed sprite.</summary>
	public bool pressedInButtonGroup;

	void OnHover(bool isOver)
	{
		if (!enabled || pressedInButtonGroup) return;
		Show(isOver ? hoverSprite : normalSprite);
	}

	public void OnPress(bool pressed)
	{
		if (!enabled) return;
		if (pressed || pressedInButtonGroup) Show(pressedSprite);
		else Show(UICamera.hoveredObject == gameObject ? hoverSprite : normalSprite);
	}

	void Show(string spriteName)
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target != null && !string.IsNullOrEmpty(spriteName)) target.spriteName = spriteName;
	}
}

/// <summary>Tints tweenTarget's widget (this object's by default) on hover and press.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;

	static readonly Color hoverColor = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	static readonly Color pressedColor = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	Color mNormal;
	bool mChanged;

	protected void OnHover(bool isOver) { if (enabled) Apply(isOver ? 1 : 0); }

	protected void OnPress(bool isPressed) { if (enabled) Apply(isPressed ? 2 : (UICamera.hoveredObject == gameObject ? 1 : 0)); }

	void Apply(int state)
	{
		UIWidget w = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
		if (w == null) return;
		if (!mChanged)
		{
			if (state == 0) return;
			mNormal = w.color;
			mChanged = true;
		}
		Color c = state == 0 ? mNormal : (state == 1 ? hoverColor : pressedColor);
		c.a = mNormal.a;
		w.color = c;
		if (state == 0) mChanged = false;
	}
}

public class UIButton : UIButtonColor
{
}

/// <summary>Scales tweenTarget (this transform by default) to 110% on hover and 105% on press.</summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;

	Vector3 mNormal;
	bool mChanged;

	void OnHover(bool isOver) { if (enabled) Apply(isOver ? 1.1f : 1f); }

	void OnPress(bool isPressed) { if (enabled) Apply(isPressed ? 1.05f : (UICamera.hoveredObject == gameObject ? 1.1f : 1f)); }

	void Apply(float f)
	{
		Transform t = tweenTarget != null ? tweenTarget : transform;
		if (!mChanged)
		{
			if (f == 1f) return;
			mNormal = t.localScale;
			mChanged = true;
		}
		t.localScale = new Vector3(mNormal.x * f, mNormal.y * f, mNormal.z * f);
		if (f == 1f) mChanged = false;
	}
}

/// <summary>Moves tweenTarget (this transform by default) by (2, -2) while pressed.</summary>
public class UIButtonOffset : MonoBehaviour
{
	public Transform tweenTarget;

	Vector3 mNormal;
	bool mChanged;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Transform t = tweenTarget != null ? tweenTarget : transform;
		if (isPressed && !mChanged)
		{
			mNormal = t.localPosition;
			mChanged = true;
			t.localPosition = new Vector3(mNormal.x + 2f, mNormal.y - 2f, mNormal.z);
		}
		else if (!isPressed && mChanged)
		{
			mChanged = false;
			t.localPosition = mNormal;
		}
	}
}

/// <summary>
/// Toggles on click. A state change shows or hides checkSprite, calls onStateChange, and sends
/// OnActivate(state) to the object's components. It starts checked; before Start, Set only records
/// the state, and Start then reports the initial state once, as NGUI 2.x does.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted;

	void Start()
	{
		bool initial = mChecked;
		mChecked = !initial;
		mStarted = true;
		Set(initial);
	}

	void OnClick()
	{
		if (enabled) Set(!mChecked);
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (onStateChange != null) onStateChange(state);
		UICamera.Notify(gameObject, "OnActivate", state);
	}
}
