// Part of the NGUI replacement (stubs/NGUI): the tweener base and the tweens src uses. A tween
// plays while it is enabled (so one added with AddComponent starts at once), advancing its factor
// by Time.deltaTime / duration each Update (unscaled time when ignoreTimeScale), easing it and
// handing it to OnUpdate.
//
// When a Once tween reaches its end it samples the end value, sets enabled = false, and only then
// calls onFinished, onFinishedAndDisabled and callWhenFinished (by name on eventReceiver's
// components, with the tweener as argument). Handlers therefore see the tween disabled (ObjectFading
// waits until every tween of a list reports !enabled) and may replay it with Play (which enables it
// again) or destroy the object.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;
	public OnFinished onFinishedAndDisabled;

	float mFactor;
	float mDirection = 1f;
	float mLastRealTime = -1f;

	void Update()
	{
		float delta = ignoreTimeScale ? UnscaledDelta() : Time.deltaTime;
		mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (onFinishedAndDisabled != null) onFinishedAndDisabled(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				UICamera.Notify(eventReceiver, callWhenFinished, this);
		}
		else Sample(mFactor, false);
	}

	/// <summary>Frame time without the time scale (wall-clock time while the game is paused).</summary>
	float UnscaledDelta()
	{
		float now = Time.realtimeSinceStartup;
		float real = mLastRealTime < 0f ? 0f : now - mLastRealTime;
		mLastRealTime = now;
		float scale = Time.timeScale;
		return scale > 0f ? Time.deltaTime / scale : real;
	}

	/// <summary>Eases the factor with the tween's method and applies it.</summary>
	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		const float pi = (float)System.Math.PI;
		switch (method)
		{
			case Method.EaseIn: val = 1f - (float)System.Math.Sin(0.5f * pi * (1f - val)); break;
			case Method.EaseOut: val = (float)System.Math.Sin(0.5f * pi * val); break;
			case Method.EaseInOut: val = val - (float)System.Math.Sin(val * 2f * pi) / (2f * pi); break;
			case Method.BounceIn: val = Bounce(val); break;
			case Method.BounceOut: val = 1f - Bounce(1f - val); break;
		}
		OnUpdate(val, isFinished);
	}

	/// <summary>Rises to 1 with three shrinking bounces at the end (NGUI's "bounce in").</summary>
	static float Bounce(float t)
	{
		const float k = 7.5625f, d = 2.75f;
		if (t < 1f / d) return k * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
		t -= 2.625f / d;
		return k * t * t + 0.984375f;
	}

	/// <summary>Enables the tween and plays it forward (true) or backward (false) from where it is.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Jumps to the end and plays backward to the start.</summary>
	public void playReverse()
	{
		mFactor = 1f;
		Play(false);
	}

	/// <summary>Puts the factor back to the start of the current direction and applies it.</summary>
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Applies the eased factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}

/// <summary>Fades the UIPanel on the object, else its first widget (the object's own or a child's).</summary>
public class TweenAlpha : UITweener
{
	public delegate float UpdateFactor(float from, float to, float factor);

	public float from = 1f;
	public float to = 1f;
	public UpdateFactor updateFactor;

	UIPanel mPanel;
	UIWidget mWidget;

	public float alpha
	{
		get { Find(); return mPanel != null ? mPanel.alpha : (mWidget != null ? mWidget.alpha : 0f); }
		set
		{
			Find();
			if (mPanel != null) mPanel.alpha = value;
			else if (mWidget != null) mWidget.alpha = value;
		}
	}

	void Find()
	{
		if (mPanel != null || mWidget != null) return;
		mPanel = GetComponent<UIPanel>();
		if (mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = updateFactor != null ? updateFactor(from, to, factor) : from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public delegate Vector3 UpdateFactor(ref Vector3 from, ref Vector3 to, float factor);

	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public UpdateFactor updateFactor;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = updateFactor != null ? updateFactor(ref from, ref to, factor) : Lerp(from, to, factor);
	}

	internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Vector3 position
	{
		get { return cachedTransform.localPosition; }
		set { cachedTransform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedTransform.localPosition = TweenScale.Lerp(from, to, factor);
	}
}

/// <summary>Tints the widget on the object (or its first child widget).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
		if (mWidget == null) return;
		float f = factor, g = 1f - factor;
		mWidget.color = new Color(from.r * g + to.r * f, from.g * g + to.g * f, from.b * g + to.b * f, from.a * g + to.a * f);
	}
}

/// <summary>This code base's rotation tween: interpolates the local Euler angles from from to to.</summary>
public class TweenEulerAngles : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localEulerAngles = TweenScale.Lerp(from, to, factor);
	}
}
