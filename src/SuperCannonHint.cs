/*
 * Shows the super cannon notice. OnInit builds a hidden panel with a pulsing aperture, a colour
 * disc, a spinning label and ten digit sprites, and must run before OnEnter. OnEnter runs the
 * appear, stay and disAppear coroutines in turn, by name, while a parallel coroutine counts down
 * digits. The background fade's finish callback keeps the aperture pulsing until m_isFinish is set
 * or the weapon changes. OnForceStop cuts the stay short through wait, and both paths end in
 * disAppear, which reports back through SmallGameHintMgr.CurHintFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuperCannonHint : Ihint
{
    private GameObject m_cannonPanel; //add a independency panel.
    public GameObject m_background; //black aperture, is rectangle shape cube
    public GameObject m_foreground = null; // the colorful aperture, is disk shape cube.
    private GameObject m_hintPanel;
    private TweenAlpha m_bgFading; //background alpha tween
    private TweenAlpha m_foreFading; //foreground alpha tween
    private TweenScale m_bgScale; //background scale tween.
    private SmallGameHintMgr m_mgr;
    /// <summary>
    /// Total notice length in seconds as passed to OnEnter; every coroutine wait is derived from
    /// it.
    /// </summary>
    private float m_stayTime;

    /// <summary>
    /// False from OnEnter until disAppear starts; while false, onBgAlphaFinished keeps pulsing and
    /// OnForceStop runs wait, and once true OnForceStop only logs.
    /// </summary>
    private bool m_isFinish; //ismontior this hint is finish, if not finish, also maybe need forced end.

    private GameObject m_midSprite;
    private TweenScale m_midTweenScale;
    private TweenEulerAngles m_midTweenAngle;
    private TweenAlpha m_midTweenAlpha;

    private GameObject m_SuperCannonPlane = null;
    private List<GameObject> m_SuperCannonLastTimeList = null;
    /// <summary>
    /// Index of the next digit sprite to show; superCannonLastTimeTip resets it to 4 and each
    /// appearSuperCannonLastTimeTip call lowers it, so the loop ends at -1.
    /// </summary>
    private int m_SuperCannonLastTimeNum = 4;

    /// <summary>
    /// pulic apis
    /// </summary>
    public SuperCannonHint() : base() {
        
    }

    /// <summary>
    /// The sprites are fixed in OnInit, so names and atlas passed here are ignored.
    /// </summary>
    public override void SetSprite(string bgName, string foreName, UIAtlas atlas){ }

    public override void OnInit(MonoBehaviour mgr) {
        m_mgr = (SmallGameHintMgr)mgr;

        m_hintPanel = NGUIPanelObjects.s_hintPanel;
        m_cannonPanel = NGUIComponentFactory.createPanel(m_hintPanel, "cannonPanel", new Vector3(0f,30f,11f));

        // The x offset uses integer division because Screen.width is an int: at 1281 pixels it
        // gives -(1061/2) = -530, while the digit sprites below divide by 2f and get -530.5.
        m_background = NGUIComponentFactory.createSprite<UISprite>(
                m_cannonPanel, "yellow_aperture", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "yellow_aperture",
                new Vector3( -(Screen.width - 220) / 2, -30, 0),
                UIWidget.Pivot.Center);

        m_bgFading = m_background.AddComponent<TweenAlpha>();
        m_bgFading.from = 1.0f;
        m_bgFading.to = 0.0f;
        // Each finished fade-out calls onBgAlphaFinished, which decides whether to replay it; that
        // replay is what makes the aperture pulse.
        m_bgFading.onFinishedAndDisabled = new UITweener.OnFinished(onBgAlphaFinished);

        m_bgScale = m_background.AddComponent<TweenScale>();
        m_bgScale.duration = 1f;
        m_bgScale.from = new Vector3(0f,0f,0f);
        m_bgScale.to = new Vector3(300f,300f,0f);

        m_foreground = NGUIComponentFactory.createSprite<UISprite>(
                m_cannonPanel, "ene_dp", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "ene_dp",
                new Vector3( -(Screen.width - 220) / 2, -30, 0),
                UIWidget.Pivot.Center);

        m_foreFading = m_foreground.AddComponent<TweenAlpha>();
        m_foreFading.from = 0.0f;
        m_foreFading.to = 1.0f;


        m_midSprite = NGUIComponentFactory.createSprite<UISprite>(
                m_cannonPanel, "get_super canon", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "get_super canon",
                 Vector3.zero,
                UIWidget.Pivot.Center);


        m_midTweenAlpha = m_midSprite.AddComponent<TweenAlpha>();
        m_midTweenAlpha.from = 1.0f;
        m_midTweenAlpha.to = 0.0f;

        m_midTweenScale = m_midSprite.AddComponent<TweenScale>();
        m_midTweenScale.from = new Vector3(0f, 0f, 0f);
        m_midTweenScale.to = new Vector3(230, 180, 0f);

        m_midTweenAngle = m_midSprite.AddComponent<TweenEulerAngles>();
        m_midTweenAngle.from = new Vector3(0, 0, 0f);
        // 1440 degrees over 1.3 seconds is four full turns; when it ends, onMidRotFinished waits
        // one more second before fading the label.
        m_midTweenAngle.to = new Vector3(0f, 360f * 4f, 0); //rotation 4 circles
        m_midTweenAngle.onFinishedAndDisabled = new UITweener.OnFinished(onMidRotFinished);
        m_midTweenAngle.duration = 1.3f;

        createSuperCannonTip();
        m_cannonPanel.SetActive(false);


        // Starting as finished means an OnForceStop before the first OnEnter only logs a warning.
        m_isFinish = true;//mark function complete；ready get next
    }

    public override void OnForceStop() {
        if (m_isFinish == false) {
            this.StartCoroutine("wait");
        }else {
            Debug.LogWarning("had finished.");
        }
    }

    public override void OnEnter(float time = 1.0f) {
        m_stayTime = time;
        m_cannonPanel.SetActive(true);
        // The coroutine runs up to its first yield at once, so all tweens start before m_isFinish
        // is cleared on the next line.
        this.StartCoroutine("appear");
        m_isFinish = false;

		// The countdown tip is shown only while this flag is set, and clearing it keeps later
		// notices from showing it again.
		if (TipsConfig.instance.mFtSgCountdown)
        {
            TipsConfig.instance.mFtSgCountdown = false;
			GameTips.instance.Show(GameTips.GameTips_E.FtSgCountDown, NGUIPanelObjects.s_centerPanel, new Vector3(-387.5037f, -26.676f, -0.5f), 7);
		}
    }

    /// <summary>
    /// private methods
    /// </summary>
    private IEnumerator appear() {
        m_bgFading.Reset();
        m_bgFading.Play(true);

        m_foreFading.Reset();
        m_foreFading.Play(true);

        m_bgScale.Reset();
        m_bgScale.Play(true);

        m_midTweenScale.Reset();
        m_midTweenScale.Play(true);

        // The label stays fully opaque with its fade disabled; waitToFadeMidHint replays the fade
        // after the spin.
        m_midTweenAlpha.alpha = 1f;
        m_midTweenAlpha.enabled = false;

        m_midTweenAngle.Reset();
        m_midTweenAngle.Play(true);

        this.StartCoroutine("superCannonLastTimeTip");

        // For a 10 second stay: appear takes 1 s, stay waits 8 s and then fades the disc for 1 s,
        // so disAppear runs at 10 s.
        yield return new WaitForSeconds(1.0f);
        this.StartCoroutine("stay");
    }

    private IEnumerator stay() {
        yield return new WaitForSeconds(m_stayTime - 2.0f);
         m_foreFading.from = 1.0f;
         m_foreFading.to = 0.0f;
         m_foreFading.Reset();
         m_foreFading.Play(true);
         yield return new WaitForSeconds(1.0f);
         this.StartCoroutine("disAppear");
    }

    private IEnumerator disAppear() {
        m_isFinish = true; //DO NOT allow other request calling hint.

        // stay and wait flip this tween to fade out, so it is set back to fade in for the next
        // OnEnter.
        m_foreFading.from = 0.0f;
        m_foreFading.to = 1.0f;
        disAppearSuperCannonLastTimeTip();

        StopCoroutine("superCannonLastTimeTip");

        m_cannonPanel.SetActive(false);

        // The panel is hidden and m_isFinish set before this call, since the manager may start the
        // next queued hint from it.
        m_mgr.CurHintFinished();

        yield return 0;
    }

    private IEnumerator wait() {
        // Stopping by name matches stay because it was started by name; the countdown keeps
        // running until disAppear stops it.
        StopCoroutine("stay"); //user clicked button.

        //invalide this component, prepare change the mode to revese directed to change by using that
        //alpha value to end this tweening as fast as possible. 
        m_bgScale.enabled = false;
        m_bgFading.enabled = false;
        // The aperture stops pulsing and turns transparent at once, so only the disc fades out
        // over the next second.
        m_bgFading.alpha = 0.0f;

        m_foreFading.from = 1.0f;
        m_foreFading.to = 0.0f;
        m_foreFading.Reset();
        m_foreFading.Play(true);

        yield return new WaitForSeconds(1.0f);
        this.StartCoroutine("disAppear");
    }

    private void onMidRotFinished(UITweener tween) {
        this.StartCoroutine("waitToFadeMidHint");
    }


    private IEnumerator waitToFadeMidHint() {
        yield return new WaitForSeconds(1);

        m_midTweenAlpha.Reset();
        m_midTweenAlpha.Play(true);
    }

    //----------------------------------------------------------------
    private void onBgAlphaFinished(UITweener tween) {
        // Once the notice is finishing, the fade is not replayed, which ends the pulse loop.
        if (m_isFinish) {
            return;
        }

        // If the weapon is no longer the super cannon, the notice is cut short through OnForceStop
        // instead of pulsing again.
        if (WeaponManager.GetCurWeapon() != Weapon_E.SUPER_CANNON) { //game super cannon end needlessly
            OnForceStop();
            return;
        }

        m_bgScale.enabled = true;
        m_bgScale.Reset();
        m_bgScale.Play(true);

        m_bgFading.enabled = true;
        m_bgFading.Reset();
        m_bgFading.Play(true);
    }

    //----------------------------------------------------------------
    private void createSuperCannonTip() {
        if (m_SuperCannonLastTimeList == null) {
            m_SuperCannonLastTimeList = new List<GameObject>();
        }

        if (null == m_SuperCannonPlane) {
            m_SuperCannonPlane = NGUIComponentFactory.createPanel(m_cannonPanel, "SuperCannonPlane(Plane)", new Vector3(0, 0, -0.3f),false);
        }

        UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);

        // On this failure the list stays empty, so later countdown calls show no digits.
        if (null == atlas || null == m_SuperCannonPlane || null == m_SuperCannonLastTimeList) {
            Debug.LogError("create SuperCannonTip is failure!");
            return;
        }

        // Index i uses the atlas sprite named after i, so a list index picks the sprite shown.
        for (int num = 0; num < 10; num++) {
            GameObject spNum = NGUIComponentFactory.createSprite<UISprite>(m_SuperCannonPlane,
                                                                          "Sprite " + num,
                                                                          atlas,
                                                                          num.ToString(),
                                                                          new Vector3(35f,43f,1f),
                                                                          new Vector3(-(Screen.width - 220) / 2f, -30, -0.3f),
                                                                          UIWidget.Pivot.Center,
                                                                          false);
            m_SuperCannonLastTimeList.Add(spNum);
            spNum.SetActive(false);
        }
    }

    private void appearSuperCannonLastTimeTip() {
        AudioManager.instance.PlayAudio("daoshu.ogg", 0f, false);

        for (int i = 0; i < m_SuperCannonLastTimeList.Count; i++) {
            // Only the sprite at the current index is shown and the rest hidden, then the index
            // steps down one.
            if (i == m_SuperCannonLastTimeNum) {
                Debug.Log("Log : m_SuperCannonLastTimeNum :" + m_SuperCannonLastTimeNum + " - QZ");
                m_SuperCannonLastTimeList[i].SetActive(true);
            } else {
                m_SuperCannonLastTimeList[i].SetActive(false);
            }
        }

        m_SuperCannonLastTimeNum--;
    }

    private void disAppearSuperCannonLastTimeTip() {
        if (null == m_SuperCannonLastTimeList) {
            Debug.LogWarning("Warning : m_SuperCannonLastTimeList is NULL -- QZ");
            return;
        }

        foreach (GameObject num in m_SuperCannonLastTimeList) {
            num.SetActive(false);
        }
    }

    private IEnumerator superCannonLastTimeTip() {
        m_SuperCannonLastTimeNum = 4;
        // With a 10 second stay this waits 3 s, then shows indices 4 to 0 a second apart from 3 s
        // to 7 s, and hides them all at 8 s.
        yield return new WaitForSeconds(m_stayTime - 5f - 2f);
        while (m_SuperCannonLastTimeNum >= 0) {
            appearSuperCannonLastTimeTip();
            yield return new WaitForSeconds(1);
        }

        disAppearSuperCannonLastTimeTip();
    }
}
