/*
 * Drives a fired cannon ball. Each frame it is destroyed once it falls to y -0.5 or below. Its
 * first collision or trigger contact spreads coin damage over the struck monster and its roulette
 * neighbours, plays the explosion effect and sound, and destroys the ball. Every contact plays the
 * camera animation, and a collision also pushes the local player's data to the server.
 */
using UnityEngine;

/// <summary>
/// 炸弹行为
/// </summary>
public class CannonBallBehaviour_mono : GameBehaviour {

  /// <summary>
  /// Makes damage, effects and destruction happen once, even when several contacts arrive before
  /// the deferred Destroy takes effect at the end of the frame.
  /// </summary>
  private bool m_isFirstTrigger;

  protected override void Awake() {
    base.Awake();
    _Awake();
  }

  private void _Awake() {
    m_isFirstTrigger = true;
  }

  private void Update() {
    checkBound();
  }

  private void OnCollisionEnter(Collision collision) {
    hitSomeThing(collision.collider.gameObject);
    PlayerInfo info = GameStatics.instance.getLocalPlayer();
    if (info != null) {
      info.syncDataToServer(GameKernalObjects.remoteConnection);
    }
  }

  private void OnTriggerEnter(Collider targetCollider) {
    hitSomeThing(targetCollider.gameObject);
  }

  private void hitSomeThing(GameObject obj) {
    if (m_isFirstTrigger) {
      // Com.smallGameType holds the super-cannon subtype only while this block runs and is set
      // back to None at its end, so the calls made in between run with it set.
      Com.smallGameType = DropItemSubType.DropItemSubType_SuperCannon;
      m_isFirstTrigger = false;
      if (obj.layer == GameResourceDef.Layer_monster) {
        shareHited(obj);
      }
      // 删除自身
      Destroy(gameObject);
      // 爆炸粒子
      Vector3 pos = gameObject.transform.position;
      // Unity's Destroy waits until the end of the frame, so the transform can still be read here.
      // The effect is placed one unit lower on z than the ball.
      pos.z -= 1;
      ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_SUPER_CANNON, pos);
      AudioManager.instance.PlayAudio("hitbomb.wav");
      Com.smallGameType = DropItemSubType.DropItemSubType_None;
    }

    Animation ani = Camera.mainCamera.animation;
    Com.Assert(ani != null, "ani == null");
    ani.Play("dp_camera");
  }

  /// <summary>
  /// Splits 10 coins of damage. With both neighbours present, the struck monster takes 5, the next
  /// takes 3 and the previous takes 2. With one neighbour the split is 6 and 4, and a monster with
  /// no neighbours takes all 10. A boss takes the full 10, and a monster with a negative slot takes
  /// nothing.
  /// </summary>
  private void shareHited(GameObject obj) {
    int coin = 10;
    MonsterBaseBehaviour_mono bmm = obj.GetComponent<MonsterBaseBehaviour_mono>();
    if (bmm != null) {
      if (bmm.Slot < 0) { // 非庄家
        return;
      }
      // Slots wrap within 0..11: slot 11 gives next 0 and slot 0 gives prev 11.
      int nextSolt = bmm.Slot + 1;
      nextSolt = nextSolt > 11 ? 0 : nextSolt;
      int prevSolt = bmm.Slot - 1;
      prevSolt = prevSolt < 0 ? 11 : prevSolt;
      MonsterBaseBehaviour_mono nextMonster = GameKernalObjects.s_zombieRoulette.GetMonsterBySlot(nextSolt);
      MonsterBaseBehaviour_mono prevMonster = GameKernalObjects.s_zombieRoulette.GetMonsterBySlot(prevSolt);
      if (nextMonster != null && prevMonster != null) {
        bmm.hitByCoin(5);
        nextMonster.hitByCoin(3);
        prevMonster.hitByCoin(2);
      } else if (nextMonster != null) {
        bmm.hitByCoin(6);
        nextMonster.hitByCoin(4);
      } else if (prevMonster != null) {
        bmm.hitByCoin(6);
        prevMonster.hitByCoin(4);
      } else {
        bmm.hitByCoin(coin);
      }
    } else {
      BossBaseBehaviour_mono boss = obj.GetComponent<BossBaseBehaviour_mono>();
      if (boss != null) {
        boss.hitByCoin(coin);
      }
    }
  }

  private void checkBound() {
    if (m_transform.position.y <= -0.5f) { // 超出边界删除
      Destroy(gameObject);
    }
  }
}
