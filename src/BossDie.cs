/*
 * Shows the boss-defeated banner for the boss type chosen by ChangeBg. The banner fades in, stays
 * two seconds, and fades out, and then the boss music is stopped and the game music resumed.
 * ChangeBg must run before OnEnter, which otherwise returns without showing anything.
 */
using System.Collections;
using UnityEngine;

public class BossDie : Ihint
{
    private GameObject m_bossHint;
    private GameObject m_BossDie;
    private GameObject m_bgLion;
    private GameObject m_bgPig;
	private GameObject m_bghorse;

    private TweenAlpha m_tweenAlpha;

    /// <summary>
    /// Banner picked by ChangeBg. It is kept after the hint ends, so a later OnEnter reuses the
    /// last choice.
    /// </summary>
    private GameObject m_curBg;


    public override void OnInit(MonoBehaviour mgr)
    {
        m_bossHint = GameObject.Find("bossHintPanel");
        m_BossDie = NGUIComponentFactory.createPanel(m_bossHint, "bossDie", Vector3.zero, false);

        m_bgLion = NGUIComponentFactory.createSprite<UISprite>(m_BossDie, "lion", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "beat lionboss", new Vector3(0, -100, 0), UIWidget.Pivot.Center, true);


        m_bgPig = NGUIComponentFactory.createSprite<UISprite>(m_BossDie, "pig", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "beat pigboss", new Vector3(0, -100, 0), UIWidget.Pivot.Center, true);

		m_bghorse = NGUIComponentFactory.createSprite<UISprite>(m_BossDie, "horse", GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas, "beatGoldHorse", new Vector3(0, -100, 0), UIWidget.Pivot.Center, true);
     
    }

    public override void OnEnter(float time)
    {
        if(m_curBg == null)
        {
            return;
        }
        m_BossDie.SetActive(true);

        // A fresh TweenAlpha is added on every entry. stay destroys it after the fade-out, so the
        // components do not pile up on the banner.
        m_tweenAlpha = m_curBg.AddComponent<TweenAlpha>();
        m_tweenAlpha.from = 0;
        m_tweenAlpha.to = 1;

        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);


        
        StartCoroutine("stay");

    }


    public void ChangeBg(MonsterType type)
    {
        // Monster types other than these three leave the banner choice and visibility unchanged.
        switch(type)
        {
            case MonsterType.BOSS_BIG_LION:
                m_curBg = m_bgLion;
                m_bgLion.SetActive(true);
                m_bgPig.SetActive(false);
				m_bghorse.SetActive(false);
                break;
            case MonsterType.BOSS_FLY_PIG:
                m_curBg = m_bgPig;
                m_bgLion.SetActive(false);
                m_bgPig.SetActive(true);
				m_bghorse.SetActive(false);
                break;
			case MonsterType.BOSS_GOLD_HORSE:
				m_curBg = m_bghorse;
				m_bgLion.SetActive(false);
				m_bgPig.SetActive(false);
				m_bghorse.SetActive(true);
				break;
				
        }

    }
    private IEnumerator stay()
    {
        yield return new WaitForSeconds(2.0f);

        m_tweenAlpha.from = 1;
        m_tweenAlpha.to = 0;
        m_tweenAlpha.Reset();
        m_tweenAlpha.Play(true);

        yield return new WaitForSeconds(1.0f);
        // Alpha is put back to 1 before the tween is destroyed and the panel hidden.
        m_tweenAlpha.alpha = 1;

        Destroy(m_tweenAlpha);
        m_BossDie.SetActive(false);

        AudioManager.instance.StopAudio("BossBg.ogg", 0.0f);

        // Starts the game music only if it is not already playing.
        if (!AudioManager.instance.IsPlaying("gamebgm.ogg", false))
        {
            AudioManager.instance.PlayAudio("gamebgm.ogg", 0.0f, true, 0.0f, true);
        }

    }



}
