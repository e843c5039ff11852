/*
 * Runs the one-shot super cannon as a state machine stepped by OnUpdate. APPEAR slides the cannon
 * 2 units along z into place, and FIRE waits for input or a timeout and launches a cannon ball.
 * DISAPPEAR waits for the cannon's animation to finish and slides it back, then switches to the
 * normal weapon and invokes m_fireEnd once. Each OnEnter restarts from APPEAR at the retracted
 * position.
 */
using System;
using UnityEngine;

public class SuperCannon : IWeapon {
  private const float TRANS_TIME = 0.5f;
  private const float COUNT_DOWN = 10f;
  private float m_audioCount;
  private GameObject m_superCannon;
  private Vector3 m_originPos;
  private Vector3 m_endPos;
  private float m_runTime;
  private State_E m_state;
  private static Vector3 CAN_BALL_SPEED = new Vector3(0, 4.5f, 25);
  private Rect m_mouseAttackRect = new Rect(220, 100, 584, 568);

  public override Weapon_E GetWeaponType() {
    return Weapon_E.SUPER_CANNON;
  }

  public override void Initialize() {
    GameObject prefab = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_Cannon);
    Com.Assert(prefab != null, "prefab == null");
    m_superCannon = GameObject.Instantiate(prefab) as GameObject;
    m_superCannon.SetActive(false);
    m_originPos = m_superCannon.transform.position;
    // Retracted position, 2 units back on z. APPEAR and DISAPPEAR lerp between this point and the
    // prefab's own position over TRANS_TIME.
    m_endPos = m_originPos + new Vector3(0, 0, -2);
    if (GameKernalObjects.s_mainScene != null) {
      m_superCannon.transform.parent = GameKernalObjects.s_mainScene.transform;
    }
  }

  public override void OnEnter() {
    m_state = State_E.APPEAR;
    m_superCannon.transform.position = m_endPos;
    m_superCannon.SetActive(true);
    m_runTime = 0;
    GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_SuperCannon, 13f);
    MiscGUITips.instance.ShowStopFire(2f);
  }

  public override void OnUpdate() {
    if (!m_isActive) {
      return;
    }

    switch (m_state) {
      case State_E.APPEAR:
        _updateAppear();
        break;
      case State_E.FIRE:
        _updateFire();
        break;
      case State_E.DISAPPEAR:
        _updateDisAppear();
        break;
    }
  }

  public override void OnExit() {
    m_superCannon.SetActive(false);
  }

  private void _updateAppear() {
    if (m_runTime < TRANS_TIME) {
      m_runTime += Time.deltaTime;
      // Lerp clamps its factor to 1, so a last frame that overshoots 0.5 s still lands exactly on
      // m_originPos.
      m_superCannon.transform.position = Vector3.Lerp(m_endPos, m_originPos, m_runTime / TRANS_TIME);
    } else {
      ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_HOLD_ENERGY, -1);
      m_state = State_E.FIRE;
      m_runTime = 0;
    }
  }

  private void _updateFire() {
    m_runTime += Time.deltaTime;
    if (m_runTime < COUNT_DOWN) {
      // Input is ignored for the first 1.5 s of FIRE. At COUNT_DOWN (10 s) the shot is made with
      // no input, so each pass through FIRE launches exactly one ball.
      if (m_runTime > 1.5f) {
		bool down = false;
		if (GameKernalObjects.guiManager != null) {
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
				down = m_mouseAttackRect.Contains(Input.mousePosition) && !LotteryTicketBehaviour_mono.IsRunning() && GameLogicUtil.IsMouseFree();
			}
		}
		if (Input.GetKeyDown(KeyCode.Space) || down) {
          __fire();
          m_state = State_E.DISAPPEAR;
          m_runTime = 0;
          m_superCannon.animation.Play();
        }
      }
    } else {
      __fire();
      m_state = State_E.DISAPPEAR;
      m_runTime = 0;
      m_superCannon.animation.Play();
    }
  }

  private void _updateDisAppear() {
    // DISAPPEAR holds until the animation started by the shot stops. Firing zeroed m_runTime, so
    // the slide back starts from 0.
    if (m_superCannon.animation.isPlaying) {
      return;
    }

    if (m_runTime < TRANS_TIME) {
      m_runTime += Time.deltaTime;
      m_superCannon.transform.position = Vector3.Lerp(m_originPos, m_endPos, m_runTime / TRANS_TIME);
    } else {
      // ChangeWeapon runs OnExit, which hides this cannon. The callback is cleared before it is
      // called, so it fires once and can register a new one.
      WeaponManager.ChangeWeapon(Weapon_E.NORMAL_WEAPON);
      if (m_fireEnd != null) {
        FireEnd End = m_fireEnd;
        m_fireEnd = null;
        End();
      }
    }
  }

  private void __fire() {
    // 删除现有的炮弹
    GameObject holCannonBall = GameObject.Find("Holpdapao(Clone)");
    if (holCannonBall != null) {
      GameObject.DestroyImmediate(holCannonBall);
    }
    GameObject cannonBallPref = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_CannonBall);
    GameObject canBall = GameObject.Instantiate(cannonBallPref) as GameObject;
    canBall.rigidbody.velocity = CAN_BALL_SPEED;
    GameKernalObjects.s_smallGameHintsMgr.ForceStopHint(DropItemSubType.DropItemSubType_SuperCannon);
    AudioManager.instance.PlayAudio("shootbomb.wav");
  }

  private enum State_E {
    APPEAR,
    FIRE,
    DISAPPEAR,
  }
}
