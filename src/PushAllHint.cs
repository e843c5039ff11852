/*
 * Plays a timed push-all hint on the shared hint panel. OnInit builds three sprites and their
 * tweens, then hides the panel and marks it finished. OnEnter shows the panel and starts appear: a
 * background ring repeatedly grows and fades, a foreground fades in, and a middle sprite scales
 * up, spins four times in 1.3 s, then fades 1 s later. The appear, stay and disAppear coroutines
 * chain by name; OnForceStop takes a shorter path through wait into the same disAppear. disAppear
 * hides the panel and calls the manager's CurHintFinished. m_isFinish both stops the ring loop and
 * tells OnForceStop whether a run is active.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class PushAllHint:Ihint
{

    GameObject m_pushAllPanel;
    public GameObject m_background;
    public GameObject m_foreground;
    GameObject m_hintPanel;
    TweenAlpha m_bgFading;
    TweenAlpha m_foreFading;
    TweenScale m_bgScale;

    SmallGameHintMgr m_mgr;
    float m_stayTime;

    bool m_isFinish;

    GameObject m_midSprite;
    private TweenScale m_midTweenScale;
    private TweenEulerAngles m_midTweenAngle;
    private TweenAlpha m_midTweenAlpha;

    /// <summary>
    /// Empty on purpose: this hint's sprites are fixed in OnInit, so caller artwork is ignored.
    /// </summary>
    public override void SetSprite(string bgName, string foreName, UIAtlas atlas)
    {
    }
    public override void OnInit(MonoBehaviour mgr)
    {
        m_mgr = (SmallGameHintMgr)mgr;

        m_hintPanel = NGUIPanelObjects.s_hintPanel;

        m_pushAllPanel = NGUIComponentFactory.createPanel(m_hintPanel, "pushAllPanel", new Vector3(0, 30, 11), false);

        // Integer arithmetic on Screen.width; at a width of 1280 this gives x = -(1060)/2 = -530,
        // left of centre.
        m_background = NGUIComponentFactory.createSprite<UISprite>(m_pushAllPanel, "yellow_aperture",
            GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "yellow_aperture",
            new Vector3(-(Screen.width - 220) / 2, -30, 0), UIWidget.Pivot.Center, true);
        m_bgFading = m_background.AddComponent<TweenAlpha>();
        m_bgFading.from = 1;
        m_bgFading.to = 0;
        // Each time the fade ends, onBgAlphaFinished restarts both the scale and the fade, making
        // the ring pulse until m_isFinish is set.
        m_bgFading.onFinishedAndDisabled = onBgAlphaFinished;
        m_bgScale = m_background.AddComponent<TweenScale>();
        m_bgScale.duration = 1f;
        m_bgScale.from = new Vector3(0, 0, 0);
        m_bgScale.to = new Vector3(300, 300, 0);

        m_foreground = NGUIComponentFactory.createSprite<UISprite>(m_pushAllPanel, "pushEnd",
           GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "pushEnd",
           new Vector3(-(Screen.width - 220) / 2, -30, 0), UIWidget.Pivot.Center, true);
        m_foreFading = m_foreground.AddComponent<TweenAlpha>();
        m_foreFading.from = 0;
        m_foreFading.to = 1;

        m_midSprite = NGUIComponentFactory.createSprite<UISprite>(m_pushAllPanel, "get_push",
            GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "get_push",
            Vector3.zero, UIWidget.Pivot.Center, true);
        m_midTweenAlpha = m_midSprite.AddComponent<TweenAlpha>();
        m_midTweenAlpha.from = 1;
        m_midTweenAlpha.to = 0;
        m_midTweenScale = m_midSprite.AddComponent<TweenScale>();
        m_midTweenScale.from = new Vector3(0, 0, 0);
        m_midTweenScale.to = new Vector3(230, 180, 0);
        m_midTweenAngle = m_midSprite.AddComponent<TweenEulerAngles>();
        m_midTweenAngle.from = new Vector3(0, 0, 0);
        m_midTweenAngle.to = new Vector3(0, 360 * 4, 0);
        m_midTweenAngle.onFinishedAndDisabled = onMidRotFinished;
        m_midTweenAngle.duration = 1.3f;

        m_pushAllPanel.SetActive(false);

        // The hint starts finished, so calling OnForceStop before any OnEnter only logs a warning.
        m_isFinish = true;
    }

    public override void OnForceStop()
    {
        if (!m_isFinish)
        {
            StartCoroutine("wait");
        }
        else
        {
            Debug.LogWarning("had finished.");
        }
    }

    /// <summary>
    /// Total length matches time. For example, with time 5, appear takes 1 s, stay waits 5-2=3 s
    /// and then fades the foreground for 1 s, and disAppear runs at 5 s.
    /// </summary>
    public override void OnEnter(float time = 1f)
    {
        m_stayTime = time;
        m_pushAllPanel.SetActive(true);
        StartCoroutine("appear");
        m_isFinish = false;
    }
    IEnumerator appear()
    {
        m_bgFading.Reset();
        m_bgFading.Play(true);
        m_foreFading.Reset();
        m_foreFading.Play(true);
        m_bgScale.Reset();
        m_bgScale.Play(true);
        
        m_midTweenScale.Reset();
        m_midTweenScale.Play(true);
        // Restores the middle sprite's opacity after the previous showing's fade, and keeps its
        // fade off until the spin ends.
        m_midTweenAlpha.alpha = 1;
        m_midTweenAlpha.enabled = false;
        m_midTweenAngle.Reset();
        m_midTweenAngle.Play(true);
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("stay");
    }

    IEnumerator stay()
    {
        yield return new WaitForSeconds(m_stayTime - 2);
        m_foreFading.from = 1;
        m_foreFading.to = 0;
        m_foreFading.Reset();
        m_foreFading.Play(true);
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("disAppear");
    }

    IEnumerator disAppear()
    {
        // m_isFinish is set first so onBgAlphaFinished stops restarting the ring. from/to are
        // reset to 0 to 1 so the next appear fades the foreground in.
        m_isFinish = true;
        m_foreFading.from = 0;
        m_foreFading.to = 1;

        m_pushAllPanel.SetActive(false);
        m_mgr.CurHintFinished();
        yield return 0;
    }

    IEnumerator wait()
    {
        //stop bg. fore to finish after 1 second
        StopCoroutine("appear");
        // Stopping by name works because both coroutines were started by name; it also keeps stay
        // from starting a second disAppear.
        StopCoroutine("stay");
        m_bgScale.enabled = false;
        m_bgFading.enabled = false;
        // The ring is frozen and hidden at once, while the foreground gets its 1 s fade.
        m_bgFading.alpha = 0;
        m_foreFading.from = 1;
        m_foreFading.to = 0;
        m_foreFading.Reset();
        m_foreFading.Play(true);
        yield return new WaitForSeconds(1.0f);

        StartCoroutine("disAppear");
    }

    void onMidRotFinished(UITweener tween)
    {
        StartCoroutine("waitToFadeMidHint");
    }

    IEnumerator waitToFadeMidHint()
    {
        yield return new WaitForSeconds(1f);
        m_midTweenAlpha.Reset();
        m_midTweenAlpha.Play(true);
    }

    /// <summary>
    /// Any ring cycle that finishes after the hint ends is dropped here, so the loop never restarts
    /// a hidden panel.
    /// </summary>
    void onBgAlphaFinished(UITweener tween)
    {
        if (m_isFinish)
        {
            return;
        }

        m_bgScale.enabled = true;
        m_bgScale.Reset();
        m_bgScale.Play(true);

        m_bgFading.enabled = true;
        m_bgFading.Reset();
        m_bgFading.Play(true);
    }
}
