/*
 * Shows short-lived tips, effects and modal panels on the shared NGUI panels, and switches the
 * mouse cursor texture. Awake stores the single instance statically, loads two atlases and builds
 * a hidden stop-fire sprite, so the other members depend on Awake having run first. Most effects
 * chain NGUI tweens through onFinishedAndDisabled callbacks or coroutines started by name, and end
 * by destroying what they created. Modal panels call GameLogicUtil.AddMouse when built and
 * ReleaseMouse in their button handlers. The level-up animation resource is loaded on demand, and
 * the load callbacks call ShowLevelUp again once it arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// Acts as the resource manager's subscriber for the level-up animation. Only the AssetBundle and
/// Object onLoadEnd overloads do anything, and both re-enter ShowLevelUp.
/// </summary>
public class MiscGUITips : MonoBehaviour, IResourceLoadSubscriber
{
	/// <summary>
	/// Assigned in Awake and exposed through instance. If several components awaken, the last one
	/// to do so is the one stored.
	/// </summary>
	private static MiscGUITips s_instance;
		/// <summary>
		/// Created once in Awake under the bottom panel and reused for every show and hide. Its
		/// tween's to value doubles as state: 1 means the banner is fading in or fully shown.
		/// </summary>
		private GameObject m_stopFire;
	private TweenAlpha m_stopFireTween;

	
	/// <summary>
	/// Overwritten on each ShowDesktopInit call. The coroutine reads the field when its delay ends,
	/// so it acts on whichever sprite was created last.
	/// </summary>
	private GameObject m_desktopInit;

	private GameObject m_levelUpText;
	private GameObject m_levelUpBg;
	
	private UIAtlas m_foundationUIAtlas;
	private UIAtlas m_miscUIAtlas;

	/// <summary>
	/// Starts null in Awake so the first SetGameCursor call fetches and caches the texture.
	/// SetNormalCursor reuses this cached value.
	/// </summary>
	private Texture2D m_cursorTex;
	private Texture2D m_lotteryCursorTex;
	
	/// <summary>
	/// Non-null while the exit-game box exists. toggleExitGameMsgBox uses it to decide between
	/// closing and opening, and IsEixtGameTipsActive reports it.
	/// </summary>
	private GameObject m_exitGamePanel;
	/// <summary>
	/// Holds the current rank-unlock window. A new unlock destroys the old window before building
	/// the next one.
	/// </summary>
	private GameObject m_rankLimitWindow;

    private GameObject m_layCoinTips;

	 /// <summary>
	 /// Guards against building a second synthesis tip while one is still open.
	 /// </summary>
	 private GameObject m_syntheEnableTipPanel;

	/// <summary>
	/// While false, OnApplicationQuit cancels the platform quit and toggles the exit box instead.
	/// Awake resets it to false.
	/// </summary>
	public static bool s_isQuit;

    public static MiscGUITips instance
    {
        get
        {
            return s_instance;
        }
    }

	void Awake ()
    {
        // Stored before any other setup, so code reached through instance during the rest of Awake
        // already sees this component.
        s_instance = this;
		
		m_foundationUIAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        m_miscUIAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Misc);
		
		// Only the stop-fire sprite is built up front. The other tips are created when shown.
		m_stopFire = NGUIComponentFactory.createSprite<UISprite>(NGUIPanelObjects.s_bottomPanel, "stop firing", m_foundationUIAtlas, "stop firing", new Vector3(0, 160, 1), UIWidget.Pivot.Center, true);
		m_stopFireTween = m_stopFire.AddComponent<TweenAlpha>();
		// The tween is disabled and the sprite hidden so that nothing plays until ShowStopFire
		// sets from/to and calls Play.
		m_stopFireTween.enabled = false;
		m_stopFire.SetActive(false);

        m_cursorTex = null;
        s_isQuit = false;
	}

    void Start() 
    {
        // Applies the default cursor on the first frame. This loads m_cursorTex through the
        // resource manager.
        SetGameCursor();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape goes through GameLogicUtil.QuitGame with false. What that flag selects is
            // decided in GameLogicUtil.
            GameLogicUtil.QuitGame(false);
        }
    }

    void OnApplicationQuit()
    {
        // A quit request while s_isQuit is false is cancelled and turned into a toggle of the exit
        // box. A second request while the box is open therefore closes it.
        if (s_isQuit == false)
        {
            Application.CancelQuit();
            toggleExitGameMsgBox();
        }
    }

	/// <summary>
	/// Sets WeaponManager.StopFire before any early return, so the flag is raised even when the
	/// banner is already up. A time above 1 schedules an automatic hide. The default -1, or any
	/// value up to 1, leaves the banner until HideStopFire is called. Example: ShowStopFire(3)
	/// fades the banner in, and 3 seconds later hideStopFire calls HideStopFire.
	/// </summary>
	public void ShowStopFire(float time = -1)
	{
        WeaponManager.StopFire = true;

		// Cancels a pending deactivation from HideStopFire, so a fade-out in progress cannot hide
		// a banner that is being shown again. Stopping by name works because Unity matches
		// coroutines started with the same string.
		StopCoroutine("waitToStop");
		// Returns early when the banner is active and already fading in or shown. This path starts
		// no new timer, and an earlier hideStopFire timer keeps running.
		if(m_stopFire.activeSelf && m_stopFireTween.to == 1)
			return;
		
		m_stopFire.SetActive(true);
		m_stopFireTween.from = 0;
		m_stopFireTween.to = 1;
		// Reset rewinds the tween to its new from value before Play, so each show starts from
		// alpha 0.
		m_stopFireTween.Reset();
		m_stopFireTween.Play(true);
		
		if(time > 1)
			StartCoroutine("hideStopFire", time);
	}

	IEnumerator hideStopFire(float t)
	{
		yield return new WaitForSeconds(t);
		HideStopFire();
	}
	
	/// <summary>
	/// Clears the fire flag and cancels any pending automatic hide, then fades the banner out only
	/// if it is active.
	/// </summary>
	public void HideStopFire()
	{
        WeaponManager.StopFire = false;
		StopCoroutine("hideStopFire");

		if(!m_stopFire.activeSelf)
			return;
		
		m_stopFireTween.from = 1;
		m_stopFireTween.to = 0;
		m_stopFireTween.Reset();
		m_stopFireTween.Play(true);
		
		// waitToStop deactivates the sprite one second later, whatever duration the tween uses.
		StartCoroutine("waitToStop");
	}
	
	IEnumerator waitToStop()
	{
		yield return new WaitForSeconds(1);
		m_stopFire.SetActive(false);
	}

	/// <summary>
	/// Each call creates a new sprite under the center panel. After time seconds the coroutine
	/// fades it out and destroys it one second later.
	/// </summary>
	public void ShowDesktopInit(float time)
	{
		m_desktopInit = NGUIComponentFactory.createSprite<UISprite>(NGUIPanelObjects.s_centerPanel, "desktopInit", m_foundationUIAtlas, "desktopInitial", Vector3.zero, UIWidget.Pivot.Center, true);
		StartCoroutine("waitToStopDesktopInit", time);
	}
	
	IEnumerator waitToStopDesktopInit(float time)
	{
		yield return new WaitForSeconds(time);
		// The fade component is added only when the delay ends, so the sprite stays fully opaque
		// until then.
		TweenAlpha tweenA = m_desktopInit.AddComponent<TweenAlpha>();
		
		tweenA.from = 1;
		tweenA.to = 0;
		tweenA.Reset();
		tweenA.Play(true);
		
		Destroy(m_desktopInit, 1);
	}
	
	/// <summary>
	/// If the animation resource is not loaded yet, this starts a load with this component as
	/// subscriber and returns. onLoadEnd then calls ShowLevelUp again, and getResource should then
	/// return the object.
	/// </summary>
	public void ShowLevelUp()
	{
        object resource = GameKernalObjects.resourceManager.getResource((int)ResourcesID.resLevelUpAni);
        ResourceItem item = GameKernalObjects.getResourceItem((int)ResourcesID.resLevelUpAni);
        if (resource == null)
        {
            GameKernalObjects.resourceManager.load(item, this);
            return;
        }

        UIAtlas atlas = null;
        GameObject prefab = null;

        // In packed mode the resource manager hands back an AssetBundle, so the prefab is its
        // mainAsset. Otherwise the cached object is the prefab itself.
        if (Com.USE_PACK)
            prefab = (GameObject)((AssetBundle)resource).mainAsset;
        else
            prefab = (GameObject)resource;

        // The frame atlas comes from the loaded prefab. If it carries no UIAtlas, the frame
        // animation is skipped but the halo, the sound and the scaling still play.
        atlas = prefab.GetComponent<UIAtlas>();


        AudioManager.instance.PlayAudio("levelUp.ogg");
		
		GameObject obj = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "LevelUpPanel", Vector3.zero);

		GameObject sprite;
		// The halo spins 0 to 360 degrees over 5 seconds. onFinishedTweenAngles restarts it, so it
		// loops until the panel is destroyed.
		sprite = NGUIComponentFactory.createSprite<UISprite>(obj, "levelUpBg", m_foundationUIAtlas, "green_halo", new Vector3(0, -100, 3), UIWidget.Pivot.Center, true);
		TweenEulerAngles tweenA = sprite.AddComponent<TweenEulerAngles>();
		
		tweenA.from = new Vector3(0, 0, 0);
		tweenA.to = new Vector3(0, 0, 360);
		tweenA.duration = 5;
		tweenA.onFinishedAndDisabled = onFinishedTweenAngles;


        if (atlas != null)
        {
            NGUIComponentFactory.createSpriteAni(obj, "01", new Vector3(200, 157, 1), new Vector3(0, -100, 1), atlas, 24);
		}
		
		// The whole panel scales from 0.5 to 1.5 in 0.5 s. Then onFinishedLevelUpAppear0 settles
		// it back to 1 in 0.5 s. Then WaitToFinishedLevelUp waits 2 s, fades it, and destroys it 1
		// s later, about 4 seconds in total.
		TweenScale tweenS = obj.AddComponent<TweenScale>();
		
		tweenS.from = new Vector3(0.5f, 0.5f, 1);
		tweenS.to = new Vector3(1.5f, 1.5f, 1.5f);
		tweenS.duration = 0.5f;
		tweenS.onFinishedAndDisabled = onFinishedLevelUpAppear0;
	}
	
	void onFinishedTweenAngles(UITweener tween)
    {
        // Reset then Play restarts the same tween from its from value. This is what turns the
        // single rotation into a loop.
        tween.Reset();
        tween.Play(true);
	}
	
	void onFinishedLevelUpAppear0(UITweener tween)
	{
		// A new TweenScale is added instead of reusing the finished one, so the panel ends up
		// carrying two scale tweens.
		TweenScale tweenS = tween.gameObject.AddComponent<TweenScale>();
		
		tweenS.from = new Vector3(1.5f, 1.5f, 1.5f);
		tweenS.to = new Vector3(1, 1, 1);
		tweenS.duration = 0.5f;
		tweenS.onFinishedAndDisabled = onFinishedLevelUpAppear1;
	}
	
	void onFinishedLevelUpAppear1(UITweener tween)
	{
		StartCoroutine(WaitToFinishedLevelUp(tween.gameObject));
	}
	
	IEnumerator WaitToFinishedLevelUp(GameObject obj)
	{
		yield return new WaitForSeconds(2);
		// The fade uses the TweenAlpha defaults for duration. The object is destroyed after a
		// fixed extra second.
		TweenAlpha ta = obj.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		yield return new WaitForSeconds(1);
		Destroy(obj);
        // After the effect is gone, and only when cellScore equals 10, the local player's rank is
        // derived from game experience and the matching unlock window is shown.
        if (GameStatics.instance.cellScore == 10)
        {
            PlayerInfo player = GameStatics.instance.getLocalPlayer();
            if (player != null)
            {
                int rank = LevelConstraint.instance.getLevelByExp(player.gameExp);
                showRankDeblockingWindow(rank);
            }
        }
	}

	/// <summary>
	/// Places a small sprite on the parent of the player's header sprite and slides it up 15 units.
	/// When the slide finishes, onFinishedTtpLevelUp starts a 2 s wait, a fade, and destruction 1 s
	/// later.
	/// </summary>
	public void ShowTablePlayerLevelUp(TablePlayerPanel tpp)
	{
		Com.Assert(tpp != null, "tpp == null");
		Com.Assert(tpp.headerSprite != null, "headerSprite == null");
		Com.Assert(tpp.headerSprite.transform.parent != null, "parent == null");
		
		if(tpp ==null)
			return;
		
		GameObject obj = NGUIComponentFactory.createSprite<UISprite>(tpp.headerSprite.transform.parent.gameObject, "TabelPlayerLU", m_foundationUIAtlas, "levelupOther", Vector3.zero, UIWidget.Pivot.TopLeft, true);
		TweenPosition tween = obj.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, 0, -1);
		tween.to = new Vector3(0, 15, -1);
		tween.onFinishedAndDisabled = onFinishedTtpLevelUp;
        AudioManager.instance.PlayAudio("levelUp.ogg");
	}
	
	void onFinishedTtpLevelUpAppear(UITweener tween)
	{
		TweenAlpha ta = tween.gameObject.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		ta.onFinishedAndDisabled = onFinishedTtpLevelUp;
	}
	
	void onFinishedTtpLevelUp(UITweener tween)
	{
		StartCoroutine("WaitToDestroyTppLevelUp", tween.gameObject);
	}
	
	IEnumerator WaitToDestroyTppLevelUp(GameObject obj)
	{
		yield return new WaitForSeconds(2);
		TweenAlpha ta = obj.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		Destroy(obj, 1);			
	}
	
	/// <summary>
	/// The tip fades in, then after 2 s the same tween is reversed. The object is destroyed one
	/// second after that.
	/// </summary>
	public void ShowSpecialAttackTips()
	{
		GameObject obj = NGUIComponentFactory.createSprite<UISprite>(NGUIPanelObjects.s_bottomPanel, "finishSpeAttack", m_foundationUIAtlas, "finishSpeAttack", new Vector3(280, 60, 3), UIWidget.Pivot.Center, true);
		
		TweenAlpha ta = obj.AddComponent<TweenAlpha>();
		ta.from = 0;
		ta.to = 1;
		
		StartCoroutine("WaitToDesSpeAttTips", ta);
	}
	
	IEnumerator WaitToDesSpeAttTips(TweenAlpha ta)
	{
		yield return new WaitForSeconds(2);
		// Reuses the existing TweenAlpha. Swapping from/to and calling Reset is needed so that
		// Play starts the fade-out from full opacity.
		ta.from = 1;
		ta.to = 0;
		ta.Reset();
		ta.Play(true);
		
		yield return new WaitForSeconds(1);
		Destroy(ta.gameObject);			
	}
	
	/// <summary>
	/// The highlight fades in over 0.5 s, and each finish swaps from/to and replays, so it blinks.
	/// Destroy after 3 s ends it after about six half-cycles.
	/// </summary>
	public void ShowJackpotChange()
	{
		GameObject obj = NGUIComponentFactory.createSprite<UISprite>(NGUIPanelObjects.s_bottomPanel, "jackpotHighLight", m_foundationUIAtlas, "jackpotHighLight", new Vector3(-139.9985f, 17.17807f, 2), UIWidget.Pivot.Center, true);
		TweenAlpha ta = obj.AddComponent<TweenAlpha>();
		ta.from = 0;
		ta.to = 1;
		ta.duration = 0.5f;
		ta.onFinishedAndDisabled = onFinishedJackpotChangeAlpha;

        Destroy(obj, 3);
	}
	
	void onFinishedJackpotChangeAlpha(UITweener tween)
	{
		// The cast holds because only ShowJackpotChange registers this callback, and it does so on
		// a TweenAlpha.
		TweenAlpha ta = (TweenAlpha)tween;
		float tmp = ta.from;
		
		ta.from = ta.to;
		ta.to = tmp;
		ta.Reset();
		ta.Play(true);
	}
		
	void OnDestroy() 
	{
		// The stop-fire sprite is parented to the bottom panel, not to this object, so it has to
		// be destroyed explicitly.
		Destroy(m_stopFire);		
	}
	
	/// <summary>
	/// Shows the pointer and applies the cached default cursor with its hotspot at the texture's
	/// top-left corner, drawn in software. The texture is fetched once and then kept. A null result
	/// only logs an error.
	/// </summary>
	public void SetGameCursor()
	{
		Screen.showCursor = true;

        if (m_cursorTex == null)
        {
            // Packed mode caches the bundle, raw mode the texture itself.
            object resource = GameKernalObjects.resourceManager.getResource((int)ResourcesID.texCommonCursor);
            m_cursorTex = Com.USE_PACK ? (Texture2D)((AssetBundle)resource).mainAsset : (Texture2D)resource;
        }

        if (m_cursorTex != null)
        {
            Cursor.SetCursor(m_cursorTex, Vector2.zero, CursorMode.ForceSoftware);
        }
        else
        {
            Debug.LogError("cursorTex == null");
        }
	}

    /// <summary>
    /// Same flow as SetGameCursor but with a separate cache and resource ID, so switching back and
    /// forth does not reload either texture.
    /// </summary>
    public void SetLotteryCursor()
    {
        Screen.showCursor = true;

        if (m_lotteryCursorTex == null)
        {
            // Packed mode caches the bundle, raw mode the texture itself.
            object resource = GameKernalObjects.resourceManager.getResource((int)ResourcesID.texLotteryCommonCursor);
            m_lotteryCursorTex = Com.USE_PACK ? (Texture2D)((AssetBundle)resource).mainAsset : (Texture2D)resource;
        }

        if (m_lotteryCursorTex != null)
        {
            Cursor.SetCursor(m_lotteryCursorTex, Vector2.zero, CursorMode.ForceSoftware);
        }
        else
        {
            Debug.LogError("cursorTex == null");
        }
    }


    public void SetNormalCursor()
    {
        // Uses CursorMode.Auto and does not reload. It relies on SetGameCursor having filled
        // m_cursorTex. With a null texture, Unity's SetCursor restores the system cursor.
        Cursor.SetCursor(m_cursorTex, Vector2.zero, CursorMode.Auto);
    }


    /// <summary>
    /// UnityEngine.Object overloads ==, so once a panel destroyed by a button handler has been torn
    /// down, the field compares as null and this returns false.
    /// </summary>
    public bool IsEixtGameTipsActive()
    {
        if (m_exitGamePanel != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// With the box open, this destroys it, clears the field, releases the mouse and returns.
    /// Otherwise it captures the mouse and builds the panel with a close button and quit, cash-out
    /// and cancel buttons. All handlers except quit release the mouse.
    /// </summary>
    public void toggleExitGameMsgBox()
    {
        if (m_exitGamePanel != null)
        {
            Destroy(m_exitGamePanel);
            m_exitGamePanel = null;

            GameLogicUtil.ReleaseMouse();

            return;
        }

        GameLogicUtil.AddMouse();

        UIAtlas foundationAtlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;

        m_exitGamePanel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "IsExitGamePanel", new Vector3(0, 0, -200));

        NGUIComponentFactory.createSprite<UISprite>(m_exitGamePanel, "exitGame", foundationAtlas, "quitTipsBg", new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);

        GameObject btnClose = NGUIComponentFactory.createButton(m_exitGamePanel, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose", new Vector3(26f, 27f, 1f), new Vector3(135.8523f, 77.70806f, -1f), true);
        ButtonBaseBehaviour_mono btnCloseBhMono = btnClose.AddComponent<ButtonBaseBehaviour_mono>();
        btnCloseBhMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();

            if (m_exitGamePanel != null)
            {
                Destroy(m_exitGamePanel);
            }
        };

        GameObject btnQuit = NGUIComponentFactory.createButton(m_exitGamePanel, "btnQuit", foundationAtlas, "btnQuit", new Vector3(87, 36, 1), new Vector3(-106.6316f, -57.08514f, -1), true);
        ButtonBaseBehaviour_mono quitMono = btnQuit.AddComponent<ButtonBaseBehaviour_mono>();
        
        // Quitting passes true to QuitGame and does not release the mouse or destroy the panel
        // here.
        quitMono.clickHander = delegate(GameObject target)
        {
			GameLogicUtil.QuitGame(true);            
        };

        GameObject btnBalanceQuit = NGUIComponentFactory.createButton(m_exitGamePanel, "btnBalanceQuit", foundationAtlas, "balanceQuit", new Vector3(105, 41, 1), new Vector3(-1.428247f, -57.08514f, -1), true);
        ButtonBaseBehaviour_mono cashOutMono = btnBalanceQuit.AddComponent<ButtonBaseBehaviour_mono>();

        cashOutMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();

            // Triggers the balance handler with no target before the box is removed.
            GameKernalObjects.s_guiImplMgr.onBtnBalanceClick(null);
            if (m_exitGamePanel != null)
            {
                Destroy(m_exitGamePanel);
            }
        };

        GameObject btnCancel = NGUIComponentFactory.createButton(m_exitGamePanel, "btnCancel", foundationAtlas, "btnCancel", new Vector3(87, 36, 1), new Vector3(106.3283f, -57.08514f, -1), true);
        ButtonBaseBehaviour_mono cancelMono = btnCancel.AddComponent<ButtonBaseBehaviour_mono>();
        cancelMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();
            if (m_exitGamePanel != null)
            {
                Destroy(m_exitGamePanel);

            }
        };
    }

    /// <summary>
    /// Builds a new notice each call. Both buttons are children of the panel, so destroying
    /// target.transform.parent removes the whole notice immediately. The amount is drawn as digit
    /// sprites by showGoldCoin.
    /// </summary>
    public void ShowLevelupPresentTips(int goldcoin)
    {
        GameLogicUtil.AddMouse();

        UIAtlas foundationAtlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;

        GameObject panel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "LevelupPresentPanel", new Vector3(0, 0, 3));
        NGUIComponentFactory.createSprite<UISprite>(panel, "levelUpGiftTips", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "levelUpGiftTips", new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);

        GameObject btnClose = NGUIComponentFactory.createButton(panel, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose", new Vector3(26f, 27f, 1f), new Vector3(114.8796f, 58.50717f, -1f), true);
        ButtonBaseBehaviour_mono btnCloseBhMono = btnClose.AddComponent<ButtonBaseBehaviour_mono>();
        btnCloseBhMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();
            DestroyImmediate(target.transform.parent.gameObject);
        };

        GameObject btnConfrim = NGUIComponentFactory.createButton(panel, "btnConfrim", foundationAtlas, "confirmBtn", new Vector3(93, 41, 1), new Vector3(-0.7406378f, -53.35264f, -1), true);
        ButtonBaseBehaviour_mono confirmMono = btnConfrim.AddComponent<ButtonBaseBehaviour_mono>();

        confirmMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();
            DestroyImmediate(target.transform.parent.gameObject);
        };
      
        showGoldCoin(goldcoin, panel, new Vector3(8.69997f, 20.27997f, -1f));
    }

    /// <summary>
    /// Shown only while TipsConfig.mAddedJackpot is true. The do-not-show checkbox starts unticked
    /// on this path. Ticking it sets the flag false, so later calls return at the first check.
    /// </summary>
    public void ShowAddJackpotTips(int goldcoin)
    {
        if (!TipsConfig.instance.mAddedJackpot)
        {
            return;
        }

        GameLogicUtil.AddMouse();

        UIAtlas foundationAtlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;

        GameObject panel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "addJackpotPanel", new Vector3(0, 0, 3));
        NGUIComponentFactory.createSprite<UISprite>(panel, "addJackpotBg", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "addJackpotBg", new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
        GameObject btnClose = NGUIComponentFactory.createButton(panel, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose", new Vector3(26f, 27f, 1f), new Vector3(137.4396f, 58.50717f, -1f), true);
        ButtonBaseBehaviour_mono btnCloseBhMono = btnClose.AddComponent<ButtonBaseBehaviour_mono>();

        btnCloseBhMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();
            DestroyImmediate(target.transform.parent.gameObject);
        };

        UICheckbox doNotShow = NGUIComponentFactory.createCheckBox(panel, "doNotShow", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "checkBoxBg", "checkBoxMark", GlobalFont.font, string.Empty, new Vector3(-125.7639f, -57.47155f, -1f)).GetComponent<UICheckbox>();
        doNotShow.Set(!TipsConfig.instance.mAddedJackpot);
        doNotShow.onStateChange = delegate(bool state)
        {
            TipsConfig.instance.mAddedJackpot = !state;
        };

        GameObject btnConfrim = NGUIComponentFactory.createButton(panel, "btnConfrim", foundationAtlas, "confirmBtn", new Vector3(93, 41, 1), new Vector3(0, -57.11263f, -1), true);
        ButtonBaseBehaviour_mono confirmMono = btnConfrim.AddComponent<ButtonBaseBehaviour_mono>();

        confirmMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();
            DestroyImmediate(target.transform.parent.gameObject);
        };

        showGoldCoin(goldcoin, panel, new Vector3(27.75998f, 9.399999f, -1f));
    }

    /// <summary>
    /// Draws count right to left, one sprite per decimal digit, spaced 19 units apart and ending at
    /// endpos. Example: count 305 with endpos.x 8.7 gives 3 digits. Digit 5 goes at x 8.7 named
    /// num3, digit 0 at x -10.3 named num2, and digit 3 at x -29.3 named num1, with sprite names
    /// built as notice plus the digit.
    /// </summary>
    void showGoldCoin(int count, GameObject panel, Vector3 endpos)
    {
        int digitNum = MathUtils.GetNumDigits(count);
        int fontInterval = 19;
        for (int iter = 0; iter < digitNum; ++iter)
        {
            int digit = count % 10;
            NGUIComponentFactory.createSprite<UISprite>(panel, "num" + (digitNum - iter).ToString(), GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "notice" + digit.ToString(),
                new Vector3(endpos.x - (fontInterval * iter), endpos.y, endpos.z), UIWidget.Pivot.Center, true);
            count /= 10;
        }
    }
    
    
    /// <summary>
    /// Ranks one, two, four and five get the animal window, and rank three gets the scratch-card
    /// window. Any other value shows nothing.
    /// </summary>
    void showRankDeblockingWindow(int rank)
    {
        switch (rank)
        {
            case (int)UserRank.one:
            case (int)UserRank.two:
            case (int)UserRank.four:
            case (int)UserRank.five:
                deBlockingAnimal(rank);
                break;

            case (int)UserRank.three:
                deBlockingScratchCard();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Replaces any open rank window with a fixed-layout panel of sprites and text labels. The
    /// confirm button is created last because createConfirmBtn attaches to m_rankLimitWindow and
    /// starts the window's fade-in.
    /// </summary>
    void deBlockingScratchCard()
    {
        if (m_rankLimitWindow != null)
        {
            Destroy(m_rankLimitWindow);
        }

        m_rankLimitWindow = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "rankDeblockingPanel", new Vector3(0, 0, -3));

        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "winBg", m_miscUIAtlas, "background", new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "scratchCardDeblockedBg", m_miscUIAtlas, "guaguaLeTitleBg", new Vector3(-98.81998f, 137.848f, 0), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "rank5WillDeblockBg", m_miscUIAtlas, "rankLimitTitleBg", new Vector3(-120.28f, -90.53598f, 0), UIWidget.Pivot.Center, true);

        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "scratchCard", m_miscUIAtlas, "guaguaLePanel", new Vector3(-92.82999f, 28.04801f, 0), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "introBg", m_miscUIAtlas, "introBg", new Vector3(85.97398f, 24.108f, 0), UIWidget.Pivot.Center, true);

        UILabel lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "scratchCardTitle", GlobalFont.font, new Vector3(-107.604f, 139.446f, -1), 0, UIWidget.Pivot.Center, 18, 0xffffffff, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
        lab.text = "解锁功能<刮刮乐>";

        lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "introLab", GlobalFont.font, new Vector3(8.783798f, 25.254f, -1), 0, UIWidget.Pivot.Left, 22, 0xffffff00, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
        lab.text = "小游戏位于界面右下\n角,右边刮奖区与左\n边目标区有相同动物\n即可中奖！\n每10000金币即\n可进行一次刮奖,\n3000万金币大奖\n等你拿！";

        lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "willDeblockTitle", GlobalFont.font, new Vector3(-130.6622f, -88.93798f, -1), 0, UIWidget.Pivot.Center, 18, 0xffffffff, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
        lab.text = "等级4将解锁";

        lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "willDeblockTitle", GlobalFont.font, new Vector3(-6.588203f, -119.6819f, -1), 0, UIWidget.Pivot.Center, 22, 0xffffff00, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
        lab.text = "淘气猴、贱贱鸡。击杀可获得5号礼盒。";

		
        createConfirmBtn();
    }

    /// <summary>
    /// Builds the shared frame and titles, then delegates the animal view and gift box to
    /// rank-specific helpers. The will-unlock label is added only below rank five, and its text
    /// uses the rank value plus one.
    /// </summary>
    void deBlockingAnimal(int rank)
    {
        if (m_rankLimitWindow != null)
        {
            Destroy(m_rankLimitWindow);
        }

        m_rankLimitWindow = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "rankDeblockingPanel", new Vector3(0, 0, -3));

        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "winBg", m_miscUIAtlas, "background", new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "animalDeblockedTitleBg", m_miscUIAtlas, "aniTitleBg", new Vector3(-139.126f, 137.5f, 0), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "giftBoxTitleBg", m_miscUIAtlas, "titleBg", new Vector3(-0.4579828f, -3.452044f, 0), UIWidget.Pivot.Center, true);
        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "giftBoxTitleTxtBg", m_miscUIAtlas, "giftBoxTitleBg", new Vector3(-113.912f, -1.561998f, 0), UIWidget.Pivot.Center, true);


        UILabel lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "giftBoxTitle", GlobalFont.font, new Vector3(-140.544f, 139.446f, -1), 0, UIWidget.Pivot.Center, 18, 0xffffffff, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
        lab.text = "解锁动物";
        lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "giftBoxTitle", GlobalFont.font, new Vector3(-118.584f, 1.097848f, -1), 0, UIWidget.Pivot.Center, 18, 0xffffffff, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
        lab.text = "击杀可获得礼盒";

        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "rankWillDeblockBg", m_miscUIAtlas, "rankLimitTitleBg", new Vector3(-120.28f, -90.53598f, 0), UIWidget.Pivot.Center, true);

        if (rank < (int)UserRank.five)
        {
            lab = NGUIComponentFactory.createLabel(m_rankLimitWindow, "willDeblockTitle", GlobalFont.font, new Vector3(-130.6622f, -88.93798f, -1), 0, UIWidget.Pivot.Center, 18, 0xffffffff, UILabel.Effect.None, 0xffed374c, true).GetComponent<UILabel>();
            lab.text = string.Format("等级{0}将解锁", rank + 1);
        }


        createAnimal(rank);
        crateGiftBox(rank);
        createConfirmBtn();
    }

    /// <summary>
    /// Captures the mouse while the window is open. The button's parent is m_rankLimitWindow, so
    /// the handler removes the whole window. Alpha is forced to 0 before the fade so the window
    /// does not appear at full opacity for a frame.
    /// </summary>
    void createConfirmBtn()
    {
        GameObject confirmBtn = NGUIComponentFactory.createButton(m_rankLimitWindow, "confirmBtn", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "confirmBtn", new Vector3(93, 41, 1), new Vector3(0, -168.48f, 0), true);
        GameLogicUtil.AddMouse();
        ButtonBaseBehaviour_mono confirmMono = confirmBtn.AddComponent<ButtonBaseBehaviour_mono>();

        confirmMono.clickHander = delegate(GameObject target)
        {
            GameLogicUtil.ReleaseMouse();
            if (target != null)
            {
                Destroy(target.transform.parent.gameObject);
            }
        };

        TweenAlpha animTa = m_rankLimitWindow.AddComponent<TweenAlpha>();
        animTa.alpha = 0;
        animTa.from = 0;
        animTa.to = 1f;
        animTa.Reset();
        animTa.Play(true);

    }

    /// <summary>
    /// Picks an intro sprite from the help atlas, a panel position and a clip rectangle for the
    /// rank. Ranks one and four share one layout, and ranks two and five share another. Any other
    /// rank returns before anything is created.
    /// </summary>
    void createAnimal(int rank)
    {
        string spriteName = string.Empty;
        string detail = string.Empty;
        Vector4 clipRange;
        Vector3 panelPos;

        switch (rank)
        {
            case (int)UserRank.one:
                spriteName = "animalIntro2";
                panelPos = new Vector3(-6.588f, 28.548f, -1);
                clipRange = new Vector4(0, 45.5f, 416.5f, 181.14f);
                detail = "滑稽马、尖角羊。击杀可获得4号礼盒。";
                break;

            case (int)UserRank.two:
                spriteName = "animalIntro2";
                panelPos = new Vector3(-6.587999f, 163.602f, -1);
                clipRange = new Vector4(0, -114.8f, 430.6f, 147.98f);
                detail = string.Empty;
                break;

            case (int)UserRank.four:
                spriteName = "animalIntro3";
                panelPos = new Vector3(-6.588f, 35.136f, -1);
                clipRange = new Vector4(0, 45.5f, 416.5f, 181.14f);
                detail = "凶恶狗、大耳猪。击杀可获得6号礼盒。";
                break;

            case (int)UserRank.five:
                spriteName = "animalIntro3";
                panelPos = new Vector3(-6.587999f, 163.602f, -1);
                clipRange = new Vector4(0, -114.8f, 430.6f, 147.98f);
                detail = string.Empty;
                break;

            default:
                return;
        }

        UIPanel animPanel = NGUIComponentFactory.createPanel(m_rankLimitWindow, "animPanel", panelPos).GetComponent<UIPanel>();
        animPanel.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
        // Soft clipping to clipRange, read by NGUI as centre x, y and width, height, shows only
        // the slice of the intro sprite that belongs to this rank.
        animPanel.clipping = UIDrawCall.Clipping.SoftClip;
        animPanel.clipRange = clipRange;
        animPanel.clipSoftness = Vector2.one;
        NGUIComponentFactory.createSprite<UISprite>(animPanel.gameObject, "animalSprite", SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Help), spriteName, new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);

        // Rank two shows a scratch-card sprite in place of the detail text. Of the other ranks,
        // only those below five get the detail label, which has text only for ranks one and four.
        if (rank == (int)UserRank.two)
        {
            NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "scratchCard", m_miscUIAtlas, "guaguaLe", new Vector3(-120.28f, -125.038f, 0), UIWidget.Pivot.Center, true);
        }
        else
        {
            if (rank < (int)UserRank.five)
            {
                GameObject willDeblockInfo = NGUIComponentFactory.createLabel(m_rankLimitWindow, "willDeblockInfo", GlobalFont.font, new Vector3(-6.588203f, -119.6819f, -1), 0, UIWidget.Pivot.Center, 22, 0xffffff00, UILabel.Effect.None, 0xffed374c, true);
                UILabel label = willDeblockInfo.GetComponent<UILabel>();
                label.text = detail;
            }
        }
    }


    /// <summary>
    /// Maps each animal-unlock rank to its gift-box sprite in the balance atlas at a fixed spot.
    /// Unknown ranks add nothing.
    /// </summary>
    void crateGiftBox(int rank)
    {
        string spriteName = string.Empty;

        switch (rank)
        {
            case (int)UserRank.one:
                spriteName = "giftBox3";
                break;

            case (int)UserRank.two:
                spriteName = "giftBox4";
                break;

            case (int)UserRank.four:
                spriteName = "giftBox5";
                break;

            case (int)UserRank.five:
                spriteName = "giftBox6";
                break;

            default:
                return;
        }

        NGUIComponentFactory.createSprite<UISprite>(m_rankLimitWindow, "giftBox", GameKernalObjects.s_guiImplMgr.m_balanceUIAtlas, spriteName, new Vector3(-151.8485f, -39.29401f, -1), UIWidget.Pivot.Center, true);

    }

    /// <summary>
    /// Each true call creates a new label and stores it in m_layCoinTips. A false call destroys
    /// whichever label is currently stored.
    /// </summary>
    public void SetLayCoinTipsVisibility(bool visible)
    {
        if (visible)
        {
            m_layCoinTips = NGUIComponentFactory.createLabel(NGUIPanelObjects.s_centerPanel, "layCoinTips", GlobalFont.font, new Vector3(0, -231.6601f, 0), 0, UIWidget.Pivot.Center, 22, 0xffffff00, UILabel.Effect.None, 0xffed374c, true);
            UILabel label = m_layCoinTips.GetComponent<UILabel>();
            label.text = "正在进行铺币,请耐心等待...";
        }
        else
        {
            if (m_layCoinTips != null)
            {
                Destroy(m_layCoinTips);
            }
        }
    }

    /// <summary>
    /// Acts only while TipsConfig.mFtSyntheEnable is true and clears the flag first, so the tip is
    /// shown at most once for each time the flag is set. The synthesis button closes the tip and
    /// opens the cornucopia view. The confirm button closes it and starts the button-blink
    /// coroutine.
    /// </summary>
    public void SyntheModuleEnableTip()
    {
        if (TipsConfig.instance.mFtSyntheEnable)
        {
            TipsConfig.instance.mFtSyntheEnable = false;
            if (m_syntheEnableTipPanel != null)
            {
                return;
            }

            GameLogicUtil.AddMouse();

            UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Misc);

            m_syntheEnableTipPanel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_centerPanel, "syntheEnableTipPanel", new Vector3(-8.303997f, 66.43191f, -3));

            NGUIComponentFactory.createSprite<UISprite>(m_syntheEnableTipPanel, "syntheFirstTips", atlas, "syntheFirstTips", new Vector3(0, 0, 0), UIWidget.Pivot.Center, true);
            GameObject go = NGUIComponentFactory.createButton(m_syntheEnableTipPanel, "syntheBtn", atlas, "syntheBtn", new Vector3(67f, 54f, 1f), new Vector3(13.84f, -164.696f, 0f), true);
            ButtonBaseBehaviour_mono bhMono = go.AddComponent<ButtonBaseBehaviour_mono>();

            bhMono.clickHander = delegate(GameObject target)
            {
                if (m_syntheEnableTipPanel != null)
                {
                    GameLogicUtil.ReleaseMouse();
                    Destroy(m_syntheEnableTipPanel);
                    GameKernalObjects.s_guiImplMgr.m_cornucopiaView.show();
                }
            };

            go = NGUIComponentFactory.createButton(m_syntheEnableTipPanel, "confirmBtn", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "confirmBtn", new Vector3(107, 46, 1), new Vector3(0, -218.6721f, 0), true);
            bhMono = go.AddComponent<ButtonBaseBehaviour_mono>();

            bhMono.clickHander = delegate(GameObject target)
            {
                if (m_syntheEnableTipPanel != null)
                {
                    GameLogicUtil.ReleaseMouse();
                    Destroy(m_syntheEnableTipPanel);

                    StartCoroutine("syntheBtnAni");
                }
            };
        }
    }

    /// <summary>
    /// Finds the compose button by its GameObject name and alternates it between invalid and valid
    /// states 20 times, 0.5 s apart, for about 10 seconds, starting with invalid. It finishes in
    /// the valid state. If the object or its UIImageButton is missing, nothing happens.
    /// </summary>
    IEnumerator syntheBtnAni()
    {
        bool bflag = true;
        int count = 0;
        GameObject obj = GameObject.Find("Image Button (compose)");
        if(null != obj){
            UIImageButton syntheBtn = obj.GetComponent<UIImageButton>();
            if (syntheBtn != null)
            {
                while (count < 20)
                {
                    count++;
                    if (bflag)
                    {
                        UnityUtils.SetImageButtonInvalid(syntheBtn, "compose1");
                    }
                    else
                    {
                        UnityUtils.SetImageButtonValid(syntheBtn, "compose", "compose1", "compose2");

                    }
                    yield return new WaitForSeconds(0.5f);
                        bflag = !bflag;

                }
                UnityUtils.SetImageButtonValid(syntheBtn, "compose", "compose1", "compose2");
            }
        }

    }

    #region IResourceLoadSubscriber 成员
    /// <summary>
    /// Both completion overloads route back to ShowLevelUp only for the level-up animation
    /// resource. Any other item is ignored.
    /// </summary>
    public void onLoadEnd(ResourceItem item, AssetBundle bundle)
    {
        if (item.id == (int)ResourcesID.resLevelUpAni)
        {
            ShowLevelUp();
        }
    }

    public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
    {
        if (item.id == (int)ResourcesID.resLevelUpAni)
        {
            ShowLevelUp();
        }
    }

    /// <summary>
    /// Raw-byte loads, errors, progress and start notices are ignored, so a failed level-up load
    /// shows nothing.
    /// </summary>
    public void onLoadEnd(ResourceItem item, byte[] fileRawBytes)
    {
    }

    public void onLoadError(ResourceItem item, string error)
    {
    }

    public void onLoadProgress(ResourceItem item, float progress)
    {
    }

    public void onLoadStart(ResourceItem item)
    {
    }
    #endregion
   
}
