/*
 * Controls one monster in play. Assigning configItem builds the AniStateManager that Update ticks
 * each frame, so it must happen before hitByCoin or changeState, which use m_asm and m_cfgItem.
 * hitByCoin counts the hit for the local player, lowers blood for non-bosses and moves to
 * HitStruggle. changeState maps each MonsterState onto an animation state and runs the boss
 * entrance timeline, the death effects or the hand-off to the dying component. Update also hides
 * the monster beyond a z limit, keeps it hidden while the handsel game runs, and registers it for
 * idle sounds inside a box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 怪物游戏物件脚本对象。
/// </summary>
public class MonsterBaseBehaviour_mono : GameBehaviour
{
    /// <summary>
    /// 超出此界限距离进入摄影机显示范围内。
    /// </summary>
    private const float HIDE_DIS_Z = 10.0f;

    /// <summary>
    /// The first-hit time and the hit count feed only the statistics written in OnDestroy for
    /// config id 102.
    /// </summary>
    private bool m_isFirstTime = true;
    private float m_firstTime = 0.0f;
    private int m_hitsCoins = 0;

    private MonsterConfigItem m_cfgItem = null;
    public uint m_objectId;
    public int m_temId;
    public int m_maxBloodBuffer;
    public int m_currentBloodBuffer;

    public MonsterState m_monsterState = MonsterState.Standby;

    /// <summary>
    /// Recreated in _Awake, so any listeners added before that call are dropped.
    /// </summary>
    private ArrayList m_stateListeners = new ArrayList();

    public int m_slot = 0;

    private GameObject m_horseCoin = null;
    /// <summary>
    /// Starts true so that a monster spawned beyond HIDE_DIS_Z is hidden on its first Update.
    /// </summary>
    private bool m_isShown = true;

    /// <summary>
    /// Stays null until configItem is assigned; Update skips it, but hitByCoin and changeState
    /// require it to be set.
    /// </summary>
    private AniStateManager m_asm = null;

    /// <summary>
    /// Tracks whether this object is registered with IdleAudioManager, so that each AddMonster is
    /// paired with one RemoveMonster.
    /// </summary>
    private bool m_isCanPlayIdleSound = false;
    private Transform m_parentTrans = null;

    private GameObject m_ShadowProj = null;

    protected override void Awake()
    {
        base.Awake();
        _Awake();
    }

    /// <summary>
    /// Resets per-life state. m_parentTrans is the monster's own transform, and the shadow child is
    /// optional: m_ShadowProj stays null when it is absent.
    /// </summary>
    public void _Awake()
    {
        m_cfgItem = null;

        m_monsterState = MonsterState.Standby;

        m_stateListeners = new ArrayList();

        m_isShown = true;

        m_isCanPlayIdleSound = false;

        m_parentTrans = gameObject.transform;

        Transform shadeTransform = gameObject.transform.FindChild( "Blob Shadow Projector" );
        if ( shadeTransform != null )
        {
            m_ShadowProj = shadeTransform.gameObject;
        }
    } 

    public void Update()
    {
        // Destroy is terminal for this component: once it is reached, no animation, visibility or
        // idle sound work is done.
        if ( m_monsterState == MonsterState.Destroy )
        {
            return;
        }

        if( m_asm != null )
        {
            m_asm.Update();
            // Reaching DESTROY hides the monster and enters Destroy, which starts the dying
            // component; the early return above keeps this from repeating.
            if( m_asm.GetCurState() == AniStateManager.ASM_E.DESTROY )
            {
                UnityUtils.setVisibility( gameObject, false );

                changeState( MonsterState.Destroy );               
            }
        }

        // While the handsel game is enabled, the monster is hidden and its shadow turned off every
        // frame. Physics is left as it is, and the idle sound check is skipped.
        if ( !LoadHandselGame.s_IsEnable )
        {
            if ( !m_isShown )
            {

                // Below HIDE_DIS_Z the monster is shown and can be hit, beyond it it is hidden; the
                // visibility, physics and shadow toggles all follow m_isShown.
                if ( gameObject.transform.position.z < HIDE_DIS_Z ) /// 离开摄影机显示范围
                {
                    m_isShown = true;

                    UnityUtils.setVisibility( gameObject, m_isShown );

                    UnityUtils.SetRigidBody( gameObject, m_isShown );
                    UnityUtils.SetCollider( gameObject, m_isShown );

                    if ( m_ShadowProj != null )
                    {
                        m_ShadowProj.SetActive( m_isShown );
                    }
                }
            }
            else
            {
                // Example: a shown monster at z 12 is hidden; it shows again only once z drops
                // below 10, and at exactly 10 neither branch changes it.
                if ( gameObject.transform.position.z > HIDE_DIS_Z ) /// 进入摄影机显示范围
                {
                    m_isShown = false;

                    UnityUtils.setVisibility( gameObject, m_isShown );

                    UnityUtils.SetRigidBody( gameObject, m_isShown );
                    UnityUtils.SetCollider( gameObject, m_isShown );

                    if ( m_ShadowProj != null )
                    {
                        m_ShadowProj.SetActive( m_isShown );
                    }
                }
            }
        }
        else {
            UnityUtils.setVisibility( gameObject, false );
            if ( m_ShadowProj != null )
            {
                m_ShadowProj.SetActive( false );
            }
            return;
        }

        checkPosCanPlayIdleSound();
    }

    // 外部订阅状态变化
    public void addStateListener( IMonsterStateListener listener ) {
        // There is no duplicate check, so a listener added twice is notified twice per change.
        m_stateListeners.Add( listener );
    }

    public void hitByCoin( int coinType )
    {
        // Hits during the enum's zero state or the APPEAR animation are ignored before anything is
        // recorded.
        if ( (int)m_asm.GetCurState() == 0 || m_asm.GetCurState() == AniStateManager.ASM_E.APPEAR )
        {
            return;
        }

        { // statistics hits.
            // The hit is recorded before the blood check, so hits on a non-boss already at zero
            // blood still count for the player.
            PlayerInfo localplayer = m_gameStatistic.getLocalPlayer();
            if ( localplayer != null ) {
                localplayer.addMonsterHit( coinType, m_objectId );
            }
        }

        // Bosses never lose blood here, so every accepted hit on a boss reaches HitStruggle.
        if ( !MonsterManager.instance.IsBoss( m_cfgItem.id ) && currentBloodBuffer <= 0 )
        {
            return;
        }

        if ( m_isFirstTime )
        {
            m_isFirstTime = false;
            m_firstTime = Time.time;
        }
        m_hitsCoins++;

        changeState( MonsterState.HitStruggle );

        if ( !MonsterManager.instance.IsBoss( m_cfgItem.id ) )
        {
            _decBloodBuffer( coinType );
        }

        // The flag is cleared first, so this tip shows only while the flag is still true and not
        // again until it is set back.
        if ( TipsConfig.instance.mFtHitedAnimal == true )
        {
            TipsConfig.instance.mFtHitedAnimal = false;

            GameTips.instance.Show( GameTips.GameTips_E.FtHitAnimal, NGUIPanelObjects.s_centerPanel, new Vector3( -134.2839f, 214.3121f, 3f ), 7f );
        }
    }

    public void changeState( MonsterState newState )
    {
        // The state is stored before the switch, so a nested call overwrites it: boss id 100 calls
        // changeState(Idle) during Appear and ends in Idle.
        m_monsterState = newState;

        switch ( newState )
        {
            case MonsterState.Appear: /// 出现
                if ( MonsterManager.instance.IsBoss( m_cfgItem.id ) )
                {
                    // 特殊出场动作行为
                    _actSpecialAppear();
                }
                else
                {
                    m_asm.ChangeState( AniStateManager.ASM_E.APPEAR );
                }
                break;
            case MonsterState.Idle: /// 待机
                m_asm.ChangeState( AniStateManager.ASM_E.IDLE );
                break;
            case MonsterState.HitStruggle: /// 击中挣扎
                m_asm.ChangeState( AniStateManager.ASM_E.HITED );
                break;
            // Death order: physics is removed, listeners are told MonsterDead and dead particles
            // play, then the DEAD animation starts and the shadow child is destroyed. Ids 13 and 7
            // also lose their DiamondsPlane child.
            case MonsterState.Dead:
                {
                    // 死亡行为
                    _actDeadBehaviour();

                    m_asm.ChangeState( AniStateManager.ASM_E.DEAD );

                    Transform shadeTransform = gameObject.transform.FindChild( "Blob Shadow Projector" );
                    if ( shadeTransform != null )
                    {
                        GameObject.Destroy( ( shadeTransform.gameObject ) );
                    }

                    if ( m_cfgItem.id == 13 || m_cfgItem.id == 7 )
                    {
                        Transform transform = gameObject.transform.FindChild( "Hips/Spine/DiamondsPlane" );
                        if ( transform != null )
                        {
                            GameObject.Destroy( ( transform.gameObject ) );
                        }
                    }
                }
                break;
            case MonsterState.Destroy: /// 删除
                // 删除怪物行为
                _actDestroyBehaviour();

                break;
            default:
                break;
        }
    }

    public MonsterConfigItem configItem
    {
        get
        {
            return m_cfgItem;
        }
        set
        {
            // Bosses start hidden; their entrance makes them visible, at once for id 100 and after
            // the timed sequence for ids 101 to 103.
            if ( MonsterManager.instance.IsBoss( value.id ) )
            {
                UnityUtils.setVisibility( gameObject, false );
            }

            m_cfgItem = value;
            // Each assignment builds a fresh AniStateManager, dropping any callbacks set on the
            // previous one.
            _configItemChanged();
        }
    }

    public int Slot
    {
        get
        {
            return m_slot;
        }
        set
        {
            m_slot = value;
        }
    }

    public void DropItems( List<DropItem> droppedItems )
    {
        // The list must not be empty. Only the first item's dropToTable decides the branch, and
        // when it is false only that item's ActNoDrop runs.
        DropItem dropItem = droppedItems[ 0 ];

        if ( dropItem.dropToTable )
        {
            Vector3[] dropPositions = new Vector3[]{
                new Vector3( 0, 2f, -4f  )
            };

            // Coin ids 1-3 and 101-103 drop at (0, 2, -4) and id 4 at (0, 4.5, -1); every other
            // item drops at the origin with the last argument true.
            for ( int i = 0; i < droppedItems.Count; ++i )
            {
                // 如果是金币就直接掉到用哟个几率的坑里去，
                if ( droppedItems[ i ].clientItemId == 1
                    || droppedItems[ i ].clientItemId == 2
                    || droppedItems[ i ].clientItemId == 3
                    || droppedItems[ i ].clientItemId == 101
                    || droppedItems[ i ].clientItemId == 102
                    || droppedItems[ i ].clientItemId == 103 )
                {
                    GameKernalObjects.s_dropProMgr.PlayRequest( droppedItems[ i ], dropPositions[ 0 ], false );
                }

                    // 如果是钻石，也直接掉到特定特位置
                else if ( droppedItems[ i ].clientItemId == 4 )
                {
                    GameKernalObjects.s_dropProMgr.PlayRequest( droppedItems[ i ], new Vector3( 0, 4.5f, -1f ), false );
                }

                    // 道具的掉落方式
                else
                {
                    GameKernalObjects.s_dropProMgr.PlayRequest( droppedItems[ i ], Vector3.zero, true );
                }
            }
        }
        else
        {
            dropItem.ActNoDrop();
        }
    }

    public uint objectId
    {
        get
        {
            return m_objectId;
        }
        set
        {
            // The value is also stored as an int in m_temId; values above int.MaxValue wrap to
            // negative in the default unchecked context.
            m_temId = ( int )value;
            m_objectId = value;
        }
    }

    public int maxBloodBuffer
    {
        get
        {
            return m_maxBloodBuffer;
        }
        set
        {
            m_maxBloodBuffer = value;
        }
    }

    public int currentBloodBuffer
    {
        get
        {
            return m_currentBloodBuffer;
        }
        set
        {
            m_currentBloodBuffer = value;
        }
    }

    /// <summary>
    /// Only the Dead state counts; after Destroy this returns false.
    /// </summary>
    public bool isDead()
    {
        return ( m_monsterState == MonsterState.Dead );
    }

    /// <summary>
    /// Awake runs first, so on the first enable m_asm is still null and nothing happens; a later
    /// re-enable returns the monster to Idle.
    /// </summary>
    void OnEnable()
    {
        if ( m_asm != null )
        {
            changeState( MonsterState.Idle );
        }
    }

    private void _decBloodBuffer( int coinType )
    {
        int newBloodBuffer = 0;
        // Double attack doubles the loss: blood 10 hit by coinType 3 falls to 4 instead of 7, and
        // results below zero clamp to 0.
        if ( GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_5 ||
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_10 )
        {
            newBloodBuffer = currentBloodBuffer - ( 2*coinType );
        }
        else
        {
            newBloodBuffer = currentBloodBuffer - coinType;
        }
        
        if ( newBloodBuffer <= 0 )
        {
            newBloodBuffer = 0;
        }

        currentBloodBuffer = newBloodBuffer;

        _invokeStateListeners( MonsterStateChangeCode.MonsterBloodChanged );
    }

    private void _enableColliders( bool enable )
    {
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();

        foreach ( Collider collider in colliders )
        {
            collider.enabled = enable;
        }
    }

    /// <summary>
    /// Only ids 100 to 103 have an entrance; any other boss id stays in Appear and hidden.
    /// </summary>
    private void _actSpecialAppear()
    {
        if ( m_cfgItem.id == 100 ) // 小狮登场
        {
            ParticleManager.instance.PlayParticle( 15, gameObject.transform, new Vector3( 0f, 1.0f, 0f ),
                Vector3.one, Vector3.zero );

            changeState( MonsterState.Idle );

            UnityUtils.setVisibility( gameObject, true );

        	if(TipsConfig.instance.mFtLittleLionAppear == true)
    		{
    			TipsConfig.instance.mFtLittleLionAppear = false;

                GameTips.instance.Show( GameTips.GameTips_E.FtLittleLionAppear, NGUIPanelObjects.s_centerPanel, new Vector3( 172.62f, -278.5f, 3f ), 7f );
            }
        }
        else if ( m_cfgItem.id == 101 ) // 大狮登场
        {
            _actAppear();

            // Switches from the regular music to the looping boss track, passing the same value to
            // stop and play.
            AudioManager.instance.StopAudio( "gamebgm.ogg", 7.666666f );
            AudioManager.instance.PlayAudio( "BossBg.ogg", 7.666666f, true, 0, true );
        }
        else if ( m_cfgItem.id == 102 ) // 会飞的猪
        {
            _actAppear();

            AudioManager.instance.StopAudio( "gamebgm.ogg", 9.6f );
            AudioManager.instance.PlayAudio( "BossBg.ogg", 9.6f, true, 0, true );

            // Started by name; the flying pig's fire particle appears 12 seconds after its
            // entrance begins.
            StartCoroutine( "generateFlyPigFire" );
        }
        else if ( m_cfgItem.id == 103 ) // 年兽
        {
            _actAppear();
            AudioManager.instance.StopAudio( "gamebgm.ogg", 7.666666f );
            AudioManager.instance.PlayAudio( "BossBg.ogg", 7.666666f, true, 0, true );

            m_horseCoin = gameObject.transform.FindChild( "Ene_horse/Ene_horsebulletcoin" ).gameObject;
            // These callbacks tie the horse coin child to the boss animations. The coin is shown
            // with coinstory on appear, with coinnewyear or coinnewyearB on idle depending on the
            // clip name, and is hidden when the boss is hit.
            m_asm.onAppearAniStartPlay = ( aniName ) =>
            {
                m_horseCoin.SetActive( true );
                Com.Assert( m_horseCoin != null, "m_horseCoin == null" );
                m_horseCoin.animation.Stop();
                m_horseCoin.animation.Play( "coinstory" );
            };

            m_asm.onIdleAniStartPlay = ( aniName ) =>
            {
                m_horseCoin.SetActive( true );
                Com.Assert( m_horseCoin != null, "m_horseCoin == null" );
                m_horseCoin.animation.Stop();
                if ( aniName == "newyear" )
                {
                    m_horseCoin.animation.Play( "coinnewyear", PlayMode.StopAll);
                }
                else
                {
                    m_horseCoin.animation.Play( "coinnewyearB", PlayMode.StopAll );
                }
            };

            m_asm.onHitedAniStartPlay = ( aniName ) =>
            {
                Com.Assert( m_horseCoin != null, "m_horseCoin == null" );
                m_horseCoin.animation.Stop();
                m_horseCoin.SetActive( false );
            };
        }
    }

    private IEnumerator generateFlyPigFire()
    {
        yield return new WaitForSeconds( 12.0f );

        ParticleManager.instance.PlayParticle( 21, gameObject.transform.FindChild( "Hips/Spine" ), new Vector3( 0.2f, 0f, 0f ),
                Vector3.one, Vector3.zero );
    }

    /// <summary>
    /// Entrance timeline from this call: particle 10 and the stop-fire tip at 0 s, APPEAR at 3 s
    /// and visible at 3.5 s. For id 102 the hit-screen and shake follow at 4.5 s; the boss intro
    /// comes at 5.5 s, or at 9.5 s for id 103.
    /// </summary>
    private void _actAppear()
    {
        ParticleManager.instance.PlayParticle( 10 );

        MiscGUITips.instance.ShowStopFire();

        StartCoroutine( "waitToAppear" );
    }

    private IEnumerator waitToAppear()
    {
        yield return new WaitForSeconds( 3.0f );

        Com.Assert( m_asm != null, "asm == null" );
        m_asm.ChangeState( AniStateManager.ASM_E.APPEAR );

        StartCoroutine( "waitToVisibility" );
    }

    private IEnumerator waitToVisibility()
    {
        yield return new WaitForSeconds( 0.5f );

        UnityUtils.setVisibility( gameObject, true );

        if ( m_cfgItem.id == 102 )
        {
            StartCoroutine( waitToShowHitScreen() );
        }

        float time = 2f;
        if ( m_cfgItem.id == 103 )
        {
            time = 6f;
        }

        StartCoroutine( waitToIntroBoss( ( MonsterType )m_cfgItem.id, time ) );
    }

    private IEnumerator waitToShowHitScreen()
    {
        yield return new WaitForSeconds( 1f );

        // 载入HIT屏幕效果
        GameKernalObjects.s_camEffectMgr.Begin( CamEffect_E.HIT_SCREEN, 0 );

        // 震动效果
        GameKernalObjects.s_camEffectMgr.Begin( CamEffect_E.SHAKE, 0 );
    }

    private IEnumerator waitToIntroBoss( MonsterType type, float time )
    {
        yield return new WaitForSeconds( time );

        GameKernalObjects.s_bossHintMgr.BossHint( BossHintManager.BossHint_E.BOSS_INTRO, type );        
    }

    private void _actDeadBehaviour()
    {
        // The collider is removed only together with an existing rigidbody, so the dead monster
        // stops taking part in physics.
        if ( gameObject.rigidbody != null )
        {
            GameObject.Destroy( gameObject.rigidbody );
            GameObject.Destroy( gameObject.collider );
        }

        _invokeStateListeners( MonsterStateChangeCode.MonsterDead );

        playDeadParticles();
    }

    private void _actDestroyBehaviour()
    {
        // The dying component is added to this object with the config's action flags. The parent,
        // which contains this object, is destroyed half a second later.
        gameObject.AddComponent<MonsterDying_mono>().startDying( m_cfgItem.deadAction, this );

        // 删除
        // 需要延迟一下
        GameObject.Destroy( gameObject.transform.parent.gameObject, 0.5f );

        // In standalone mode, a monster with the same id, object id and slot and with full blood
        // is re-added 0.3 s later, before the 0.5 s parent destruction.
        if ( Com.isStandaloneEnabled )
        {
            // 为了测试，我添加复制对象的功能
            StartCoroutine( "_bornAgain" );
        }
    }

    private IEnumerator _bornAgain()
    {
        yield return new WaitForSeconds( 0.3f );

        GameKernalObjects.s_zombieRoulette.addMonster( m_cfgItem.id, m_objectId, m_slot, m_maxBloodBuffer, m_maxBloodBuffer );
    }

    /// <summary>
    /// 当怪物Config Item更新时
    /// 初始化动作。
    /// </summary>
    private void _configItemChanged()
    {
        if ( m_cfgItem == null )
        {
            return;
        }

        // Init must run before Update ticks the manager; the config's scaleFactor is then applied
        // to the inherited m_transform.
        m_asm = new AniStateManager( gameObject.GetComponent<Animation>(), m_cfgItem );
        m_asm.Init();

        Transform scaleTransform = m_transform;
        scaleTransform.localScale = m_cfgItem.scaleFactor;
    }

    /// <summary>
    /// 通知状态侦听器。
    /// </summary>
    /// <param name="code">状态改变代码</param>
    private void _invokeStateListeners( MonsterStateChangeCode code )
    {
        // Listeners are called in the order they subscribed.
        foreach ( IMonsterStateListener listener in m_stateListeners )
        {
            listener.monsterStateChanged( code );
        }
    }

    void OnDestroy()
    {
        // For the flying pig, this records the seconds from first hit to destruction and the hit
        // count. If it was never hit, m_firstTime is 0 and the full elapsed game time is recorded.
        if ( m_cfgItem.id == 102 )
        {
            m_gameStatistic.DEBUG_flyPigTime = Time.time - m_firstTime;
            m_gameStatistic.DEBUG_flyPigCoin = m_hitsCoins;
        }
    }

    private void playDeadParticles()
    {
        if ( m_cfgItem == null )
        {
            return;
        }

        // The config's dead particle plays at the monster's position; bosses also get the smoke
        // sound.
        ParticleManager.instance.PlayParticle( m_cfgItem.deadParticle, m_transform.position );

        if ( MonsterManager.instance.IsBoss( m_cfgItem.id ) )
        {
            AudioManager.instance.PlayAudio( "smoke01.wav" );
        }
    }

    private void checkPosCanPlayIdleSound()
    {
        // The box is strict: x in (-4, 4) and z in (3, 5). A monster at x 0, z 4 is added once;
        // moving it to z 5 removes it.
        bool inBox = m_parentTrans.position.x > -4 && m_parentTrans.position.x < 4 &&
                     m_parentTrans.position.z > 3f && m_parentTrans.position.z < 5;
        if ( !m_isCanPlayIdleSound && inBox )
        {
            m_isCanPlayIdleSound = true;
            IdleAudioManager.instance.AddMonster( gameObject );
            return;
        }

        // A registered monster that is no longer inside the box is removed
        // from the idle audio list.
        if ( m_isCanPlayIdleSound && !inBox )
        {
            m_isCanPlayIdleSound = false;
            IdleAudioManager.instance.RemoveMonster( gameObject );
        }
    }
}
