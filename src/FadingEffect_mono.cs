/*
 * Shows and hides this object with a pair of 0.5-second tweens, reusing ones already on the object
 * or creating them once in Awake. Both tweens are set up as the fade-out (alpha 1 to 0, scale 1 to
 * 3), so hiding plays them forward and showing plays them in reverse. m_showing flips as soon as a
 * fade starts. The completion callback waits until both tweens have reported, then deactivates a
 * hidden object and passes the new state to the registered handler.
 */
using UnityEngine;
public class FadingEffect_mono : MonoBehaviour {

	bool m_showing;
	bool m_alphaTweenFinished;
	bool m_scaleTweenFinished;
	windowFadingComplete m_fadingCompleteHandler;
	TweenAlpha m_tweenAlphaFadingOut;
	TweenScale m_tweenScaleFadingOut;
	
	// Use this for initialization
	void Awake () 
	{
		m_showing = false;
		m_alphaTweenFinished = false;
		m_scaleTweenFinished = false;
		m_tweenAlphaFadingOut = null;
		m_tweenScaleFadingOut = null;
		m_fadingCompleteHandler = null;
		
		checkTween ();
	}

	void OnDestroy()
	{
		if(m_tweenAlphaFadingOut != null)
			Destroy(m_tweenAlphaFadingOut);
		if(m_tweenScaleFadingOut != null)
			Destroy(m_tweenScaleFadingOut);	
	}
	
	public windowFadingComplete windowFadingCompleteHandler
	{
		set
		{
			m_fadingCompleteHandler = value;
		}
	}
	
	public void show()
	{
		if(m_showing)
			return;
		startFading();
	}
	public void hide()
	{
		if(!m_showing)
			return;
		startFading();
	}
	
	public void startFading()
	{
		m_alphaTweenFinished = false;
		m_scaleTweenFinished = false;

		if(m_showing)
		{
			m_tweenAlphaFadingOut.Play(true);
			m_tweenScaleFadingOut.Play(true);
		}
		else
		{
			// The object is activated first because tweens on an inactive object do not update.
			NGUITools.SetActive(gameObject, true);
			m_tweenAlphaFadingOut.playReverse();
			m_tweenScaleFadingOut.playReverse();
		}
		m_showing = !m_showing;
	}
	
	/// <summary>
	/// NGUI calls this through the name stored in callWhenFinished on the eventReceiver, so
	/// renaming it stops completion from being noticed.
	/// </summary>
	private void __fadingCompleteHandler(UITweener tweener)
	{
		if(tweener == m_tweenAlphaFadingOut)
			m_alphaTweenFinished = true;	
		else if(tweener == m_tweenScaleFadingOut)
			m_scaleTweenFinished = true;	
		
		if(m_alphaTweenFinished && m_scaleTweenFinished)
		{
			if(!m_showing)
			{
				NGUITools.SetActive(gameObject, false);
			}
			
			if(m_fadingCompleteHandler != null)
				m_fadingCompleteHandler(m_showing);
		}
		
	}
	
	public bool showing
	{
		get
		{
			return m_showing;
		}
	}
	
	private void checkTween()
	{
		checkTweenAlpha();
		checkTweenScale();
	}
	
	private void checkTweenAlpha()
	{
		if(m_tweenAlphaFadingOut == null)
		{
			m_tweenAlphaFadingOut = gameObject.GetComponent<TweenAlpha>();
			if(m_tweenAlphaFadingOut == null)
			{
				m_tweenAlphaFadingOut = gameObject.AddComponent<TweenAlpha>();
				m_tweenAlphaFadingOut.style = UITweener.Style.Once;
				m_tweenAlphaFadingOut.ignoreTimeScale = false;
				
				m_tweenAlphaFadingOut.duration = 0.5f;
				m_tweenAlphaFadingOut.method = UITweener.Method.EaseInOut;
				m_tweenAlphaFadingOut.from = 1.0f;
				m_tweenAlphaFadingOut.to = 0.0f;
				m_tweenAlphaFadingOut.eventReceiver = this.gameObject;
				m_tweenAlphaFadingOut.callWhenFinished = "__fadingCompleteHandler";
				m_tweenAlphaFadingOut.enabled = false;
			}
		}
	}
	
	private void checkTweenScale()
	{
		if(m_tweenScaleFadingOut == null)
		{
			m_tweenScaleFadingOut = gameObject.GetComponent<TweenScale>();
			if(m_tweenScaleFadingOut == null)
			{
				m_tweenScaleFadingOut = gameObject.AddComponent<TweenScale>();
				m_tweenScaleFadingOut.style = UITweener.Style.Once;
				m_tweenScaleFadingOut.ignoreTimeScale = false;
				
				m_tweenScaleFadingOut.duration = 0.5f;
				m_tweenScaleFadingOut.from = new Vector3(1,1,1);
				m_tweenScaleFadingOut.to = new Vector3(3,3,1);
				m_tweenScaleFadingOut.method = UITweener.Method.BounceOut;
				m_tweenScaleFadingOut.eventReceiver = this.gameObject;
				m_tweenScaleFadingOut.callWhenFinished = "__fadingCompleteHandler";
				m_tweenScaleFadingOut.enabled = false;
			}
		}	
	}
	
}
