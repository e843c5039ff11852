// Part of the NGUI replacement (stubs/NGUI): value controls. Each keeps its value, lays out its
// sprites from it, changes it on press/drag/click, and notifies its delegate when it changes.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Value 0..1 shown by stretching the foreground (or filling it, for a UIFilledSprite) over
/// fullSize and by moving the thumb to its end. Pressing or dragging the slider or its thumb sets
/// the value from the pointer position.
/// </summary>
public class UISlider : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Transform thumb;
	public Direction direction = Direction.Horizontal;
	public OnValueChange onValueChange;

	float mValue = 1f;
	Transform mHookedThumb;

	public Vector2 fullSize { get; set; }

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			Layout();
			if (onValueChange != null) onValueChange(v);
		}
	}

	void Start()
	{
		if (fullSize == Vector2.zero && foreground != null)
			fullSize = new Vector2(foreground.localScale.x, foreground.localScale.y);
		Layout();
	}

	void Layout()
	{
		if (foreground == null) return;
		bool horizontal = direction == Direction.Horizontal;
		UIFilledSprite filled = foreground.GetComponent<UIFilledSprite>();
		if (filled != null) filled.fillAmount = mValue;
		else
		{
			Vector3 s = foreground.localScale;
			if (horizontal) s.x = fullSize.x * mValue; else s.y = fullSize.y * mValue;
			foreground.localScale = s;
		}
		if (thumb == null) return;
		Vector3 f = foreground.localPosition, p = thumb.localPosition;
		if (horizontal) p.x = f.x + fullSize.x * mValue; else p.y = f.y + fullSize.y * mValue;
		thumb.localPosition = p;
		if (mHookedThumb != thumb)
		{
			mHookedThumb = thumb;
			UIEventListener l = UIEventListener.Get(thumb.gameObject);
			l.onPress = (go, down) => { if (down) Follow(); };
			l.onDrag = (go, delta) => Follow();
		}
	}

	void OnPress(bool isDown) { if (isDown) Follow(); }

	void OnDrag(Vector2 delta) { Follow(); }

	void Follow()
	{
		if (foreground == null) return;
		Transform space = foreground.parent != null ? foreground.parent : transform;
		Vector3 p = space.InverseTransformPoint(UICamera.ScreenToWorld(UICamera.lastTouchPosition));
		Vector3 f = foreground.localPosition;
		if (direction == Direction.Horizontal) { if (fullSize.x != 0f) sliderValue = (p.x - f.x) / fullSize.x; }
		else if (fullSize.y != 0f) sliderValue = (p.y - f.y) / fullSize.y;
	}
}

/// <summary>
/// Scroll bar: the foreground (thumb) is barSize of the background long and sits at scrollValue
/// along it (0 = top or left). Pressing the background jumps there, dragging the foreground moves
/// it, and clicking the arrows (this code base's addition) steps by 0.1.
/// </summary>
public class UIScrollBar : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	public delegate void OnScrollBarChange(UIScrollBar sb);

	public OnScrollBarChange onChange;
	public UISprite upOrLeftArrow;
	public UISprite downOrRightArrow;

	UISprite mBackground, mForeground, mHookedUp, mHookedDown;
	float mScroll, mSize = 1f;

	public Direction direction { get; set; }

	public UISprite background
	{
		get { return mBackground; }
		set
		{
			mBackground = value;
			if (value != null) UIEventListener.Get(value.gameObject).onPress = (go, down) => { if (down) JumpTo(); };
		}
	}

	public UISprite foreground
	{
		get { return mForeground; }
		set
		{
			mForeground = value;
			if (value != null) UIEventListener.Get(value.gameObject).onDrag = (go, delta) => DragBy(delta);
		}
	}

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mScroll) return;
			mScroll = v;
			ForceUpdate();
			if (onChange != null) onChange(this);
		}
	}

	public float barSize
	{
		get { return mSize; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mSize) return;
			mSize = v;
			ForceUpdate();
			if (onChange != null) onChange(this);
		}
	}

	/// <summary>Sizes and places the foreground inside the background from barSize and scrollValue.</summary>
	public void ForceUpdate()
	{
		if (mBackground == null || mForeground == null) return;
		Vector2 min, max;
		RectOf(mBackground, out min, out max);
		bool vertical = direction == Direction.Vertical;
		float len = vertical ? max.y - min.y : max.x - min.x;
		float barLen = len * mSize;
		float center = vertical ? max.y - barLen * 0.5f - (len - barLen) * mScroll
		                        : min.x + barLen * 0.5f + (len - barLen) * mScroll;
		Transform ft = mForeground.transform;
		Vector3 s = ft.localScale, p = ft.localPosition;
		Vector3 lo, hi;
		if (vertical) s.y = barLen; else s.x = barLen;
		ft.localScale = s;
		mForeground.GetLocalRect(out lo, out hi);
		if (vertical) p.y = center - (lo.y + hi.y) * 0.5f * barLen;
		else p.x = center - (lo.x + hi.x) * 0.5f * barLen;
		ft.localPosition = p;
	}

	void Update()
	{
		if (upOrLeftArrow != mHookedUp) mHookedUp = HookArrow(upOrLeftArrow, -0.1f);
		if (downOrRightArrow != mHookedDown) mHookedDown = HookArrow(downOrRightArrow, 0.1f);
	}

	UISprite HookArrow(UISprite arrow, float step)
	{
		if (arrow == null) return null;
		if (arrow.GetComponent<BoxCollider>() == null) NGUITools.AddWidgetCollider(arrow.gameObject);
		UIEventListener.Get(arrow.gameObject).onClick = go => scrollValue += step;
		return arrow;
	}

	void JumpTo()
	{
		if (mBackground == null) return;
		Vector2 min, max;
		RectOf(mBackground, out min, out max);
		Vector3 p = Pointer(UICamera.lastTouchPosition);
		bool vertical = direction == Direction.Vertical;
		float len = vertical ? max.y - min.y : max.x - min.x;
		float free = len * (1f - mSize);
		if (free <= 0f) return;
		scrollValue = vertical ? (max.y - p.y - len * mSize * 0.5f) / free : (p.x - min.x - len * mSize * 0.5f) / free;
	}

	void DragBy(Vector2 delta)
	{
		if (mBackground == null) return;
		Vector2 min, max;
		RectOf(mBackground, out min, out max);
		bool vertical = direction == Direction.Vertical;
		float free = (vertical ? max.y - min.y : max.x - min.x) * (1f - mSize);
		if (free <= 0f) return;
		Vector2 now = UICamera.lastTouchPosition;
		Vector3 a = Pointer(new Vector2(now.x - delta.x, now.y - delta.y)), b = Pointer(now);
		scrollValue += vertical ? (a.y - b.y) / free : (b.x - a.x) / free;
	}

	/// <summary>Screen point in the space the bar's sprites are laid out in (the background's parent).</summary>
	Vector3 Pointer(Vector2 screen)
	{
		Transform space = mBackground.transform.parent != null ? mBackground.transform.parent : transform;
		return space.InverseTransformPoint(UICamera.ScreenToWorld(screen));
	}

	/// <summary>A widget's rectangle in its parent's space.</summary>
	static void RectOf(UIWidget w, out Vector2 min, out Vector2 max)
	{
		Vector3 lo, hi;
		w.GetLocalRect(out lo, out hi);
		Vector3 p = w.transform.localPosition, s = w.transform.localScale;
		min = new Vector2(p.x + lo.x * s.x, p.y + lo.y * s.y);
		max = new Vector2(p.x + hi.x * s.x, p.y + hi.y * s.y);
	}
}

