/*
 * Drives a legacy Unity Animation component through appear, idle, hit and death clips for a
 * monster, drawing each clip at random from the matching list in its MonsterConfigItem. Callers
 * construct it, call Init once, then enter states with ChangeState and call Update every frame.
 * Update polls the current clip through _isFinish and moves APPEAR and HITED to IDLE, IDLE back
 * into IDLE for a fresh pick, and DEAD to DESTROY. Each _act method sets the clip speed,
 * cross-fades to it, plays its sound where one is configured and raises the matching start
 * delegate. DESTROY starts no clip; the owner reads it through GetCurState.
 */
using UnityEngine;

public class AniStateManager
{
    /// <summary>
    /// Each delegate receives the clip name right after that clip is started or rewound.
    /// </summary>
    public delegate void OnAniStartPlay(string aniName);
    public OnAniStartPlay onAppearAniStartPlay;
    public OnAniStartPlay onIdleAniStartPlay;
    public OnAniStartPlay onHitedAniStartPlay;
    public OnAniStartPlay onDeadAniStartPlay;

    public enum ASM_E
    {
        NULL,
        APPEAR,     //出生
        IDLE,       //待机
        HITED,      //被击中
        DEAD,       //死亡
        DESTROY     //删除
    }

    private Animation m_ani;
    /// <summary>
    /// Written only by ChangeState; NULL until the owner first enters a state.
    /// </summary>
    private AniStateManager.ASM_E m_state;
    private MonsterConfigItem m_cfgItem;
        
    //当前动画数据控制
    private MonsterConfigItem.AniCfg m_curAppear;
    private MonsterConfigItem.AniCfg m_curIdle;
    private MonsterConfigItem.AniCfg m_curHited;
    private MonsterConfigItem.AniCfg m_curDead;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="ani">动画组件</param>
    /// <param name="cfg">怪物配置</param>
    public AniStateManager(Animation ani, MonsterConfigItem cfg)
    {
        m_ani = ani;
        m_cfgItem = cfg;
        m_state = ASM_E.NULL;      //状态机当前状态
    }

    /// <summary>
    /// 初始化，设置动画循环模式
    /// </summary>
    public void Init()
    {
        Com.Assert(m_ani != null, "ani == null");
        foreach (AnimationState state in m_ani)
        {
            // ClampForever holds a finished clip on its last frame while its normalizedTime keeps
            // growing past 1, which is the condition _isFinish tests; the end of a clip is
            // detected only this way.
            state.wrapMode = WrapMode.ClampForever;
        }
    }

    public ASM_E GetCurState()
    {
        return m_state;
    }

    /// <summary>
    /// 状态机更新主逻辑循环
    /// </summary>
    public void Update()
    {
        switch (m_state)
        {
            case AniStateManager.ASM_E.NULL:
                break;
            case AniStateManager.ASM_E.APPEAR:
                {
                    if (m_curAppear != null)
                    {
                        // When no appear clip was picked, the else branch below moves straight on
                        // to IDLE on the next Update.
                        if (_isFinish(m_curAppear))
                        {
                            ChangeState(ASM_E.IDLE);
                        }
                    }
                    else
                    {
                        ChangeState(ASM_E.IDLE);
                    }
                }
                break;
            case AniStateManager.ASM_E.IDLE:
                {
                    if (m_curIdle != null)
                    {
                        if (_isFinish(m_curIdle))
                        {
                            // Re-entering IDLE when an idle clip ends draws a new random idle
                            // clip, so several idle variations can follow one another.
                            ChangeState(ASM_E.IDLE);
                        }
                    }
                    else
                    {
                        // A null idle pick, including one cleared because its clip is missing,
                        // makes every frame retry the draw.
                        ChangeState(ASM_E.IDLE);
                    }
                }
                break;
            case AniStateManager.ASM_E.HITED:
                {
                    if (m_curHited != null)
                    {
                        if (_isFinish(m_curHited))
                        {
                            ChangeState(ASM_E.IDLE);
                        }
                    }
                    else
                    {
                        ChangeState(ASM_E.IDLE);
                    }
                }
                break;
            case AniStateManager.ASM_E.DEAD:
                {
                    // With no death clip picked, the manager remains in DEAD and never reaches
                    // DESTROY.
                    if (m_curDead != null && _isFinish(m_curDead))
                    {
                        ChangeState(ASM_E.DESTROY);
                    }
                }
                break;
            case AniStateManager.ASM_E.DESTROY:
                break;
        }
    }

    public void ChangeState(ASM_E state)
    {
        // The state is stored before the action runs, so an action that falls back with
        // ChangeState(IDLE) leaves IDLE as the final state. NULL and DESTROY have no action.
        m_state = state;
        switch (m_state)
        {
            case AniStateManager.ASM_E.APPEAR:
                _actAppear();
                break;
            case AniStateManager.ASM_E.IDLE:
                _actIdle();
                break;
            case AniStateManager.ASM_E.HITED:
                _actHited();
                break;
            case AniStateManager.ASM_E.DEAD:
                _actDead();
                break;
        }
    }

