/*
 * Fades a full-screen sprite in, fires a static callback once, holds for a set time, fades out
 * over 1 s, then removes both the sprite and this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenFadeing : MonoBehaviour
{
    public delegate void OnFadeInFinished();
    public static OnFadeInFinished onFadeInFinished;


    GameObject m_bg;

    float m_time;
    TweenAlpha m_tweenAlpha;

    public void Begin(float time)
    {
        // While a fade is running, further Begin calls return without effect; m_bg is cleared only
        // at the very end.
        if (m_bg != null)
        {
            return;
        }

        m_time = time;

        GameObject guiPanel = GameObject.Find("camEffPanel");

        UIAtlas atlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;

        m_bg = NGUIComponentFactory.createSprite<UISprite>(guiPanel, "fadeInOut", atlas, "playerDetailsBg", new Vector3(1280, 768, 1), new Vector3(0, 0, 2), UIWidget.Pivot.Center, false);

        m_tweenAlpha = m_bg.AddComponent<TweenAlpha>();
        // The sprite starts fully transparent so the 0 to 1 tween fades it in rather than popping
        // on.
        m_bg.GetComponent<UISprite>().alpha = 0;
        m_tweenAlpha.from = 0;
        m_tweenAlpha.to = 1;
        m_tweenAlpha.onFinishedAndDisabled = onFinishedAlpha;
    }

    void onFinishedAlpha(UITweener tween)
    {

        if (onFadeInFinished != null)
        {
            onFadeInFinished();
        }
        // The static callback is cleared after it fires, so callers must subscribe again for the
        // next fade.
        onFadeInFinished = null;
        StartCoroutine(waitToFadeOut());
    }

    IEnumerator waitToFadeOut()
    {
        yield return new WaitForSeconds(m_time);
        m_tweenAlpha.from = 1;
        m_tweenAlpha.to = 0;
        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);

        yield return new WaitForSeconds(1);
        
        GameObject.DestroyImmediate(m_bg);
        m_bg = null;
        Destroy(this);
    }
}
