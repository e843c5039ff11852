/*
 * Moves the launcher from side to side, reads the keyboard to pick a bullet type and to fire, and
 * spawns coins from BulletManager with a launch velocity. Each frame, Update runs movement, server
 * sync, shooting and type selection in that order. Outside standalone mode, PlayerInfo decides
 * whether a shot is allowed, which type is used and whether high speed applies. In standalone mode
 * only the fire interval and the selected type matter. Type changes reach the texture through the
 * player's bulletTypeChanged event.
 */
using UnityEngine;

public class BulletLauncherBehaviour_mono : GameBehaviour
{
    // local animation
    private float m_runTime;
    private float m_moveDuration;
    /// <summary>
    /// The normal and fast launch velocities differ only in z, 15 against 18.
    /// </summary>
    private Vector3 m_normalSpeed = new Vector3(0, 7.4f, 15);
    private Vector3 m_accSpeed = new Vector3(0, 7.4f, 18);
    private Vector3 m_origiPos;
    private Vector3 m_currentPos;
    /// <summary>
    /// Earliest Time.time at which shootbullet will fire again.
    /// </summary>
    private float m_nextFireTime;
    private float m_nextBulletSyncTime;
    private GameStatics m_gameStatics;
    private BulletManager m_bulletManager;

    protected override void Awake()
    {
        base.Awake();
        _Awake();
    }

    void _Awake()
    {
        this.m_moveDuration = 0;
        this.m_nextFireTime = 0;
        this.m_nextBulletSyncTime = 0;
        this.m_gameStatics = GameStatics.instance;
        this.m_bulletManager = BulletManager.instance;

        // With its Rigidbody and Collider removed, the launcher moves only through the position
        // set in updateMove.
        Destroy(this.gameObject.GetComponent<Rigidbody>());
        Destroy(this.gameObject.GetComponent<Collider>());
        // The handler is subscribed here and also applied once in Start, so the texture matches
        // the current type before any change event.
        this.m_gameStatics.getLocalPlayer().bulletTypeChanged += this.onBulletTypeChange;
    }

    void Start()
    {
        // Needs a BulletBaseBehaviour_mono on this same object; the position captured here becomes
        // the center of the sweep.
        this.onBulletTypeChange(this.m_gameStatics.getLocalPlayer().bulletType);
        m_origiPos = m_transform.position;
    }

    void Update()
    {
        this.updateMove();
        this.updateSyncBulletToServer();
        this.updateShoot();
        this.updateBulletType();
    }

    #region operation

    private void updateMove()
    {
        if (Com.PAUSE_MOVE) return;

        // The phase grows 0.9 per second, so x swings 3 units to each side of the start with a
        // period of about 7 s (2π / 0.9). Pausing stops the phase without resetting it.
        m_moveDuration += Time.deltaTime * 0.9f;
        float xMove = Mathf.Sin(m_moveDuration) * 3;
        m_currentPos = m_transform.position;
        m_currentPos.x = xMove + m_origiPos.x;
        m_transform.position = m_currentPos;
    }

    private void updateShoot()
    {
        bool shoot = false;
        // fire
        if (!Com.isStandaloneEnabled)
        {
            // A key press always asks for a shot, but holding the key repeats only while launcher
            // effect 2 is on; standalone mode repeats on hold. shootbullet still limits the rate.
            shoot = Input.GetKeyDown(KeyCode.Space) || (Input.GetKey(KeyCode.Space) && this.m_gameStatics.getLocalPlayer().launcherEffectEnabled(2));
        }
        else
        {
            shoot = Input.GetKeyDown(KeyCode.Space) || Input.GetKey(KeyCode.Space);
        }
        if (shoot)
        {
            this.shootbullet();
        }

        // auto test fire
        if (Com.AUTO_RUN)
        {
            // Auto fire accumulates time and shoots once every AUTO_RUN_TIME, ignoring the key but
            // still passing through shootbullet's checks.
            m_runTime += Time.deltaTime;
            if (m_runTime >= Com.AUTO_RUN_TIME)
            {
                this.shootbullet();
                m_runTime = 0f;
            }
        }
    }

