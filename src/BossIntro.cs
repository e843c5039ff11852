/*
 * Slides a boss introduction banner in from the right, holds it for three seconds, then slides it
 * out to the left and hides the panel. ChangeBg picks the banner and must run before each OnEnter,
 * because stay clears the choice at the end. The slide-in's finish callback starts stay, and stay
 * removes the position tween it used.
 */
using System.Collections;
using UnityEngine;

public class BossIntro : Ihint
{
    private GameObject m_bossHint;
    private GameObject m_bossIntro;
    private GameObject m_bgPig;
    private GameObject m_bgLion;
	private GameObject m_bgHorse;
    private GameObject m_curBg;
    /// <summary>
    /// Added afresh on every OnEnter and destroyed at the end of stay.
    /// </summary>
    private TweenPosition m_tweenPos;
    private TweenAlpha m_tweenAlpha;


    public override void OnInit(MonoBehaviour mgr)
    {
        m_bossHint = GameObject.Find("bossHintPanel");
        m_bossIntro = NGUIComponentFactory.createPanel(m_bossHint, "bossIntro", Vector3.zero,false);
        m_bgPig = NGUIComponentFactory.createSprite<UISprite>(m_bossIntro,"pigboss", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "pigboss", new Vector3(0,-50,0), UIWidget.Pivot.Center, true);
        m_bgLion = NGUIComponentFactory.createSprite<UISprite>(m_bossIntro, "lionboss", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "lionboss", new Vector3(0, -50, 0), UIWidget.Pivot.Center, true);
        m_bgHorse = NGUIComponentFactory.createSprite<UISprite>(m_bossIntro, "horseboss", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "horseBoss", new Vector3(0, -50, 0), UIWidget.Pivot.Center, true);
        m_bossIntro.SetActive(false);
    }

    public override void OnEnter(float time)
    {
        if(m_curBg == null)
        {
            return;
        }
        m_bossIntro.SetActive(true);

        m_tweenPos = m_curBg.AddComponent<TweenPosition>();
        // Screen.width is an int, so on a 1024-pixel screen the banner starts at x = 512, the
        // right edge, and slides to the centre in half a second.
        m_tweenPos.from = new Vector3(Screen.width/2, -50, 0);
        m_tweenPos.to = new Vector3(0, -50, 0);
        m_tweenPos.duration = 0.5f;
        m_tweenPos.onFinishedAndDisabled = OnFinishedTweenPos;

        m_tweenPos.Reset();
        m_tweenPos.Play(true);

           
 
    }

    public void ChangeBg(MonsterType type)
    {
        switch(type)
        {
            case MonsterType.BOSS_BIG_LION:
                m_curBg = m_bgLion;
                m_bgLion.SetActive(true);
                m_bgPig.SetActive(false);
                m_bgHorse.SetActive(false);
                break;


            case MonsterType.BOSS_FLY_PIG:
                m_curBg = m_bgPig;
                m_bgPig.SetActive(true);
                m_bgLion.SetActive(false);
				m_bgHorse.SetActive(false);
                break;
			case MonsterType.BOSS_GOLD_HORSE:
				m_curBg = m_bgHorse;
				m_bgPig.SetActive(false);
				m_bgLion.SetActive(false);
				m_bgHorse.SetActive(true);
				break;

        }
    }

    #region onFinish
    private void OnFinishedTweenPos(UITweener tween)
    {
        StartCoroutine("stay");
    }


    private IEnumerator stay()
    {
        yield return new WaitForSeconds(3.0f);

        m_tweenPos.from = new Vector3(0, -50, 0);
        // -Screen.width / 2 - 200 puts the banner 200 units past the left edge, at -712 on a
        // 1024-pixel screen.
        m_tweenPos.to = new Vector3(-Screen.width / 2-200, -50, 0);
        m_tweenPos.Reset();
        // Cleared so the slide-out finishing does not start stay again.
        m_tweenPos.onFinishedAndDisabled = null;
        m_tweenPos.Play(true);
        m_tweenPos.duration = 0.1f ;


        MiscGUITips.instance.HideStopFire();

        yield return new WaitForSeconds(1.0f);
        Destroy(m_tweenPos);
        m_bossIntro.SetActive(false);

        // Cleared so the next OnEnter shows nothing until ChangeBg picks a banner again.
        m_curBg = null;

    }

    #endregion

}
