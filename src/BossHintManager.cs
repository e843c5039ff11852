/*
 * Single entry point for boss hints. It registers itself in GameKernalObjects on Awake. BossHint
 * then creates each hint component on this GameObject the first time its state is requested,
 * initialises it once, and starts it.
 */
using UnityEngine;



public class BossHintManager : MonoBehaviour
{
    public enum BossHint_E
    {
        BOSS_APPEAR,

        BOSS_INTRO,

        BOSS_LEAVE,

        BOSS_DIE,
    }
    private BossAppearAndDisAppaer m_bossAppAndDisApp;
    private BossIntro m_bossIntro;

    private BossDie m_bossDie;

    private void Awake()
    {
        GameKernalObjects.s_bossHintMgr = this;
    }

    public void BossHint(BossHint_E state,MonsterType type = MonsterType.BOSS_BIG_LION)
    {
        switch (state)
        {
            case BossHint_E.BOSS_APPEAR:
            case BossHint_E.BOSS_LEAVE:
                if(m_bossAppAndDisApp == null)
                {
                    m_bossAppAndDisApp = gameObject.AddComponent<BossAppearAndDisAppaer>();        
                    m_bossAppAndDisApp.OnInit(this);
                }

                // ChangeBg may follow OnEnter here because the state it records is read only when
                // the hint's stay coroutine ends, seconds later.
                m_bossAppAndDisApp.OnEnter(0f);
                m_bossAppAndDisApp.ChangeBg(state);
                break;


            case BossHint_E.BOSS_INTRO:
                if(m_bossIntro == null)
                {
                    m_bossIntro = gameObject.AddComponent<BossIntro>();
                    m_bossIntro.OnInit(this);
                }

                // For intro and die, ChangeBg must come first, because their OnEnter returns early
                // when no banner is chosen.
                m_bossIntro.ChangeBg(type);
                m_bossIntro.OnEnter(0f);
                break;


            case BossHint_E.BOSS_DIE:
                if (m_bossDie == null)
                {
                    m_bossDie = gameObject.AddComponent<BossDie>();
                    m_bossDie.OnInit(this);
                }

                m_bossDie.ChangeBg(type);
                m_bossDie.OnEnter(0f);

                // ForceStop acts only on BOSS_LEAVE, so this call with BOSS_DIE does nothing.
                ForceStop(state);
                break;
                
        }
    }


    /// <summary>
    /// A call with BOSS_LEAVE needs the appear/leave hint to exist already, that is, BossHint must
    /// have run once with BOSS_APPEAR or BOSS_LEAVE.
    /// </summary>
    public void ForceStop(BossHint_E state)
    {
        if(state == BossHint_E.BOSS_LEAVE)
        {
            m_bossAppAndDisApp.OnForceStop();
        }
    }
}
