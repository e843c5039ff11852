/*
 * Runs the laser weapon through APPEAR, READY, FIRE and DISAPPEAR. It slides in over one second
 * and fires on space or after 10 seconds. For the next 2 seconds it casts a fixed ray each frame
 * and damages any monster the ray hits. It then waits for its animation, slides back and switches
 * to the normal weapon.
 */
using System;
using UnityEngine;

public class SuperLaserCannon : IWeapon {
  private const float TRANS_TIME = 1f;
  private const float COUNT_DOWN = 10f;
  private const float STAY_TIME = 2f;
  private GameObject m_laserCannon;
  private Vector3 m_originPos;
  private Vector3 m_endPos;
  private Ray m_ray;
  private float m_runTime;
  private State_E m_state;

  public override Weapon_E GetWeaponType() {
    return Weapon_E.SUPER_LASER_CANNON;
  }

  public override void Initialize() {
    GameObject prefab = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_LaserCannon);
    Com.Assert(prefab != null, "prefab == null");
    m_laserCannon = GameObject.Instantiate(prefab) as GameObject;
    m_laserCannon.SetActive(false);
    m_originPos = m_laserCannon.transform.position;
    m_endPos = m_originPos + new Vector3(0, 0, -2);
    // The ray is fixed from these two points at setup, so it does not follow the cannon's
    // transform.
    Vector3 from = new Vector3(0, 3.211769f, -12.21315f);
    Vector3 to = new Vector3(0, 3.682325f, -8.374921f);
    Vector3 dir = (to - from);
    dir.Normalize();
    m_ray = new Ray(from, dir);
    if (GameKernalObjects.s_mainScene != null) {
      m_laserCannon.transform.parent = GameKernalObjects.s_mainScene.transform;
    }
  }

  public override void OnEnter() {
    m_state = State_E.APPEAR;
    m_laserCannon.transform.position = m_endPos;
    m_laserCannon.SetActive(true);
    m_runTime = 0;
  }

  public override void OnUpdate() {
    if (!m_isActive) {
      return;
    }

    switch (m_state) {
      case State_E.APPEAR:
        _updateAppear();
        break;
      case State_E.READY:
        _updateReady();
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
    m_laserCannon.SetActive(false);
  }

  private void _updateAppear() {
    if (m_runTime < TRANS_TIME) {
      m_runTime += Time.deltaTime;
      // With TRANS_TIME at 1, m_runTime serves directly as the Lerp factor and reaches the end
      // position after one second.
      m_laserCannon.transform.position = Vector3.Lerp(m_endPos, m_originPos, m_runTime);
    } else {
      m_state = State_E.READY;
      m_runTime = 0;
    }
  }

  private void _updateReady() {
    m_runTime += Time.deltaTime;
    if (m_runTime < COUNT_DOWN) {
      // Only the space key fires here; mouse input is not read. At 10 s the shot is taken
      // automatically.
      if (Input.GetKeyDown(KeyCode.Space)) {
        __fire();
        m_state = State_E.FIRE;
        m_runTime = 0;
        m_laserCannon.animation.Play();
      }
    } else {
      __fire();
      m_state = State_E.FIRE;
      m_runTime = 0;
      m_laserCannon.animation.Play();
    }
  }

  private void _updateFire() {
    m_runTime += Time.deltaTime;
    RaycastHit hitInfo;
    if (Physics.Raycast(m_ray, out hitInfo, 50)) {
      if (hitInfo.collider.gameObject.layer == GameResourceDef.Layer_monster) {
        int cost = 8;
        MonsterBaseBehaviour_mono monster = hitInfo.collider.gameObject.GetComponent<MonsterBaseBehaviour_mono>();
        // Damage per frame is ceil(8 × deltaTime). At 60 fps that is ceil(0.13) = 1, so about one
        // coin per frame over the 2-second stay, rising to 2 only when a frame takes longer than
        // 0.125 s.
        monster.hitByCoin(Mathf.CeilToInt(cost * Time.deltaTime));
        Debug.Log("hit by laser");
      }
    }
    // The debug line is drawn only in the editor and stays visible for COUNT_DOWN seconds.
    Debug.DrawRay(m_ray.origin, m_ray.direction, Color.red, COUNT_DOWN);
    if (m_runTime >= STAY_TIME) {
      m_runTime = 0;
      m_state = State_E.DISAPPEAR;
    }
  }

  private void _updateDisAppear() {
    // Waits for the animation started at firing. FIRE reset m_runTime, so the slide back runs a
    // full second.
    if (m_laserCannon.animation.isPlaying) {
      return;
    }
    if (m_runTime < TRANS_TIME) {
      m_runTime += Time.deltaTime;
      m_laserCannon.transform.position = Vector3.Lerp(m_originPos, m_endPos, m_runTime);
    } else {
      WeaponManager.ChangeWeapon(Weapon_E.NORMAL_WEAPON);
    }
  }

  private void __fire() {
    ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_LASER, -1);
  }

  private enum State_E {
    APPEAR,
    READY,
    FIRE,
    DISAPPEAR,
  }
}
