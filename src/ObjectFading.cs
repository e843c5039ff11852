/*
 * Plays show and hide transitions with registered UITweeners and reports each stage through four
 * optional callbacks. show() and hide() return early when already in that state; otherwise they
 * flip the flag, stop the opposite set of tweeners, fire the before callback and restart every
 * tweener in their own set. When a tweener finishes, the code checks its set and fires the after
 * callback once none is still enabled. Awake creates the lists, so it must run before any tweener
 * is added.
 */
using UnityEngine;
using System.Collections;

public class ObjectFading : MonoBehaviour {
	public delegate void OnShowBefore(ObjectFading fading);
	public delegate void OnShowAfter(ObjectFading fading);
	public delegate void OnHideBefore(ObjectFading fading);
	public delegate void OnHideAfter(ObjectFading fading);

	public OnShowBefore onShowBefore;
	public OnShowAfter onShowAfter;
	public OnHideBefore onHideBefore;
	public OnHideAfter onHideAfter;
	
	private ArrayList m_showTweeners;
	private ArrayList m_hideTweeners;
	private bool m_showing;
	void Awake() {
		m_showTweeners = new ArrayList();
		m_hideTweeners = new ArrayList();
		m_showing  = false;
	}
	
	public void show() {
		
		if (m_showing) return;
		m_showing = true;
		
		// m_showing is already true here, so this passes false and stops the hide tweeners,
		// cutting off a hide still in progress. hide() mirrors this.
		stopCurrentTweeners(!m_showing);
		beforeShow();
		
		doShow();
	}
	
	public void hide() {
		if (!m_showing) return;
		m_showing = false;

		stopCurrentTweeners(!m_showing);
		beforeHide();
		doHide();
	}
	
	public bool showing {
		get {return m_showing;}
	}
	
	public void addShowTweener(UITweener showTweener) {
		showTweener.enabled = false;
		showTweener.onFinishedAndDisabled += onShowTweenFinished;
		m_showTweeners.Add(showTweener);
	}
	
	public void addHideTweener(UITweener hideTweener) {
		hideTweener.enabled = false;
		hideTweener.onFinishedAndDisabled += onHideTweenFinished;
		m_hideTweeners.Add(hideTweener);
	}
	
	
	void beforeShow() {
		if (onShowBefore != null) {
			onShowBefore(this);
		}
	}
	
	void doShow() {
		foreach(UITweener tweener in m_showTweeners) {
			tweener.Reset();
			tweener.Play(true);
		}
	}
	
	void afterShow() {
		if (onShowAfter != null) {
			onShowAfter(this);
		}
	}
	
	
	void beforeHide() {
		if (onHideBefore != null) {
			onHideBefore(this);
		}
	}
	
	void doHide() {
		foreach(UITweener tweener in m_hideTweeners) {
			tweener.Reset();
			tweener.Play(true);
		}
	}
	
	void afterHide() {
		if (onHideAfter != null) {
			onHideAfter(this);
		}
	}
	
	/// <summary>
	/// The after callback waits for the last tweener in the set to finish. With an empty set
	/// nothing plays, so afterShow never fires.
	/// </summary>
	void onShowTweenFinished(UITweener tweener) {
		foreach(UITweener twn in m_showTweeners) {
			if (twn.enabled) return;
		}
		afterShow();
	}
	
	void onHideTweenFinished(UITweener tweener) {
		foreach(UITweener twn in m_hideTweeners) {
			if (twn.enabled) return;
		}
		afterHide();
	}
	
	void stopCurrentTweeners(bool isShowTweeners) {
		ArrayList targetTweeners = isShowTweeners ? m_showTweeners : m_hideTweeners;
		foreach(UITweener tweener in targetTweeners) {
			tweener.enabled = false;
			tweener.Reset();
		}
	}
	
}
