/*
 * Runs a one-time scratch-lottery tutorial on "lotteryGuide(plane)" as a chain of timed steps.
 * Outside code moves it forward through the static instance. createKey unlocks, and afterOpenLock
 * (1 s) shows a first tip that afterShowFirstTip removes after 2 s. createMark then shows pulsing
 * marks with a tip. The next step comes from guideScrapeLottery, or from createAutoScrapeLottery
 * after 10 s. showCongratulate shows the ending screen, which onBtnCompleteClick closes on a click
 * or after 15 s. While the bonus game is open, any pending step timer is cancelled each frame and
 * restarted after the game closes. GuideOver is false from createKey until completion, and
 * GuideCongratulate is true while the ending screen is up.
 */
using UnityEngine;

public class LotteryTicketGuide : MonoBehaviour, IGameInfoSubscriber {

	private GameObject m_lotteryGuideTopPlane;
	private UIAtlas m_lotteryGuideAtlas;
	private UIAtlas m_openLockGuideAni;
	
	private BoxCollider m_shade;
	private GameObject m_openLockAni;
	private BoxCollider m_tip0;
	private TweenAlpha m_mark1Alpha;
	private TweenAlpha m_mark2Alpha;
	private TweenAlpha m_tip1Alpha;
	private TweenAlpha m_tip2Alpha;
	private TweenAlpha m_tip3Alpha;
	/// <summary>
	/// Starts true, so the guide reports itself finished until createKey begins it.
	/// </summary>
	private bool m_isGuideOver = true;
	private int m_pausedTimer;
	private bool m_isEnterHandsel;
	
	public bool GuideOver {
		get {
			return m_isGuideOver;
		}
	}


	private bool m_isCongratulate;
	
	public bool GuideCongratulate {
		get {
			return m_isCongratulate;
		}
	}
	
