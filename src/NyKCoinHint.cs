/*
 * Shows a K-coin drop and then passes control to the next drop hint. Awake runs as soon as the
 * component is added: it creates the sprite at the bottom of the screen's lower half, tweens it up
 * and plays a sound. When the rise finishes, a coroutine waits two seconds, fades the whole object
 * and schedules its destruction. It then calls DoNext on the manager set in OnInit.
 */
using UnityEngine;
using System.Collections;

public class NyKCoinHint : Ihint {
	private DropItemHintMgr m_mgr;

	public NyKCoinHint(){
	}

	/// <summary>
	/// m_mgr is first read only after the rise and a two-second wait, so OnInit can run after
	/// Awake.
	/// </summary>
	public override void OnInit(MonoBehaviour mgr){
		m_mgr = (DropItemHintMgr)mgr;
	}

	void Awake(){
		// Positions scale with the screen. With a height of 1080, the sprite rises from y=-540 to
		// about -154.
		GameObject gcObj = NGUIComponentFactory.createSprite<UISprite>(gameObject,"getKCoin",GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,"getKCoin",new Vector3(0,-Screen.height/2f,3),UIWidget.Pivot.Center,true);
		TweenPosition tp = gcObj.AddComponent<TweenPosition>();
		tp.from = new Vector3(0,-Screen.height/2f,3);
		tp.to = new Vector3(0,-Screen.height/7f,3);
		tp.onFinishedAndDisabled = onFinishedTweenPos;
		tp.Reset ();
		tp.Play (true);
		AudioManager.instance.PlayAudio("drop03.wav",0f,false,0f,false);
	}

	void onFinishedTweenPos(UITweener tween){
		StartCoroutine("waitToFadeout");
	}

	IEnumerator waitToFadeout(){
		yield return new WaitForSeconds (2.0f);
		TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		ta.Reset();
		ta.Play(true);
		// The object is destroyed one second later, and DoNext is called at once without waiting
		// for that.
		Destroy(gameObject,1f);
		m_mgr.DoNext();
	}
}
