/*
 * Runs the default launcher, a bullet object stripped of physics that sways sideways. It fires on
 * space, on mouse presses inside a screen rectangle, or on a timer during auto-attack. Each
 * OnUpdate moves the launcher, reads the bullet-type keys, handles firing, advances the
 * double-attack flash and counts idle time toward an exit prompt. Shots are throttled by a
 * next-fire timestamp and, outside standalone mode, also by canShoot. Com.AUTO_RUN both starts the
 * timed shots here and is cleared once the auto-attack count is used up.
 */
using System;
using UnityEngine;

public class NormalWeapon : IWeapon {
  private float m_runTime;
  private float m_moveDuration = 0;
  private Vector3 m_origiPos;
  private Vector3 m_currentPos;
  private float m_nextFireTime = 0;
  private GameStatics m_gameStatics;
  private BulletManager m_bulletManager;
  private GameObject m_bulletLauncher;
  private  Vector3 m_normalSpeed = new Vector3(0, 7.4f, 15);
  private  Vector3 m_accSpeed = new Vector3(0, 7.4f, 18);
  private DoubleAttack m_doubAttack;
  private int m_autoAttackCount;
  private int m_curCount;
  private bool m_isStartAutoAttack;

  /// <summary>
  /// Screen-pixel area, with its origin at the bottom-left like Input.mousePosition, where a held
  /// mouse button fires: x runs from 220 to 804 and y from 100 to 668.
  /// </summary>
  private Rect m_mouseAttackRect = new Rect(220, 100, 584, 568);

  public override Weapon_E GetWeaponType() {
    return Weapon_E.NORMAL_WEAPON;
  }

  public override void Initialize() {
    // The launcher is itself a type-1 bullet from BulletManager. It is repositioned and turned
    // into a static prop by destroying its Rigidbody and Collider below.
    m_bulletLauncher = BulletManager.instance.getBullet(1);
    m_bulletLauncher.name = "bulletLanucher";
    // 重设置炮筒位置和大小
    m_bulletLauncher.transform.localPosition = new Vector3(0, 1.751436f, -9.250277f);
    m_bulletLauncher.transform.localScale = Vector3.one;
    m_moveDuration = 0;
    m_nextFireTime = 0;
    m_gameStatics = GameStatics.instance;
    m_bulletManager = BulletManager.instance;
    // 销毁不需要的对象
    GameObject.Destroy(m_bulletLauncher.GetComponent<Rigidbody>());
    GameObject.Destroy(m_bulletLauncher.GetComponent<Collider>());
    m_gameStatics.getLocalPlayer().bulletTypeChanged += onBulletTypeChange;
    m_origiPos = m_bulletLauncher.transform.position;
    // 双倍攻击的初始化
    m_doubAttack = new DoubleAttack();
    m_doubAttack.Init(m_bulletLauncher);
    m_isActive = true;
    createExitTip();
  }

  public override void OnEnter() {
    m_bulletLauncher.SetActive(true);
    onBulletTypeChange((int)m_gameStatics.getLocalPlayer().bulletType);
  }