    /// <summary>
    /// 动画状态－出生
    /// </summary>
    private void _actAppear()
    {
        // A null pick returns with the state still APPEAR; Update then moves on to IDLE on the
        // next frame.
        m_curAppear = GameLogicUtil.RandAniCfg(m_cfgItem.m_appearList);
        if (m_curAppear == null)
        {
            return;
        }

        if(GameLogicUtil.AniIsExist(m_ani, m_curAppear.m_name))
        {
            m_ani[m_curAppear.m_name].speed = m_curAppear.m_speed;
            // The 0.2-second cross-fade blends out whatever clip was playing before.
            m_ani.CrossFade(m_curAppear.m_name, 0.2f);
            AudioManager.instance.PlayAudio(m_curAppear.m_sound, m_curAppear.m_delayTime, false);

            if (onAppearAniStartPlay != null)
            {
                onAppearAniStartPlay(m_curAppear.m_name);
            }
        }
        else
        {
            // A configured clip that the Animation component lacks skips the appearance and goes
            // straight to idle.
            ChangeState(ASM_E.IDLE);
        }        
    }

    /// <summary>
    /// 动画状态－待机
    /// </summary>
    private void _actIdle()
    {
        // The previous pick is kept to detect when the same idle config is drawn twice in a row.
        var last = m_curIdle;

        m_curIdle = GameLogicUtil.RandAniCfg(m_cfgItem.m_idleList);
        //idle alike
        if (last != null && m_curIdle == last && m_ani.IsPlaying(last.m_name))
        {
            // The same clip is still playing, clamped past its end, so it is rewound to 0.
            // Otherwise its normalizedTime would stay at or above 1 and _isFinish would report it
            // finished again at once.
            m_ani[m_curIdle.m_name].normalizedTime = 0;
            
            if (onIdleAniStartPlay != null)
            {
                onIdleAniStartPlay(m_curIdle.m_name);
            }

            return;
        }

        if (m_curIdle == null)
        {            
            return;
        }

        if (GameLogicUtil.AniIsExist(m_ani, m_curIdle.m_name))
        {
            m_ani[m_curIdle.m_name].speed = m_curIdle.m_speed;
            m_ani.CrossFade(m_curIdle.m_name, 0.2f);

            if (onIdleAniStartPlay != null)
            {
                onIdleAniStartPlay(m_curIdle.m_name);
            }
        }
        else
        {
            // A missing idle clip clears the pick so Update re-enters IDLE and rolls again next
            // frame.
            m_curIdle = null;
        }          
    }

    /// <summary>
    /// 动画状态－被击中
    /// </summary>
    private void _actHited()
    {
        if (m_curHited != null)
        {
            // A new hit interrupts the hit clip that is still running before the next one is
            // drawn.
            m_ani.Stop(m_curHited.m_name);
        }

        var last = m_curHited;
        m_curHited = GameLogicUtil.RandAniCfg(m_cfgItem.m_hitedList);
        if (last != null && m_curHited == last && m_ani.IsPlaying(last.m_name))
        {
            m_ani[m_curHited.m_name].normalizedTime = 0;

            if (onHitedAniStartPlay != null)
            {
                onHitedAniStartPlay(m_curHited.m_name);
            }

            return;
        }

        if (m_curHited == null)
        {            
            return;
        }

        if (GameLogicUtil.AniIsExist(m_ani, m_curHited.m_name))
        {
            m_ani[m_curHited.m_name].speed = m_curHited.m_speed;
            m_ani.CrossFade(m_curHited.m_name, 0.2f);
            AudioManager.instance.PlayAudio(m_curHited.m_sound, m_curHited.m_delayTime, false);

            if (onHitedAniStartPlay != null)
            {
                onHitedAniStartPlay(m_curHited.m_name);
            }
        }
        else
        {
            // A missing hit clip falls back to idle so the monster does not freeze.
            ChangeState(ASM_E.IDLE);
        }              
    }

    /// <summary>
    /// 动画状态－死亡
    /// </summary>
    private void _actDead()
    {
        // A null pick leaves the state DEAD with no clip.
        m_curDead = GameLogicUtil.RandAniCfg(m_cfgItem.m_deadList);
        if (m_curDead == null)
        {
            return;
        }

        if (GameLogicUtil.AniIsExist(m_ani, m_curDead.m_name))
        {
            m_ani[m_curDead.m_name].speed = m_curDead.m_speed;
            m_ani.CrossFade(m_curDead.m_name, 0.2f);
            AudioManager.instance.PlayAudio(m_curDead.m_sound, m_curDead.m_delayTime, false);

            if (onDeadAniStartPlay != null)
            {
                onDeadAniStartPlay(m_curDead.m_name);
            }
        }          
    }

    /// <summary>
    /// Returns true for a missing clip, after logging it, so no state stalls on it. Returns false
    /// for a null config. Otherwise it returns true once normalizedTime reaches 1; for example, a
    /// 2-second clip at speed 2 finishes after 1 second.
    /// </summary>
    private bool _isFinish(MonsterConfigItem.AniCfg aniState)
    {
        if (aniState != null)
        {
            if (!GameLogicUtil.AniIsExist(m_ani, aniState.m_name))
            {
                Debug.LogError("not find anim, name:" + aniState.m_name + ", obj: " + m_ani.gameObject.name);
                return true;
            }
            if (m_ani[aniState.m_name].normalizedTime >= 1.0f)
            {
                return true;
            }
        }
        return false;
    }
}
