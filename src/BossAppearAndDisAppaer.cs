/*
 * Shows the boss arriving or leaving. The panel fades in, then a foreground sprite counts down
 * from 4 to 0 beside two endlessly spinning rings, and after six seconds everything fades out.
 * OnInit builds the sprites and tweens once. OnEnter configures and starts the tweens and the stay
 * coroutine, and ChangeBg, called after it by the manager, picks the background and records the
 * state that stay reads when it ends. Tween finish callbacks chain the steps: the fade-in starts
 * the countdown, and each one-second scale step starts the next. OnForceStop replaces the
 * six-second wait with an immediate fade-out.
 */
using System.Collections;
using UnityEngine;

public class BossAppearAndDisAppaer : Ihint
{
    private GameObject m_bossHint;
    private GameObject m_bossAppDis;
    private GameObject m_bgBossCome;
    private GameObject m_bgBossLeave;
    private GameObject m_fore;
    private GameObject m_leftRot;
    private GameObject m_rightRot;

    private TweenAlpha m_alphaTweener;
    private TweenScale m_foreScaleTweener;
    private TweenEulerAngles m_leftRotTweener;
    private TweenEulerAngles m_rightRotTweener;

    private int m_index;



    /// <summary>
    /// Set by ChangeBg. When stay ends with BOSS_LEAVE, the boss music is swapped back for the game
    /// music.
    /// </summary>
    private BossHintManager.BossHint_E m_state;

    public override void OnInit(MonoBehaviour mgr)
    {

        // Requires an active GameObject named bossHintPanel in the scene, since GameObject.Find
        // only finds active objects.
        m_bossHint = GameObject.Find("bossHintPanel");

        m_bossAppDis = NGUIComponentFactory.createPanel(m_bossHint, "bossAppDis", Vector3.zero, false);


        m_bgBossCome = NGUIComponentFactory.createSprite<UISprite>(m_bossAppDis, "BgBossCome",
                                                                   GameKernalObjects.s_guiImplMgr.
                                                                   m_foundationUIAtlas,
                                                                   "boss come in",
                                                                   new Vector3(0, -50, 0), UIWidget.Pivot.Center,
                                                                   true);

        m_bgBossLeave = NGUIComponentFactory.createSprite<UISprite>(m_bossAppDis, "BgBossLeave",
                                                                   GameKernalObjects.s_guiImplMgr.
                                                                   m_foundationUIAtlas,
                                                                   "boss leave",
                                                                   new Vector3(0, -50, 0), UIWidget.Pivot.Center,
                                                                   true);
        m_fore = NGUIComponentFactory.createSprite<UISprite>(m_bossAppDis, "bossHintFore",
                                                             GameKernalObjects.s_guiImplMgr.
                                                              m_foundationUIAtlas,
                                                             "4",
                                                              new Vector3(-20,-50,0),
                                                              UIWidget.Pivot.Center, true);

        m_leftRot = NGUIComponentFactory.createSprite<UISprite>(m_bossAppDis, "leftRot", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "circle ani", 
		                                                        new Vector3(-20, -50, 0), UIWidget.Pivot.Center, true);
        m_rightRot = NGUIComponentFactory.createSprite<UISprite>(m_bossAppDis, "rightRot", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "circle ani", 
		                                                         new Vector3(-20, -50, 0), UIWidget.Pivot.Center, true);


        m_alphaTweener = m_bossAppDis.AddComponent<TweenAlpha>();
        m_foreScaleTweener = m_fore.AddComponent<TweenScale>();

        m_leftRotTweener = m_leftRot.AddComponent<TweenEulerAngles>();
        m_rightRotTweener = m_rightRot.AddComponent<TweenEulerAngles>();

        
    }

    public override void OnEnter(float time)
    {

        if (m_bgBossLeave == null || m_fore == null || m_leftRot == null || m_rightRot == null)
        {
            return;
        }


        m_alphaTweener.from = 0;
        m_alphaTweener.to = 1;
        m_alphaTweener.duration = 0.5f;
        m_alphaTweener.Reset();
        // Set again on each entry because stay clears this callback before its fade-out.
        m_alphaTweener.onFinishedAndDisabled = OnFinishedAlpha;
        m_alphaTweener.Play(true);


        m_leftRotTweener.from = new Vector3(0, 0, 0);
        m_leftRotTweener.to = new Vector3(0, 0, 360);
        m_leftRotTweener.duration = 1;
        m_leftRotTweener.onFinishedAndDisabled = OnFinishedRot;
        m_leftRotTweener.Reset();
        m_leftRotTweener.Play(true);
            

        m_rightRotTweener.from = new Vector3(0, 0, 360);
        m_rightRotTweener.to = new Vector3(0, 0, 0);
        m_rightRotTweener.duration = 1;
        m_rightRotTweener.onFinishedAndDisabled = OnFinishedRot;
        m_rightRotTweener.Reset();
        m_rightRotTweener.Play(true);

        // The count runs 4, 3, 2, 1, 0: sprite '4' shows first, and OnFinishScale moves down one
        // step each second.
        m_index = 4;
        SetSpriteByIndex();
        m_foreScaleTweener.to = new Vector3(35, 43, 1);
        m_foreScaleTweener.from = m_foreScaleTweener.to * 1.5f;
        m_foreScaleTweener.duration = 1.0f;
        m_foreScaleTweener.onFinishedAndDisabled = OnFinishScale;

        // The number stays hidden until the 0.5-second fade-in ends and OnFinishedAlpha shows it.
        // So the countdown runs from about 0.5 s to 5.5 s, before stay starts the fade-out at 6 s.
        m_fore.SetActive(false);


        m_bossAppDis.SetActive(true);

        StartCoroutine("stay");



    }