  /*********************************All Function************************************/
  // 双倍攻击
  public void SetDoubleAttack(float time) {
    GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_DoubleAttack_5, time);
    m_doubAttack.OnEnter(time);
  }
  // 自动攻击的设置
  public void StartAutoRun(int count) {
    m_isStartAutoAttack = true;
    Com.AUTO_RUN = true;
    m_curCount = 0;
    m_autoAttackCount = count;
    // 没有完成任务与有完成任务的时间不同
    if (count > 10) {
      GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_AutoAttack_30, 30f);
    } else {
      GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_AutoAttack_10, 10f);
    }
    MiscGUITips.instance.ShowStopFire();
  }

  // 更新子弹运动和发射
  public override void OnUpdate() {
    if (!m_isActive) {
      return;
    }

    updateMove();
    updateBulletType();
    updateShoot();
    m_doubAttack.OnUpdate();
    gameExitTip();
  }

  public override void OnExit() {
    m_bulletLauncher.SetActive(false);
  }

  // 是否双倍攻击
  public bool IsDoubleAttack() {
    // True while the flash timer started by SetDoubleAttack is running. Before any OnEnter, the
    // first OnUpdate marks it finished, because the duration starts at 0.
    return (!m_doubAttack.IsFinish());
  }
  // 获取自动攻击的次数
  public int CurAutoAttack {
    // Shots left in the current auto-attack; for example, 10 granted and 3 fired gives 7. It reads
    // 0 once the count is used up.
    get { return m_autoAttackCount - m_curCount; }
  }

  // 移动处理逻辑
  private void updateMove() {
    if (Com.PAUSE_MOVE) {
      return;
    }
    // 持续移动
    m_moveDuration += Time.deltaTime * 0.9f;
    float swayX = Mathf.Sin(m_moveDuration) * 3f;
    m_currentPos = m_bulletLauncher.transform.position;
    m_currentPos.x = swayX + m_origiPos.x;
    m_bulletLauncher.transform.position = m_currentPos;
  }

  // 发射处理逻辑
  private void updateShoot() {
    bool down = false;
    // 鼠标按下发射
    if (GameKernalObjects.guiManager != null) {
      if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
        // Holding the button counts as a press on every frame, but the BULLET_INTERVAL cooldown in
        // shootbullet still caps the rate. Presses are ignored while the lottery runs or while the
        // mouse is not free.
        down = m_mouseAttackRect.Contains(Input.mousePosition) && !LotteryTicketBehaviour_mono.IsRunning() && GameLogicUtil.IsMouseFree();
      }
    }
    if (Input.GetKeyDown(KeyCode.Space) || down) {
      if (!WeaponManager.StopFire) {
        shootbullet();
      }
    }

    // Auto-attack fires every Com.AUTO_RUN_TIME seconds whatever WeaponManager.StopFire says,
    // because StopFire only blocks manual shots.
    if (Com.AUTO_RUN) {
      m_runTime += Time.deltaTime;
      if (m_runTime >= Com.AUTO_RUN_TIME) {
        shootbullet();
        m_runTime = 0;
      }
    }
  }

  // 切换子弹的逻辑
  private void updateBulletType() {
    bool scrollUp = Input.GetKeyDown(KeyCode.UpArrow);
    bool scrollDown = Input.GetKeyDown(KeyCode.DownArrow);
    if (scrollUp || scrollDown) {
      // Up wins when both arrows are pressed in the same frame. Keypad or top-row 1 jumps straight
      // to type 1.
      int delta = scrollUp ? 1 : -1;
      m_gameStatics.getLocalPlayer().incLocalBulletType(delta);
    } else if (Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.Alpha1)) {
      m_gameStatics.getLocalPlayer().bulletType = 1;
    }
  }

  private void onBulletTypeChange(int newType) {
    m_bulletLauncher.GetComponent<BulletBaseBehaviour_mono>().SetTextureOffset(newType);
  }

  // 发射子弹逻辑
  private void shootbullet() {
    bool shootAble = false;
    if (Com.isStandaloneEnabled) {
      // Standalone mode needs only the cooldown; otherwise the player must also pass canShoot. A
      // shot that goes through sets the next allowed time one BULLET_INTERVAL later.
      shootAble = Time.time >= m_nextFireTime;
    } else {
      shootAble = Time.time >= m_nextFireTime && m_gameStatics.getLocalPlayer().canShoot();
    }
    if (shootAble) {
      m_nextFireTime = Time.time + Com.BULLET_INTERVAL;
      _shootBullet();
    }

    //所有子弹用完打开购买窗口
    if (!m_gameStatics.getLocalPlayer().canShoot() && GameStatics.instance.getLocalPlayer().bulletLeft < GameStatics.instance.bulletMinType && !Com.FIRST_GAME) {
      //魔石不足弹出商城
      if ((GameKernalObjects.s_guiImplMgr.m_buyBulletWindow != null) && (GameKernalObjects.s_guiImplMgr.m_buyBulletWindow.isHide())) {
        // Shown only when the player cannot shoot, has fewer bullets left than bulletMinType and
        // is past the first game, and the window exists and is hidden. The check runs on every
        // fire attempt, including auto-attack ticks.
        GameKernalObjects.s_guiImplMgr.m_buyBulletWindow.show();
      }
    }
  }
  // 创建子弹的逻辑
  private void _shootBullet() {
    PlayerInfo info = m_gameStatics.getLocalPlayer();
    int bulletType = info.bulletType;
    // In standalone mode the special effect comes from the type (above 3). Otherwise the type
    // comes from localShot and the effect from the Acceleration launcher effect. A mismatch with
    // the stored type is only logged.
    bool hasSpecialEffect = bulletType > 3;
    if (!Com.isStandaloneEnabled) {
      bulletType = info.localShot();
      hasSpecialEffect = info.launcherEffectEnabled(LauncherEffect.Acceleration);
    }
    if (bulletType != info.bulletType) {
      Debug.LogError("error, " + bulletType + " local bulletType " + info.bulletType);
    }
    GameObject bullet = m_bulletManager.getBullet(bulletType);
    Vector3 fromPos = m_bulletLauncher.transform.position;
    bullet.transform.position = fromPos;
    bullet.GetComponent<Rigidbody>().velocity = hasSpecialEffect ? m_accSpeed : m_normalSpeed;
    m_gameStatics.DEBUG_temLaunched++;
    if (!(m_doubAttack.IsFinish())) {
      AudioManager.instance.PlayAudio("shoot1x.wav");
    } else {
      AudioManager.instance.PlayAudio("shoot2x.wav");
    }
    if (m_isStartAutoAttack) {
      m_curCount++;
      if (m_curCount >= m_autoAttackCount) {
        m_isStartAutoAttack = false;
        GameKernalObjects.s_pullpar.ForceStopStayShowEnd();
        Com.AUTO_RUN = false;
        MiscGUITips.instance.HideStopFire();
        Debug.LogWarning("autoRun: "+m_curCount);
      }
    }
    // The first shot of the first game stops the play guide. This happens only if the guide
    // exists; otherwise FIRST_GAME stays set.
    if (Com.FIRST_GAME && GameKernalObjects.s_guiImplMgr.playGuide != null) {
      GameKernalObjects.s_guiImplMgr.playGuide.Stop();
      Com.FIRST_GAME = false;
    }
  }
  private float m_deltaTime;
  private float m_begintime;
  private float m_startTime;
  private float m_endTime;
  private GameObject m_exitTipPlane;
  private UILabel m_exitLabel;
  private int m_exitCountdown = 30;
  private void gameExitTip() {
	// Any key or mouse button, an active scratch, or LoadHandselGame.s_IsEnable counts as
	// activity. Activity resets every idle timer and hides the prompt.
	if (Input.anyKey || LotteryTicketBehaviour_mono.instance.IsScrapeing || LoadHandselGame.s_IsEnable) {
		m_deltaTime = 0;
		m_begintime = Time.time;
		m_startTime = m_endTime = 0;
		m_exitCountdown = 30;
		disAppearExitTip();
	} else {
		m_deltaTime = Time.time - m_begintime;
		// After 120 idle seconds, m_exitCountdown counts down from 30 once a second and the game quits
		// when it goes below 0.
		if (m_deltaTime >= 120) {
			m_endTime += Time.deltaTime;
			// Trace: with both values at 0, m_endTime reaches 1.02, so n is 1, both become 0.02
			// and the countdown goes from 30 to 29, carrying the leftover fraction forward. The
			// prompt first shows 29 at about 121 idle seconds, and the quit comes on the 31st
			// tick, at about 151 seconds.
			int n = (int)((m_endTime - m_startTime) / 1);
			if (n >= 1) {
				m_endTime = (m_endTime - m_startTime) % 1;
				m_startTime = m_endTime;
				m_exitCountdown -= n;
				if (m_exitCountdown < 0) {
					GameLogicUtil.QuitGame(true);
					return;
				}
				appearExitTip(m_exitCountdown);
			}
		}
	}
  }
  private void createExitTip() {
    m_exitTipPlane = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_topPanel, "exitTipPlane(Plane)", new Vector3(0, 0, -0.6f), false);
    // On failure nothing else is built and m_exitLabel stays null. appearExitTip checks the panel
    // first, so it never reaches the null label.
    if (null == m_exitTipPlane) {
      Debug.LogError("Error : create m_exitTipPlane is failed ! --- TL");
      return;
    }
    m_exitTipPlane.SetActive(false);
    UIAtlas atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
    NGUIComponentFactory.createSprite<UISprite>(m_exitTipPlane, "exitTip(sprite)", atlas, "exitTip", new Vector3(0, -280, 0), UIWidget.Pivot.Center, true);
    GameObject go = NGUIComponentFactory.createLabel(m_exitTipPlane, "exitTimeTip(Lable) 120", GlobalFont.font, new Vector3(-116, -278.83f, -0.1f), 0, UIWidget.Pivot.Center, 15, 0xFFFF00FF, UILabel.Effect.None, 0xFF484848, true);
    UILabel timeLabel = go.GetComponent<UILabel>();
    timeLabel.text = "120";
    go = NGUIComponentFactory.createLabel(m_exitTipPlane, "exitTimeTip(Lable)", GlobalFont.font, new Vector3(143, -278.83f, -0.1f), 0, UIWidget.Pivot.Center, 20, 0xFFFF00FF, UILabel.Effect.None, 0xFF484848, true);
    m_exitLabel = go.GetComponent<UILabel>();
    m_exitLabel.text = "30";
  }
  private void appearExitTip(int secondsLeft) {
    if (null == m_exitTipPlane) {
      Debug.LogError("Error : m_exitTipPlane is null! --- TL");
      return;
    }
    m_exitTipPlane.SetActive(true);
    m_exitLabel.text = secondsLeft.ToString();
  }
  private void disAppearExitTip() {
    m_exitCountdown = 30;
    if (null != m_exitTipPlane) {
      m_exitTipPlane.SetActive(false);
    } else {
      Debug.LogError("Error : m_exitTipPlane is null! --- TL");
    }
  }
}