	public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null) {
		
	}
	
	/// <summary>
	/// Set in Awake, so it is null before any instance wakes, and the last instance to wake
	/// replaces earlier ones.
	/// </summary>
	static private LotteryTicketGuide m_instance;

	static public LotteryTicketGuide instance {
		get {
			return m_instance;
		}
	}

	void Awake() {
		m_instance = this;
	}

	// Use this for initialization
	void Start () {
		
		// Any missing plane or atlas stops setup before createLock, so no lock overlay is built.
		m_lotteryGuideTopPlane = GameObject.Find("lotteryGuide(plane)");
		if(null == m_lotteryGuideTopPlane) {
			Debug.LogError("Error : lotteryGuide(plane) is not find ---TL");
			return;
		}
		
		m_lotteryGuideAtlas = SpriteAtlasManager.instance.getAtlas((int) SpriteAtlasManager.PackPicName.LOTTERY_GUIDE);
		if(null == m_lotteryGuideAtlas) {
			Debug.LogError("Error : m_lotteryGuideAtlas is NULL ---TL");
			return;
		}
		
		m_openLockGuideAni = SpriteAtlasManager.instance.getAtlas((int) SpriteAtlasManager.PackPicName.LOTTERY_OPEN_LOCK);
		if(null == m_openLockGuideAni) {
			Debug.LogError("Error : m_openLockGuideAni is NULL ---TL");
			return;
		}
		
		createLock();

	}
	
	// Update is called once per frame
	void Update () {
		
		disposeEnterHandsel();
		
		disposeLeaveHandsel();
	}
	
	private void createLock() {
		
		m_shade = NGUIComponentFactory.createSprite<UISprite>(m_lotteryGuideTopPlane,
			"shade", m_lotteryGuideAtlas, "shade", 
			new Vector3(193, 155, 1), 
			new Vector3(0, 0, 0),
			UIWidget.Pivot.Center, false).AddComponent<BoxCollider>();
		
		// Created at 0 frames per second, so it holds its first frame until createKey speeds it
		// up.
		m_openLockAni = NGUIComponentFactory.createSpriteAni(m_lotteryGuideTopPlane,
			"lockAni1", new Vector3(210, 178, 1),
			new Vector3(0, -12, -1), 
			m_openLockGuideAni, 0, false, UIWidget.Pivot.Center, true);
	}
	
	public void createKey() {
		m_isGuideOver = false;
		LotteryTicketBehaviour_mono.instance.resetNextTopPlane();
		// Plays the unlock at 9 fps for one second, after which afterOpenLock destroys it.
		m_openLockAni.GetComponent<UISpriteAnimation>().framesPerSecond = 9;
		Invoke("afterOpenLock", 1f);
	}
	
	private void afterOpenLock() {

		Object.Destroy(m_openLockAni);
		m_openLockAni = null;
		Object.Destroy(m_shade.gameObject);
		m_shade = null;
		showFirstTip();
	}
	
	private void showFirstTip() {
		
		m_tip0 = NGUIComponentFactory.createSprite<UISprite>(m_lotteryGuideTopPlane, "tip0",
			m_lotteryGuideAtlas, "tip0", new Vector3(193, 155,1), 
			new Vector3(0, 0, 0), UIWidget.Pivot.Center, false)
				.AddComponent<BoxCollider>();
		
		// The first tip stays up for two seconds before the marks replace it.
		Invoke("afterShowFirstTip", 2f);
	}
	
	private void afterShowFirstTip() {
		
		Object.Destroy(m_tip0.gameObject);
		m_tip0 = null;
		createMark();
	}

	private void createMark() {
		
		// Both marks fade from 1 to 0.5 over half a second, and their finish handlers swap from
		// and to so that the fade runs back and forth.
		GameObject go = NGUIComponentFactory.createSprite<UISprite>(m_lotteryGuideTopPlane, "mark1",
			 m_lotteryGuideAtlas, "mark1", new Vector3(118, 42,1), 
			new Vector3(-40,-33, 0), UIWidget.Pivot.Center, false);
		m_mark1Alpha = go.AddComponent<TweenAlpha>();
		m_mark1Alpha.from = 1;
		m_mark1Alpha.to = 0.5f;
		m_mark1Alpha.duration = 0.5f;
		m_mark1Alpha.onFinished = onMark1AlphaFinished;
		
		go = NGUIComponentFactory.createSprite<UISprite>(m_lotteryGuideTopPlane, "mark2",
			 m_lotteryGuideAtlas, "mark2", new Vector3(198, 106,1), 
			new Vector3(0,23,0), UIWidget.Pivot.Center, false);
		m_mark2Alpha = go.AddComponent<TweenAlpha>();
		m_mark2Alpha.from = 1;
		m_mark2Alpha.to = 0.5f;
		m_mark2Alpha.duration = 0.5f; 
		m_mark2Alpha.onFinishedAndDisabled = onMark2AlphaFinished;
		
		m_tip1Alpha = NGUIComponentFactory.createSprite<UISprite>(m_lotteryGuideTopPlane, "tip1", m_lotteryGuideAtlas, "tip1",
			new Vector3(163,133,1), new Vector3(0,108,0), UIWidget.Pivot.Center, false).AddComponent<TweenAlpha>();
		m_tip1Alpha.from = 0;
		m_tip1Alpha.to = 1;
		m_tip1Alpha.duration = 0.5f;
		
		// Gives the player ten seconds to scrape. guideScrapeLottery cancels this timer if the
		// player acts first.
		Invoke("createAutoScrapeLottery", 10f);
	}

	/// <summary>
	/// A from value of 1 means the last leg faded down, so the next leg runs 0.5→1. The leg after
	/// that returns to 1→0.5.
	/// </summary>
	private void onMark1AlphaFinished(UITweener tween) {
		
		if (this.m_mark1Alpha.from == 1) {
			
			this.m_mark1Alpha.from = 0.5f;
			this.m_mark1Alpha.to = 1f;
		} else {
			this.m_mark1Alpha.from = 1f;
			this.m_mark1Alpha.to = 0.5f;
		}

		this.m_mark1Alpha.Reset();

	}

	private void onMark2AlphaFinished(UITweener tween) {
		
		if (this.m_mark2Alpha.from == 1) {
			
			this.m_mark2Alpha.from = 0.5f;
			this.m_mark2Alpha.to = 1f;
		} else {
			this.m_mark2Alpha.from = 1f;
			this.m_mark2Alpha.to = 0.5f;
		}
		
		// Reset followed by Play(true) restarts the tween forward with the swapped endpoints.
		this.m_mark2Alpha.Reset();
		this.m_mark2Alpha.Play(true);
	}
	
	/// <summary>
	/// This is the timeout path. It fades tip1 out from 1 to 0, lets onAlphaFinished deactivate it,
	/// and then presses the one-button scrape for the player.
	/// </summary>
	public void createAutoScrapeLottery() {
		
		m_tip1Alpha.from = 1;
		m_tip1Alpha.to = 0;
		
		m_tip1Alpha.onFinishedAndDisabled = onAlphaFinished;
		m_tip1Alpha.Reset();
		m_tip1Alpha.Play(true);
		
		LotteryTicketBehaviour_mono.instance.btnOneButtonClick();
		this.m_isEnterHandsel = false;
		Debug.Log("Log : LotteryTicketGuide : createAutoScrapeLottery()");
	}
	
	/// <summary>
	/// This is the player-driven path. It uses the same tip fade as the timeout but calls
	/// receiveAfter instead of btnOneButtonClick.
	/// </summary>
	public void guideScrapeLottery() {
		
		if(IsInvoking("createAutoScrapeLottery")) {
			CancelInvoke("createAutoScrapeLottery");
		}
		
		m_tip1Alpha.from = 1;
		m_tip1Alpha.to = 0;
		
		m_tip1Alpha.onFinishedAndDisabled = onAlphaFinished;
		m_tip1Alpha.Reset();
		m_tip1Alpha.Play(true);
		
		LotteryTicketBehaviour_mono.instance.receiveAfter();
		Debug.Log("Log : LotteryTicketGuide : guideScrapeLottery()");
	}
	
	private void onAlphaFinished(UITweener tween) {
		
		// The as-cast skips tweens of any other type. Only the tweened object is deactivated, not
		// destroyed.
		TweenAlpha tweenAlpha = tween as TweenAlpha;
		if (null != tweenAlpha) {
			tweenAlpha.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides the marks, shows tips 2 and 3 and the complete button, and schedules automatic
	/// completion after 15 s.
	/// </summary>
	public void showCongratulate() {
		m_isCongratulate = true;
		
		LotteryTicketBehaviour_mono.instance.resetNextTopPlane();
		m_mark1Alpha.gameObject.SetActive(false);
		m_mark2Alpha.gameObject.SetActive(false);
		
		m_tip2Alpha = NGUIComponentFactory.createSprite<UISprite>(m_lotteryGuideTopPlane, "tip2",
			m_lotteryGuideAtlas, "tip2",
			new Vector3(160,99,1), new Vector3(0,160,0),
			UIWidget.Pivot.Center, false)
				.AddComponent<TweenAlpha>();
		
		m_tip3Alpha = NGUIComponentFactory.createSprite<UISprite>(
			m_lotteryGuideTopPlane, "tip3", m_lotteryGuideAtlas, "tip3", 
			new Vector3(149, 125, 1), new Vector3(-95,51,0), UIWidget.Pivot.Center, false)
				.AddComponent<TweenAlpha>();
		
		NGUIComponentFactory.createImageButton(
			m_lotteryGuideTopPlane, "btnComplete", m_lotteryGuideAtlas, 
			"btnComplete1", "btnComplete2", "btnComplete3",
			new Vector3(95, 47,1), new Vector3(-132,-20,0), null, null, true)
				.AddComponent<ButtonBaseBehaviour_mono>().clickHander = 
			(GameObject go) => {
				onBtnCompleteClick();
				return;
			};
		
		Invoke("onBtnCompleteClick", 15f);
	}
	
	public void onBtnCompleteClick() {
		
		// The cancel stops the timer from running completion a second time after a button click.
		if(IsInvoking("onBtnCompleteClick")) {
			CancelInvoke("onBtnCompleteClick");
		}
		
		m_isCongratulate = false;
		m_isGuideOver = true;
		
		// Every guide sprite, button and tween was created under this plane, so destroying it
		// removes the whole guide.
		Destroy(m_lotteryGuideTopPlane);
		m_lotteryGuideTopPlane = null;
	}

	/// <summary>
	/// Each frame, while the bonus game is open, cancels whichever pending guide timer exists and
	/// records it in m_pausedTimer (1 for auto-scrape, 2 for auto-complete) so it can be restarted on
	/// return.
	/// </summary>
	private void disposeEnterHandsel() {
		
		if(LoadHandselGame.s_IsEnable && 
			IsInvoking("createAutoScrapeLottery") && 
			IsInvoking("createAutoScrapeLottery")) {
			
			CancelInvoke("createAutoScrapeLottery");
			m_pausedTimer = 1;
		} else if(LoadHandselGame.s_IsEnable &&
			IsInvoking("onBtnCompleteClick")) {
			
			CancelInvoke("onBtnCompleteClick");
			m_pausedTimer = 2;
		}
	}
	
	/// <summary>
	/// Once the bonus game closes, restarts the recorded timer with its full delay rather than the
	/// time left, then clears m_pausedTimer so it restarts only once.
	/// </summary>
	private void disposeLeaveHandsel() {
		
		// Runs every frame while the bonus game is closed. With m_pausedTimer at 0 it only
		// rewrites 0. For example, if the bonus game opens 4 s into the 10 s auto-scrape wait, the
		// scrape fires 10 s after the game closes, for 14 s of waiting outside the game.
		if(!LoadHandselGame.s_IsEnable) {

			if(m_pausedTimer == 1) {
				Invoke("createAutoScrapeLottery", 10f);
			}
			
			if(m_pausedTimer == 2) {
				Invoke("onBtnCompleteClick", 15f);
			}
			m_pausedTimer = 0;
		}
	}
}
