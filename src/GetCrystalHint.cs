/*
 * Shows a crystal reward hint using a panel that is built once and reused. OnInit creates the
 * hidden panel, its background and three disabled tweens. Each OnEnter only adds digit sprites and
 * starts WaitToStart, which shows the panel after 0.2 s, then grows it from zero and spins it four
 * turns. One second after the spin ends, the alpha tween fades it out. The fade's finish hides the
 * panel, restores alpha, destroys that round's digits and calls CurHintFinished, which leaves the
 * hint ready to be entered again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetCrystalHint : Ihint {
	private GameObject m_centerPanel;
	private GameObject m_getCrystalHint;
	private GameObject m_bg;
	private GameObject m_fore;
	TweenEulerAngles m_tweenAngle;
	TweenAlpha m_tweenAlpha;
	TweenScale m_tweenScale;
	SmallGameHintMgr m_mgr;
	List<GameObject> m_numlist;
	public GetCrystalHint(){
	}

	public override void OnInit(MonoBehaviour mgr){
		// The parent is found by its object name. The panel is created inactive so nothing is
		// visible until WaitToStart activates it.
		m_centerPanel = GameObject.Find("centerPanel");
		m_getCrystalHint = NGUIComponentFactory.createPanel(m_centerPanel,"crystal",new Vector3(0,50,0),false);
		m_getCrystalHint.SetActive(false);

		m_mgr = (SmallGameHintMgr)mgr;
		m_bg = NGUIComponentFactory.createSprite<UISprite>(m_getCrystalHint,"getCrystal",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"getCrystal",Vector3.zero,UIWidget.Pivot.Center,true);
		// Depth -1 keeps the background behind the digit sprites.
		m_bg.GetComponent<UISprite>().depth=-1;

		m_tweenScale = m_getCrystalHint.AddComponent<TweenScale>();
		m_tweenScale.from = Vector3.zero;
		m_tweenScale.to = Vector3.one;
		// The tweens are disabled so they do not run when created; they start only through Reset
		// and Play.
		m_tweenScale.enabled = false;

		m_tweenAngle = m_getCrystalHint.AddComponent<TweenEulerAngles>();
		m_tweenAngle.onFinishedAndDisabled = OnFinishedTweenAngle;
		m_tweenAngle.from = new Vector3(0,0,0);
		m_tweenAngle.to=new Vector3(0, 1440, 0);
		m_tweenAngle.duration =1.3f;
		m_tweenAngle.enabled = false;

		m_tweenAlpha = m_getCrystalHint.AddComponent<TweenAlpha>();
		m_tweenAlpha.from  = 1;
		m_tweenAlpha.to = 0;
		m_tweenAlpha.enabled = false;

		m_numlist = new List<GameObject>();
	}

	public override void OnEnter(float time){
		// Truncates the value and lays digits right to left with the units digit rightmost. For
		// 42: LAST_POS_X=15, so the 2 goes at x=15 and the 4 at x=-15, centred. A z of -0.2 puts
		// them in front.
		int curNum = (int)time;
		int digitNums = MathUtils.GetNumDigits (curNum);
		float PER_WIDTH = 30;
		float CHANGE_WIDTH = 32;
		float LAST_POS_X = PER_WIDTH*digitNums/2-PER_WIDTH/2;
		for(int i=0;i<digitNums;i++){
			int curDigit = curNum%10;
			GameObject numObj = NGUIComponentFactory.createSprite<UISprite>(m_getCrystalHint,"num"+i,GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"pd"+curDigit,new Vector3(LAST_POS_X-i*PER_WIDTH,-10,-0.2f),UIWidget.Pivot.Center,true);
			numObj.transform.localScale = new Vector3(PER_WIDTH,CHANGE_WIDTH,1);
			curNum/=10;
			// The list lets the fade finish destroy exactly the digits created by this call.
			m_numlist.Add(numObj);
		}
		StartCoroutine("WaitToStart");
	}

	IEnumerator WaitToStart(){
		yield return new WaitForSeconds(0.2f);
		m_getCrystalHint.SetActive(true);
		m_tweenScale.Reset();
		m_tweenScale.Play(true);
		m_tweenAngle.Reset();
		m_tweenAngle.Play(true);
	}

	void OnFinishedTweenAngle(UITweener tween){
		StartCoroutine("Wait");
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds(1.0f);
		m_tweenAlpha.Reset();
		m_tweenAlpha.Play(true);
		m_tweenAlpha.onFinishedAndDisabled=OnFinishedTweenAlpha;

	}

	void OnFinishedTweenAlpha(UITweener tween){
		// Alpha is restored while the panel is hidden, so the next OnEnter shows it opaque rather
		// than at the faded value of 0.
		m_tweenAlpha.alpha = 1;
		m_getCrystalHint.SetActive(false);

		foreach(GameObject num in m_numlist){
			Destroy(num);	
		}
		m_numlist.Clear();

		m_mgr.CurHintFinished();
	}
}