    public override void OnForceStop()
    {
        if (m_bossAppDis.activeSelf)
        {
            // Stops the stay coroutine by the name it was started with, so its fade-out and music
            // change never run. forceStop leaves the music as it is.
            StopCoroutine("stay");
            StartCoroutine("forceStop");
        }
    }

    private IEnumerator forceStop()
    {
        m_alphaTweener.from = 1;
        m_alphaTweener.to = 0;
        m_alphaTweener.Reset();
        m_alphaTweener.Play(true);
        yield return new WaitForSeconds(1.0f);
        // Alpha goes back to 1 before hiding, so the panel is left at full alpha while inactive.
        m_alphaTweener.alpha = 1.0f;
        m_bossAppDis.SetActive(false);
    }


    public void ChangeBg(BossHintManager.BossHint_E state)
    {
        switch (state)
        {
            case BossHintManager.BossHint_E.BOSS_APPEAR:
              m_bgBossCome.SetActive(true);
              m_bgBossLeave.SetActive(false);
              m_state = BossHintManager.BossHint_E.BOSS_APPEAR; 
                break;
            case BossHintManager.BossHint_E.BOSS_LEAVE:
                m_bgBossCome.SetActive(false);
                m_bgBossLeave.SetActive(true);
                m_state = BossHintManager.BossHint_E.BOSS_LEAVE;
                break;
                
        }
    }




    #region onFinish event

    private void OnFinishedAlpha(UITweener tween)
    {
        m_fore.SetActive(true);
        m_foreScaleTweener.enabled = true;
        m_foreScaleTweener.Reset();
        m_foreScaleTweener.Play(true);
    }

    private void OnFinishedRot(UITweener tween)
    {
        tween.Reset();
        tween.Play(true);
    }


    private void OnFinishScale(UITweener tween)
    {

        m_index--;
        // After the step for 0, the count goes to -1 and stops. The tween is not replayed, so '0'
        // stays shown until the panel fades.
        if (m_index < 0)
        {
            
            return;
        }

        SetSpriteByIndex();

        m_foreScaleTweener.Reset();
        m_foreScaleTweener.Play(true);

        // The tick sound plays as 2, 1 and 0 appear, not for the first sprite '4' or for 3.
        if(m_index < 3)
        {
            AudioManager.instance.PlayAudio("daoshu.ogg", 0.0f, false, 0.0f, false);
        }
    }

    #endregion



    private void SetSpriteByIndex()
    {
        // Clamps a negative count to 0 and leaves the sprite as it is. OnEnter sets 4 and
        // OnFinishScale returns before calling this on a negative count.
        if (m_index < 0)
        {
            m_index = 0;
            return;

        }

        UISprite sp = m_fore.GetComponent<UISprite>();

        // Concatenating with an empty string turns the count into a sprite name such as '3'.
        sp.sprite = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas.GetSprite("" + m_index);

    }


    private IEnumerator stay()
    {
        yield return new WaitForSeconds(6.0f);

        m_alphaTweener.from = 1;
        m_alphaTweener.to = 0;
        m_alphaTweener.duration = 0.5f;
        // Cleared so this fade-out does not fire OnFinishedAlpha and restart the countdown.
        m_alphaTweener.onFinishedAndDisabled = null;
        m_alphaTweener.Reset();
        m_alphaTweener.Play(true);
        yield return new WaitForSeconds(1.0f);
        m_alphaTweener.alpha = 1.0f;
        m_bossAppDis.SetActive(false);
        
        if (m_state == BossHintManager.BossHint_E.BOSS_LEAVE)
        {
            // Starts the game music only when it is not already playing, then stops the boss
            // music.
            if (!AudioManager.instance.IsPlaying("gamebgm.ogg", false))
            {
                AudioManager.instance.PlayAudio("gamebgm.ogg", 0.0f, true, 0.0f, true);
            }

      
            AudioManager.instance.StopAudio("BossBg.ogg", 0.0f);
        
     
        }

    }

}