    private void updateBulletType()
    {
        bool arrowUp = Input.GetKeyDown(KeyCode.UpArrow);
        bool arrowDown = Input.GetKeyDown(KeyCode.DownArrow);
        bool key_1 = Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1);
        bool key_2 = Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.Alpha2);
        bool key_3 = Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Alpha3);
        bool key_4 = Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Alpha4);
        bool key_5 = Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.Alpha5);
        bool key_6 = Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Alpha6);
        bool key_7 = Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Alpha7);
        bool key_8 = Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Alpha8);
        bool key_9 = Input.GetKeyDown(KeyCode.Keypad9) || Input.GetKeyDown(KeyCode.Alpha9);

        // Arrow keys win over number keys, and at most one change happens per frame; up adds 1 and
        // down subtracts 1.
        if (arrowUp || arrowDown)
        {
            // change bullettype
            int delta = (arrowUp) ? 1 : -1;
            this.m_gameStatics.getLocalPlayer().incLocalBulletType(delta);
        }
        // 1 2 3 4 5 6 7 8 9
        else if (key_1)
        {
            m_gameStatics.getLocalPlayer().bulletType = 1;
        }
        else if (key_2)
        {
            m_gameStatics.getLocalPlayer().bulletType = 2;
        }
        else if (key_3)
        {
            m_gameStatics.getLocalPlayer().bulletType = 3;
        }
        else if (key_4)
        {
            m_gameStatics.getLocalPlayer().bulletType = 4;
        }
        else if (key_5)
        {
            m_gameStatics.getLocalPlayer().bulletType = 5;
        }
        else if (key_6)
        {
            m_gameStatics.getLocalPlayer().bulletType = 6;
        }
        else if (key_7)
        {
            m_gameStatics.getLocalPlayer().bulletType = 7;
        }
        else if (key_8)
        {
            m_gameStatics.getLocalPlayer().bulletType = 8;
        }
        else if (key_9)
        {
            m_gameStatics.getLocalPlayer().bulletType = 9;
        }
    }

    private void onBulletTypeChange(int newType)
    {
        this.gameObject.GetComponent<BulletBaseBehaviour_mono>().SetTextureOffset(newType);
    }

    private void updateSyncBulletToServer()
    {
        // Sends the local player's data whenever Time.time has reached m_nextBulletSyncTime; with
        // no local player nothing is sent.
        if (Time.time >= this.m_nextBulletSyncTime)
        {
            PlayerInfo p = this.m_gameStatics.getLocalPlayer();
            if (p != null)
            {
                p.syncDataToServer(this.m_remoteConnection);
            }
        }
    }

    private void shootbullet()
    {
        bool canShoot = false;
        if (Com.isStandaloneEnabled)
            canShoot = Time.time >= this.m_nextFireTime;
        else
            canShoot = Time.time >= this.m_nextFireTime && this.m_gameStatics.getLocalPlayer().canShoot();
        
        if (canShoot)
        {
            // The next allowed time is set before spawning, so a shot at time t blocks fire until
            // t + BULLET_INTERVAL.
            this.m_nextFireTime = Time.time + Com.BULLET_INTERVAL;
            _shootBullet();
        }
    }

    private void _shootBullet()
    {
        PlayerInfo p = m_gameStatics.getLocalPlayer();

        int bulletType = p.bulletType;
        // Standalone mode uses high speed for types above 3; networked play takes the type from
        // localShot() and high speed from launcher effect 1.
        bool highSpeed = bulletType > 3;
        if (!Com.isStandaloneEnabled)
        {
            bulletType = p.localShot();
            highSpeed = p.launcherEffectEnabled(1);
        }

        GameObject bullet = this.m_bulletManager.getBullet(bulletType);

        bullet.transform.position = this.gameObject.transform.position;
        // The coin starts at the launcher's current position, so the sweep decides where it is
        // launched from.
        bullet.GetComponent<Rigidbody>().velocity = highSpeed ? m_accSpeed : m_normalSpeed;
    }
    #endregion

}