/// <summary>
/// Drop-down list. Clicking it opens a child "Drop-down List" with one clickable label per item
/// (below the box for Position.Below, above it otherwise); clicking an item selects it and closes
/// the list. Setting selection shows it on textLabel and calls onSelectionChange.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	public enum Position { Auto, Above, Below }

	public delegate void OnSelectionChange(string item);

	public UIAtlas atlas;
	public UIFont font;
	public UILabel textLabel;
	public string backgroundSprite;
	public string highlightSprite;
	public Position position = Position.Auto;
	public List<string> items = new List<string>();
	public float textScale = 1f;
	public OnSelectionChange onSelectionChange;

	string mSelection;
	GameObject mList;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (textLabel != null) textLabel.text = value;
			if (onSelectionChange != null) onSelectionChange(value);
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelection)) { if (items.Count > 0) selection = items[0]; }
		else if (textLabel != null) textLabel.text = mSelection;
	}

	void OnClick()
	{
		if (!enabled) return;
		if (mList != null) { Close(); return; }
		mList = NGUITools.AddChild(gameObject);
		mList.name = "Drop-down List";
		BoxCollider box = GetComponent<BoxCollider>();
		float height = (font != null ? font.size : 12) * textScale;
		float y = position == Position.Below ? (box != null ? box.center.y - box.size.y * 0.5f : 0f)
		                                     : (box != null ? box.center.y + box.size.y * 0.5f : 0f) + height * items.Count;
		for (int i = 0; i < items.Count; ++i)
		{
			string item = items[i];
			UILabel label = NGUITools.AddWidget<UILabel>(mList);
			label.name = item;
			label.font = font;
			label.text = item;
			label.pivot = UIWidget.Pivot.TopLeft;
			label.transform.localScale = new Vector3(height, height, 1f);
			label.transform.localPosition = new Vector3(0f, y - i * height, -1f);
			NGUITools.AddWidgetCollider(label.gameObject);
			UIEventListener.Get(label.gameObject).onClick = go => { selection = item; Close(); };
		}
	}

	void Close()
	{
		if (mList != null) Destroy(mList);
		mList = null;
	}
}

/// <summary>
/// Text field on a label. While selected (focused) it types Input.inputString into the label
/// (backspace deletes, at most maxChars), and Enter calls onSubmit with the text and drops the
/// focus.
/// </summary>
public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputText);

	public UILabel label;
	public int maxChars;
	public OnSubmit onSubmit;

	string mText;
	bool mSelected;

	public string text
	{
		get { return mText ?? (label != null ? label.text : ""); }
		set
		{
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			if (label != null) label.text = mText;
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			mSelected = value;
		}
	}

	void OnSelect(bool isSelected) { mSelected = isSelected; }

	void Update()
	{
		if (!mSelected) return;
		string typed = Input.inputString;
		if (string.IsNullOrEmpty(typed)) return;
		string t = text;
		foreach (char c in typed)
		{
			if (c == '\b') { if (t.Length > 0) t = t.Substring(0, t.Length - 1); }
			else if (c == '\n' || c == '\r')
			{
				text = t;
				if (onSubmit != null) onSubmit(text);
				selected = false;
				return;
			}
			else if (c >= ' ' && (maxChars <= 0 || t.Length < maxChars)) t += c;
		}
		text = t;
	}
}

/// <summary>Keeps the last maxEntries added paragraphs on textLabel (this object's label by default), one per line.</summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int maxEntries = 50;

	readonly List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (maxEntries > 0 && mParagraphs.Count > maxEntries) mParagraphs.RemoveAt(0);
		if (textLabel == null) textLabel = GetComponent<UILabel>();
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}
