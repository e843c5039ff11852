/*
 * Builds and runs a death animation as a chain of wrappers around an IMonster. MonsterDying_mono
 * is added to the dying monster and acts as the root of the chain. startDying turns the config's
 * bit flags into the chain through getActionChain and sets a start time 0.5 s ahead. From then on,
 * Update calls the outermost link's startDyingAction once and forwards update each frame, with
 * each link passing inward to the root, whose own update and destroy are empty. Once 2 s have
 * passed since the start time, Update calls the root's own destroy every frame.
 */
using System;
using UnityEngine;

public class MonsterDyingBase : IMonster
{
    protected float m_durationSinceDead;
    /// <summary>
    /// The wrapped link or root; update and destroy forward to it.
    /// </summary>
    protected IMonster m_gameObject;

    public MonsterDyingBase( IMonster gameObject )
    {
        m_gameObject = gameObject;
        m_durationSinceDead = 0.0f;
    }

    public Transform getTransform()
    {
        return m_gameObject.getTransform();
    }

    public Renderer[] getRenders() 
    {
        return m_gameObject.getRenders();
    }

    /// <summary>
    /// Does nothing and does not call the wrapped link's start hook, so only the outermost link's
    /// start runs; update and destroy do forward inward.
    /// </summary>
    public virtual void startDyingAction()
    {

    }
    public virtual void update( float deltaT )
    {
        m_durationSinceDead += deltaT;
        m_gameObject.update( deltaT );
    }
    public virtual void destroy()
    {
        m_gameObject.destroy();
    }
}


//////////////////////////////////////////////////////////////////////////
// 死亡动作，逐帧淡出
//////////////////////////////////////////////////////////////////////////
public class MonsterDyingFadeOut : MonsterDyingBase
{
    public MonsterDyingFadeOut( IMonster gameObject )
        : base( gameObject )
    {

    }

    public override void startDyingAction()
    {
        base.startDyingAction();

        m_gameObject.getTransform().gameObject.AddComponent<GameObjectFading_mono>().startFading( true, 0.5f );
    }
}

//////////////////////////////////////////////////////////////////////////
// 死亡动作，自身旋转
//////////////////////////////////////////////////////////////////////////
public class MonsterDyingRotate : MonsterDyingBase
{
    public MonsterDyingRotate( IMonster gameObject )
        : base( gameObject )
    {
    }

    public override void update( float deltaT )
    {
        base.update( deltaT );

        Transform transform = getTransform();
        // 300 * 10 = 3000 degrees per second around the up axis, about 50 degrees per frame at 60
        // fps.
        transform.Rotate( Vector3.up, deltaT * ( 300f ) * 10f );
    }
}

//////////////////////////////////////////////////////////////////////////
// 死亡动作，缓慢上飘
//////////////////////////////////////////////////////////////////////////
public class MonsterDyingUpward : MonsterDyingBase
{
    public MonsterDyingUpward( IMonster gameObject )
        : base( gameObject )
    {
    }

    public override void update( float deltaT )
    {
        base.update( deltaT );

        Transform transform = getTransform();
        Vector3 localPosition = transform.localPosition;
        localPosition.y += deltaT * 0.2f; // 每秒上升0.2个世界单位
        transform.localPosition = localPosition;
    }
}

public static class MonsterDyingAction
{
    /// <summary>
    /// Bit flags that can be combined; for example, 6 means fly up and rotate.
    /// </summary>
    public static int Action_Null = 0;

    public static int Action_Fadeout = 1;   // 逐渐淡出
    public static int Action_Flyingup = 2;  // 缓慢上飘
    public static int Action_Rotate = 4;    // 自身旋转

    public static bool isFadeout( int dyingAction )
    {
        return ( dyingAction & MonsterDyingAction.Action_Fadeout ) != 0;
    }

    public static bool isFlyingup( int dyingAction )
    {
        return ( dyingAction & MonsterDyingAction.Action_Flyingup ) != 0;
    }

    public static bool isRotate( int dyingAction )
    {
        return ( dyingAction & MonsterDyingAction.Action_Rotate ) != 0;
    }
}


public class MonsterDying_mono : MonoBehaviour, IMonster
{
    private const float Max_dying_duration = 2.0f;

    private MonsterDyingBase m_monsterDyingBehaviour = null;
    private MonsterBaseBehaviour_mono m_monster;
    private float m_dyingStartTime = 0.0f;
    private bool m_dyingStarted = false;

	void Awake()
	{
        m_monsterDyingBehaviour = null;
        m_dyingStartTime = 0.0f;
        m_dyingStarted = false;
	}

    // Update is called once per frame
    void Update()
    {
        // Before startDying the start time is 0, so duration equals the game time, but there is no
        // chain to run yet.
        float duration = Time.time - m_dyingStartTime;

        if ( m_monsterDyingBehaviour != null && duration > 0.0f )
        {
            if ( !m_dyingStarted )
            {
                m_monsterDyingBehaviour.startDyingAction();
                m_dyingStarted = true;
            }
            m_monsterDyingBehaviour.update( Time.deltaTime );
        }

        if ( duration >= Max_dying_duration )
        {
            destroy();
        }
    }

    public void startDying( int dyingAction, MonsterBaseBehaviour_mono monster )
    {
        m_monster = monster;
        m_monsterDyingBehaviour = getActionChain( dyingAction, this );

        // Example: startDying at t = 10 s starts the chain at 10.5 s and reaches the 2 s limit at
        // 12.5 s.
        m_dyingStartTime =Time.time + 0.5f; // 延时0.5秒开始死亡动作
    }

    // Get Action Chain
    public static MonsterDyingBase getActionChain( int dyingAction, IMonster rootComponent )
    {
        // The wrapping order is fixed: fade-out innermost, then upward, then rotate outermost.
        // Flags 7 give Rotate(Upward(FadeOut(root))); flags 0 return null, and Update then runs
        // nothing.
        MonsterDyingBase monsterDyingChain = null;

        if ( MonsterDyingAction.isFadeout( dyingAction ) )
        {
            monsterDyingChain = new MonsterDyingFadeOut( rootComponent );
        }

        if ( MonsterDyingAction.isFlyingup( dyingAction ) )
        {
            if ( monsterDyingChain == null )
            {
                monsterDyingChain = new MonsterDyingUpward( rootComponent );
            }
            else
            {
                monsterDyingChain = new MonsterDyingUpward( monsterDyingChain );
            }
        }

        if ( MonsterDyingAction.isRotate( dyingAction ) )
        {
            if ( monsterDyingChain == null )
            {
                monsterDyingChain = new MonsterDyingRotate( rootComponent );
            }
            else
            {
                monsterDyingChain = new MonsterDyingRotate( monsterDyingChain );
            }
        }

        return monsterDyingChain;
    }

    //////////////////////////////////////////////////////////////////////////
    // IMonster
    public Transform getTransform()
    {
        // The root works on the object this component is attached to, which is the monster itself.
        return gameObject.transform;
    }
    public Renderer[] getRenders()
    {
        return gameObject.GetComponentsInChildren<Renderer>();
    }

    public void startDyingAction()
    {
    }
    public void update( float deltaT )
    {
    }
    public void destroy()
    {
    }
}
