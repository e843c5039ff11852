/*
 * Drives one launched coin through its physics life. It starts as a Z-frozen trigger and turns
 * into a solid collider on its first non-coin trigger contact. On its first collision it scores a
 * hit and forces the coin downward and backward. It ends in destroyBullet when it enters a pool or
 * return boundary or falls below y = -1. destroyBullet credits the debug counters, and the local
 * player unless standalone, by the config's bulletID, so configItem must be assigned after Awake
 * and before the coin is destroyed. A static list shared by all coins tracks those that have
 * crossed the friction-restore wall.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletBaseBehaviour_mono : GameBehaviour
{
    /// <summary>
    /// True until the first OnCollisionEnter; only that first contact scores a hit, plays hit audio
    /// and clamps the velocity.
    /// </summary>
    private bool m_firstCollision;
    private PhysicMaterial m_colliderMaterial;	
	private BulletConfigItem m_configItem;
	/// <summary>
	/// Guards m_RestoredBullets so a coin is added at most once, whether through the wall trigger
	/// or through restoreBullet.
	/// </summary>
	private bool m_bRestoredInList;
	private float MAX_SPEED = 4.0f;

    /// <summary>
    /// Static, so it is shared by every coin and outlives instances; destroyBullet removes a coin
    /// from it before destroying that coin.
    /// </summary>
    private static List<GameObject> m_RestoredBullets = new List<GameObject>();
	
    protected override void Awake()
    {
        base.Awake();
        _Awake();
    }

    void _Awake()
    {
        m_firstCollision = true;

		m_configItem = null;

        changeCoinFriction(true);

        // Coins start as triggers so OnTriggerEnter sees the first contact, and that handler makes
        // the collider solid on any non-coin layer.
        collider.isTrigger = true;
        
        // Keeps the coin in its launch plane until it reaches the friction-restore wall, which
        // clears all constraints.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		
		m_bRestoredInList = false;
    }
	
    void Update()
    {
        checkBound();
    }

	void OnCollisionEnter(Collision collision) {
		int layer = collision.gameObject.layer;

		if (m_firstCollision) {
			m_firstCollision = false;

			if (layer == GameResourceDef.Layer_monster) {
				IdleAudioManager.instance.Reset();

                GameObject monster = collision.transform.gameObject;
                Com.Assert(monster != null, "monster == null");

				// A monster component is checked first, and a boss only if that is missing; a hit
				// on neither still gets the velocity clamp and hit sound. m_configItem must be set
				// here or reading bulletID throws.
				MonsterBaseBehaviour_mono m = monster.GetComponent<MonsterBaseBehaviour_mono>();
				if (m != null) {
	                m.hitByCoin(m_configItem.bulletID);
	                generateCDParticle(collision.gameObject.transform);
				} else {
                    BossBaseBehaviour_mono b = monster.GetComponent<BossBaseBehaviour_mono>();
                    if (b != null)
                    {
                        b.hitByCoin(m_configItem.bulletID);
                        generateCDParticle(collision.gameObject.transform);
                    }
				}

                // After a hit, y is forced to at most -3 and z to at most -1.5. For example, (0.5,
                // 2, 4) becomes (0.5, -3, -1.5), while (0.5, -5, -2) is left unchanged.
                if (this.rigidbody.velocity.y > -3f)
                {
                    Vector3 coinVelocity = this.rigidbody.velocity;
                    coinVelocity.y = -3.0f;
                    this.rigidbody.velocity = coinVelocity;
                }
  

                if (this.rigidbody.velocity.z > -1.5f)
                {
                    Vector3 coinVelocity = this.rigidbody.velocity;                 
                    coinVelocity.z = -1.5f;
                    this.rigidbody.velocity = coinVelocity;
                }

                // The 2x sound is chosen while either double-attack drop item is current, the same
                // test generateCDParticle uses for its effect.
                if (GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_5 ||
                    GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_10)
                {
                    AudioManager.instance.PlayAudio("hit2x.wav");
                }
                else
                {
					AudioManager.instance.PlayAudio("hit1x.wav");
				}
			} else {
                AudioManager.instance.PlayAudio("coinhitwall.wav");
            }
		}

        // trigger from coin
        if (layer == GameResourceDef.Layer_coins) {
            // Ratio of returned to destroyed coin value; while nothing has been destroyed it is
            // the raw returned total.
            float returnedCoinRatio = m_gameStatistic.DEBUG_coinReturned;
            if (m_gameStatistic.DEBUG_coinDestroyed > 0) {
                returnedCoinRatio = (float)m_gameStatistic.DEBUG_coinReturned / m_gameStatistic.DEBUG_coinDestroyed;
            }
            // Inside 0.99 to 1.01 nothing changes. Otherwise the ratio is clamped to 0.55 to 1.45
            // and scales the x velocity of each coin moving slower than 1. For example, 60
            // returned over 100 destroyed gives 0.6, so an x speed of 0.5 becomes 0.3, while 200
            // over 100 clamps to 1.45.
            if (returnedCoinRatio > 1.01f || returnedCoinRatio < 0.99f) {
                if (returnedCoinRatio < 0.55f) returnedCoinRatio = 0.55f;
                if (returnedCoinRatio > 1.45f) returnedCoinRatio = 1.45f;

                Vector3 velocity = Vector3.zero;
                if (rigidbody.velocity.magnitude < 1) {
                    velocity = rigidbody.velocity;
                    velocity.x = velocity.x * returnedCoinRatio;
                    rigidbody.velocity = velocity;
                }
                if (collision.rigidbody.velocity.magnitude < 1) {
                    velocity = collision.rigidbody.velocity;
                    velocity.x = velocity.x * returnedCoinRatio;
                    collision.rigidbody.velocity = velocity;
                }
            }
        }
    }

    void OnTriggerEnter(Collider targetCollider)
    {
        int layer = targetCollider.gameObject.layer;        
		
		if (layer != GameResourceDef.Layer_coins) {
			// Once the collider is solid, later contacts arrive through OnCollisionEnter; trigger
			// contacts with other coins leave it a trigger.
			if (collider.isTrigger) {
				collider.isTrigger = false;
			}
		}

        switch (targetCollider.gameObject.layer)
        {
            case GameResourceDef.Layer_restoreCoinFriction: // BOUNDARY_WALL												
                // Clearing all constraints lets the coin move in depth once it is past this wall.
                rigidbody.constraints = RigidbodyConstraints.None;
     
                changeCoinFriction(false);
				
				if (!m_bRestoredInList) {
					m_bRestoredInList = true;
					m_RestoredBullets.Add(this.gameObject);
				}
				
				AudioManager.instance.PlayAudio("coinhitwall.wav");
                break;
            case GameResourceDef.Layer_destroyCoin: // BOUNDARY_COIN_POOL
                this.destroyBullet(BulletDestroyReason.goto_coin_pool);
                break;
            case GameResourceDef.Layer_bullet_return: // BOUNDARY_RETURN_TO_IOPLAYER
                this.destroyBullet(BulletDestroyReason.recyle_as_bullet);
                break;            
        }
    }

    private void checkBound()
    {
        // check y, if y <= -1 destory bullet as COIN_POOL.
        if (m_transform.position.y <= -1f)
        {
            this.destroyBullet(BulletDestroyReason.goto_coin_pool);
        }
    }

    private void limitSpeed()
    {
        if(rigidbody == null)
        {
            return;
        }

        if (rigidbody.velocity.magnitude > MAX_SPEED)
        {
            float k = rigidbody.velocity.magnitude / MAX_SPEED;

            rigidbody.velocity = rigidbody.velocity / k;

            Debug.Log(rigidbody.velocity);
        }
    }

    private void destroyBullet(BulletDestroyReason reason)
    {		
		// The coin leaves the static list before Destroy, so the list never holds it afterwards.
		// Unity applies Destroy at the end of the frame, so configItem is still readable in the
		// code below.
		m_RestoredBullets.Remove(this.gameObject);
		m_bRestoredInList = false;
        Destroy(this.gameObject);
		
		// Networked play credits the local player: pool coins go to bulletSide, and returned coins
		// go to both bulletLeft and bulletReturn. Each tip shows once, because its TipsConfig flag
		// is cleared when it is first shown.
		if (!Com.isStandaloneEnabled) {
			PlayerInfo player = GameStatics.instance.getLocalPlayer();
			
			if (reason == BulletDestroyReason.goto_coin_pool) {
                player.bulletSide += configItem.bulletID;
				m_gameStatistic.DEBUG_coinDestroyed += configItem.bulletID;

                if (TipsConfig.instance.mFtFailedToGot == true)
                {
                    TipsConfig.instance.mFtFailedToGot = false;
                    GameTips.instance.Show(GameTips.GameTips_E.FtFailedToGot, NGUIPanelObjects.s_centerPanel,new Vector3(268.6641f, -79.12394f, 3f),7.0f);
                }
            } else if (reason == BulletDestroyReason.recyle_as_bullet) {
                player.bulletLeft += configItem.bulletID;
                player.bulletReturn += configItem.bulletID;
                m_gameStatistic.DEBUG_coinReturned += configItem.bulletID;
                generateReturnCoinParticle();
                GameKernalObjects.s_dropCoinHintMgr.AddCoin(1);

                if (TipsConfig.instance.mFtSuccessToGot == true)
                {
                    TipsConfig.instance.mFtSuccessToGot = false;
                    GameTips.instance.Show(GameTips.GameTips_E.FtSuccessToGot, NGUIPanelObjects.s_centerPanel, new Vector3(-44.92798f, -278.4921f, 3f), 7.0f);
                }
            }
			
			// no need to remove it from the IOPlayer's bulletList, we can manage it on the server side.
		} else {
			// Standalone mode only updates the debug counters and plays the return effects; player
			// totals are left alone.
			if (reason == BulletDestroyReason.goto_coin_pool) {
				m_gameStatistic.DEBUG_coinDestroyed += configItem.bulletID;
			} else if (reason == BulletDestroyReason.recyle_as_bullet) {
				m_gameStatistic.DEBUG_coinReturned += configItem.bulletID;
                generateReturnCoinParticle();
				GameKernalObjects.s_dropCoinHintMgr.AddCoin(1);
			}
		}
    }

    private void generateReturnCoinParticle() {
        // Only x follows the coin; y and z are fixed, so the effect always appears at the same
        // height and depth.
        ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_COIN_RETURN, new Vector3(this.gameObject.transform.position.x, 4.683271f, -7.149326f), -1.0f);
	}

    private void generateCDParticle(Transform trans) {
        if (GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_5 ||
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_10)
        {
            ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_DOUBLE_ATTACK, trans, new Vector3(0.0f, 1.0f, 0.5f), Vector3.one, Vector3.zero, -1.0f);
        }
        else if (m_configItem != null)
        {
            ParticleManager.instance.PlayParticle(m_configItem.firstCollisonPsID, trans, new Vector3(0.0f, 1.0f, 0.5f), Vector3.one, Vector3.zero, -1.0f);
        }
	}

    public void changeCoinFriction(bool iceMode)
    {
    }
	
	public BulletConfigItem configItem {
		set {
			m_configItem = value;
			// m_transform is cached in Awake, so this setter must run after Awake. Each assignment
			// also adds bulletID to the launched counter, so setting it twice counts it twice.
			m_transform.localScale = m_configItem.scale;
			gameObject.layer = configItem.layer;
			m_gameStatistic.DEBUG_coinLaunched += m_configItem.bulletID;
		}
		
		get {
			return m_configItem;
		}
	}
	
	public void SetTextureOffset(int bulletType)
	{
		// Maps the 1-based bulletType onto 0.25 steps: x advances 0.25 per type and y steps down
		// 0.25 every four types. For example, type 2 gives (0.25, 0) and type 5 gives (1.0,
		// -0.25). The main and bump textures get the same offset.
		bulletType -= 1;
		Vector2 offset = new Vector2((0.25f * bulletType) % 4f, -0.25f * Mathf.FloorToInt(bulletType / 4));
		Material mat = gameObject.renderer.material;
        mat.SetTextureOffset("_MainTex", offset);
        mat.SetTextureOffset("_BumpMap", offset);
	}

    public static List<GameObject> RestoredBullets
    {
        get { return m_RestoredBullets; }
    }

	public static void restoreBullet(GameObject bullet) {
		// The object must carry this component or reading the flag throws; the flag keeps
		// duplicates out of the list.
		BulletBaseBehaviour_mono bullet_mono = bullet.GetComponent<BulletBaseBehaviour_mono>();
		if (bullet_mono.m_bRestoredInList == false) {
			m_RestoredBullets.Add(bullet);
			bullet_mono.m_bRestoredInList = true;
		}
    }
}
