/*
 * Drives the first-play guide on the bottom panel. Start builds a guide sprite and fades it in.
 * ShowBuyCoinAnim adds a looping "click me" tip, and ShowAttackAnim swaps that tip for a looping
 * arrow and starts an 8 s timer. Either the timer or Stop runs DestroyAfterFadeOut, which fades
 * the guide out, destroys its objects and this GameObject, and clears Com.FIRST_GAME.
 */
using UnityEngine;

using System.Collections;

public class PlayGuideHint : MonoBehaviour
{
    UIAtlas m_founAtlas;

    GameObject m_guidePanel;

    GameObject m_guide;
    TweenAlpha m_tweenAlpha;

    GameObject m_buyBulletTips;
    TweenPosition m_tweenPos;
    
    GameObject m_playArrow;
    TweenPosition m_arrowPos;
    
    bool m_isFinish;
    // Use this for initialization
    void Start()
    {
        m_founAtlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;
        createBg();
    }

    void createBg()
    {
        m_guidePanel = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_bottomPanel, "guidePanel", new Vector3(-1.404f, 353.1064f, 0), false);
        m_guide = NGUIComponentFactory.createSprite<UISprite>(m_guidePanel, "bg",
            m_founAtlas, "guide regional",
            Vector3.zero, UIWidget.Pivot.Center, true);

        // The guide starts at alpha 0 and plays 0 to 1 as soon as it is built; DestroyAfterFadeOut
        // later reuses this tween reversed.
        m_tweenAlpha = m_guidePanel.AddComponent<TweenAlpha>();
        m_tweenAlpha.alpha = 0.0f;
        m_tweenAlpha.from = 0f;
        m_tweenAlpha.to = 1f;

        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);
    }

    /// <summary>
    /// The buy tip is always removed, but a call while the arrow already exists returns early, so
    /// only one arrow and one 8 s timer are started.
    /// </summary>
    public void ShowAttackAnim()
    {
        if (m_buyBulletTips != null)
        {
            Destroy(m_buyBulletTips);
        }

        if (m_playArrow != null)
        {
            return;
        }
        
        m_playArrow = NGUIComponentFactory.createSprite<UISprite>(m_guidePanel, "guideArrow",
            m_founAtlas, "guide arrow",
            Vector3.zero, UIWidget.Pivot.Center, true);
        

        m_arrowPos = m_playArrow.AddComponent<TweenPosition>();
        m_arrowPos.from = new Vector3(0, 0, 0);
        // Rises by a tenth of the screen height over 2 s, for example 76.8 units on a 768-pixel
        // screen; onFinishedArrowPos replays it, so it bounces until destroyed.
        m_arrowPos.to = new Vector3(0, Screen.height / 10f, 0);
        m_arrowPos.duration = 2f;
        m_arrowPos.onFinishedAndDisabled = onFinishedArrowPos;
        StartCoroutine("waitToDestroy");
    }

    /// <summary>
    /// The click-me tip is added only when neither the tip nor the arrow is showing.
    /// </summary>
    public void ShowBuyCoinAnim()
    {
        if (m_buyBulletTips != null)
        {
            return;
        }

        if (m_playArrow != null)
        {
            return;
        }
        //create a clcik me txt
        m_buyBulletTips = NGUIComponentFactory.createSprite<UISprite>(NGUIPanelObjects.s_bottomPanel, "clickMe",
        m_founAtlas, "please click me",
        new Vector3(0, 0, -1), UIWidget.Pivot.Center, true);
        m_tweenPos = m_buyBulletTips.AddComponent<TweenPosition>();
        m_tweenPos.from = new Vector3(-30, Screen.height / 4f, -1);
        m_tweenPos.to = new Vector3(-30, Screen.height / 8f, -1);
        m_tweenPos.duration = 3;
        m_tweenPos.onFinishedAndDisabled = onFinishedTweenPos;
    }

    /// <summary>
    /// Does nothing while the buy tip is up; otherwise it cancels the 8 s timer, which works
    /// because it was started by name, and fades out now.
    /// </summary>
    public void Stop()
    {
        if (m_buyBulletTips != null)
        {
            return;
        }
        StopCoroutine("waitToDestroy");

        StartCoroutine("DestroyAfterFadeOut");
    }

    void onFinishedArrowPos(UITweener tween)
    {
        tween.Reset();
        tween.Play(true);
    }

    IEnumerator waitToDestroy()
    {
        yield return new WaitForSeconds(8);
        StartCoroutine("DestroyAfterFadeOut");
    }
    IEnumerator DestroyAfterFadeOut()
    {
        // m_isFinish makes the fade and teardown run once, even if both Stop and the timer start
        // it.
        if (m_isFinish)
        {
            yield break;
        }
        m_isFinish = true;
        
        m_tweenAlpha.from = 1f;
        m_tweenAlpha.to = 0f;
        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);

        yield return new WaitForSeconds(1f);

        Destroy(m_playArrow);

        Destroy(m_guide);
        // Destroy takes effect at the end of the frame, so the lines after it still run.
        Destroy(this.gameObject);

        if (m_buyBulletTips != null)
        {
            Destroy(m_buyBulletTips);
        }

        if (Com.FIRST_GAME)
        {
            Com.FIRST_GAME = false;
        }
    }

    void onFinishedTweenPos(UITweener tween)
    {
        tween.Reset();
        tween.Play(true);
    }

}
