/*
 * Runs a boss monster's life cycle on top of AniStateManager: each State_E change is forwarded to
 * the matching animation state. Setting configItem builds and initializes the animation manager
 * from the object's Animation component, so it has to happen before any state change or hit.
 * Appearing is delayed by coroutines: the appear clip starts three seconds after entering Appear,
 * and the boss becomes visible half a second later. For the kingLion config, a hit-screen and
 * shake camera effect follow one second after that. When the animation manager reaches DESTROY,
 * Update switches to Destroy, which removes the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBaseBehaviour_mono : GameBehaviour
{
    public enum State_E
    {
        Standby,    //未初始化,,Awake()默认状态,需要调用changeState(State_E.Idle)启动状态机
        Appear,     //出生
        Idle,       //待机
        Hited,      //被击中
        Dead,       //死亡
        Destroy     //删除
    }

    public uint m_objectId;
    public int m_maxBloodBuffer;
    /// <summary>
    /// Lowered by _decBloodBuffer and clamped at 0.
    /// </summary>
    public int m_currentBloodBuffer;

    private MonsterConfigItem m_cfgItem;
    private BossBaseBehaviour_mono.State_E m_state;
    private float m_runTime;

    /// <summary>
    /// Destroyed together with the boss when set.
    /// </summary>
    private GameObject m_csm;
    private AniStateManager m_asm;

    public MonsterConfigItem configItem
    {
        get 
        {
            return m_cfgItem;
        }
        set
        {
            m_cfgItem = value;
            
            Animation ani = base.gameObject.GetComponent<Animation>();
            m_asm = new AniStateManager(ani, m_cfgItem);
            m_asm.Init();
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Stays hidden until waitToVisibility shows it.
        UnityUtils.setVisibility(gameObject, false);
    }

    private void _awake()
    {
        m_state = State_E.Standby;
    }

    private void Update()
    {
        // Standby, the enum's default value, means the state machine has not been started. Destroy
        // means the object is already being removed.
        if (m_state == State_E.Standby || m_state == State_E.Destroy)
        {
            return;
        }

        // 删除状态处理
        if (m_asm.GetCurState() == AniStateManager.ASM_E.DESTROY)
        {
            // Destroying the GameObject takes effect at the end of the frame. The m_asm.Update
            // call below still runs, and its DESTROY case does nothing.
            changeState(State_E.Destroy);
        }

        if (m_asm != null)
        {
            m_asm.Update();
        }
    }

    private void OnEnable()
    {
        if (m_asm != null)         //cautious:awake默认state==0
        {
            // Re-enabling the object after configuration goes straight to Idle, skipping the
            // appear sequence.
            changeState(State_E.Idle);
        }
    }

    public void hitByCoin(int coinType)
    {
        // Hits are ignored before the animation state machine starts and while the boss is
        // appearing.
        if (m_asm.GetCurState() == AniStateManager.ASM_E.NULL || m_asm.GetCurState() == AniStateManager.ASM_E.APPEAR)
        {
            return;
        }

        // A boss with no blood left ignores further hits.
        if (m_currentBloodBuffer <= 0)
        {
            return;
        }

        // The hit clip is restarted before the blood drops, so every accepted hit replays a hit
        // animation.
        changeState(State_E.Hited);
        _decBloodBuffer(coinType);

        PlayerInfo player = m_gameStatistic.getLocalPlayer();
        if (player != null)
        {
            player.addMonsterHit(coinType, m_objectId);
        }
    }

    public void changeState(State_E newState)
    {
        m_state = newState;
        switch (newState)
        {
            case State_E.Appear:
                _actAppear();
                break;
            case State_E.Idle:
                _actIdle();
                break;
            case State_E.Hited:
                _actHited();
                break;
            case State_E.Dead:
                _actDead();
                break;
            case State_E.Destroy:
                _actDestroy();
                break;
        }
    }

    /// <summary>
    /// Lowers blood by coinType and never lets it drop below 0.
    /// </summary>
    private void _decBloodBuffer(int coinType)
    {
        // For example, 10 blood hit by coinType 25 gives -15, which is stored as 0.
        int ret = m_currentBloodBuffer - coinType;
        if (ret <= 0)
        {
            ret = 0;
        }
        m_currentBloodBuffer = ret;
    }

    private void _actAppear()
    {
        // The Appear state itself does nothing until this coroutine's delay ends.
        StartCoroutine("waitToAppear");
    }

    IEnumerator waitToAppear()
    {
        yield return new WaitForSeconds(3.0f);

        // The manager exists only if configItem was set before Appear was entered.
        Com.Assert((m_asm == null) != true, "asm == null");
        m_asm.ChangeState(AniStateManager.ASM_E.APPEAR);

        StartCoroutine("waitToVisibility");
    }

    IEnumerator waitToVisibility()
    {
        yield return new WaitForSeconds(0.5f);
        UnityUtils.setVisibility(gameObject, true);

        // The extra camera effects are played for the kingLion config alone.
        if (m_cfgItem.id == RawBoss.kingLion)
        {
            StartCoroutine(waitToShowHitScreen());        
        }
    }

    IEnumerator waitToShowHitScreen()
    {
        yield return new WaitForSeconds(1.0f);
        GameKernalObjects.s_camEffectMgr.Begin(CamEffect_E.HIT_SCREEN, 0);
        GameKernalObjects.s_camEffectMgr.Begin(CamEffect_E.SHAKE, 0);
    }

    private void _actIdle()
    {
        m_asm.ChangeState(AniStateManager.ASM_E.IDLE);
    }

    private void _actHited()
    {
        m_asm.ChangeState(AniStateManager.ASM_E.HITED);
    }

    private void _actDead()
    {
       m_asm.ChangeState(AniStateManager.ASM_E.DEAD);
       // The dead boss's collider is turned off right after its death clip starts.
       UnityUtils.SetCollider(gameObject, false);
        _playDeadParticle();
    }

    private void _actDestroy()
    {
        if (m_csm != null)
        {
            GameObject.Destroy(m_csm);
        }

        GameObject.Destroy(gameObject);
    }

    private void _playDeadParticle()
    {
    }
}
