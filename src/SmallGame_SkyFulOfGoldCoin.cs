/*
 * Runs a timed coin shower: a host object spawns coin bullets in batches at random cells of a 6 by
 * 6 grid, one batch every m_spamTime seconds, then destroys itself. Start creates the object, and
 * AddComponent runs Awake at once, which builds the grid and clears m_isStart. SetTotalCoin then
 * sizes the batches and sets m_isStart, which Update waits for. EnemyAppear can also show a
 * monster playing an appear animation; when the prefab is not at hand it asks the resource manager
 * to load it, and the listener calls EnemyAppear again when loading ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmallGame_SkyFulOfGoldCoin : GameBehaviour
{
    private class MonsterLoadListener : IResourceLoadSubscriber
    {
        private GameBehaviour m_gameBehaviour;

        public MonsterLoadListener(GameBehaviour smallGame) { m_gameBehaviour = smallGame; }
        //load monster from bundle or local file
        public void onLoadStart(ResourceItem item)
        {
            // Do nothing
        }
        public void onLoadProgress(ResourceItem item, float progress)
        {
            // Do nothing
        }
        public void onLoadError(ResourceItem item, string error)
        {
            // Do nothing
        }
        public void onLoadEnd(ResourceItem item, byte[] fileBytes)
        {
            // Do nothing
        }
        /// <summary>
        /// Both asset load-end overloads call EnemyAppear again, which looks the prefab up afresh.
        /// </summary>
        public void onLoadEnd(ResourceItem item, AssetBundle bundle)
        {
            SmallGame_SkyFulOfGoldCoin smallGame = (SmallGame_SkyFulOfGoldCoin)m_gameBehaviour;
            smallGame.EnemyAppear();
        }
        public void onLoadEnd(ResourceItem item, Object obj)
        {
            SmallGame_SkyFulOfGoldCoin smallGame = (SmallGame_SkyFulOfGoldCoin)m_gameBehaviour;
            smallGame.EnemyAppear();
        }
    }

    private const int BORN_POINT_HIGHT = 6;
    private const int BORN_POINT_WIDTH = 6;
    private const int BORN_POINT_COUNT = 36;
    private const string Appear_Ani_Name = "storyB";
    private const float Ani_Speed = 0.85f;

    List<Vector3> m_bornPoints;
    float m_runTime;
    int m_eachGen;
    int m_genTimes = 6;
    int m_curTimes;
    int m_bulletType;
    bool m_isStart;
    int _generatedCoins = 0;
    Animation m_ani;
    bool m_isAppear = false;
    GameObject m_particle;
    float m_offsetY;

    private Vector3 m_orginPos = new Vector3(-2f, 10f, -4.5f); //左下金币原点
    /// <summary>
    /// Grid step; generateBornPoint uses only x and z, so every cell shares the origin's y.
    /// </summary>
    private Vector3 m_coinBound = new Vector3(1f, 1f, 1f);   //each coin position inteval
    private Vector3 m_pos = new Vector3(0f, 6f, 0f);   //怪物出生位置
    private Vector3 m_rot = new Vector3(0, 180f, 0f);
    private float m_spamTime = 1.2f;  //金币发射器的间隔时间
    private int m_totalcoin = 60;   //总计发射的金币数量


    public static void Start(int coin, int bulletType = 1, bool playAni = false, float offsetY = 10f)
    {
        GameObject skyFulCoin = new GameObject("SmallGame_SkyFulOfGoldCoin");
        SmallGame_SkyFulOfGoldCoin s = skyFulCoin.AddComponent<SmallGame_SkyFulOfGoldCoin>();
        s.SetTotalCoin(coin, bulletType, offsetY);
        s.m_isAppear = playAni;
        // Set after AddComponent so the reset in _awake does not clear it.
        if (s.m_isAppear) s.EnemyAppear();

    }

    protected override void Awake()
    {
        base.Awake();
        _awake();
    }

    public void SetTotalCoin(int coin, int bulletType = 1, float offsetY = 10f)
    {
        m_totalcoin = coin;
        // A batch holds at most 15 coins. For coin = 40: 40 / 15 = 2 remainder 10, so there are
        // three batches of 15, 15 and 10; for coin = 7 there is one batch of 7.
        m_eachGen = coin > 15 ? 15 : coin;
        m_genTimes = m_totalcoin / m_eachGen;
        if (m_totalcoin % m_eachGen != 0) m_genTimes++;
        m_isStart = true;
        m_bulletType = bulletType;
        _generatedCoins = 0;
        m_offsetY = offsetY;
    }

    public void EnemyAppear()
    {
        MonsterConfigItem monsterCfg = MonsterManager.instance.getMonsterConfig((int)MonsterType.BOSS_FLY_PIG);
        if (monsterCfg == null) return;

        PrefabManager prefabMgr = PrefabManager.instance;
        GameObject monsterPrefab = prefabMgr.getPrefab(monsterCfg.prefabID);
        if (monsterPrefab != null)
        {
            GameObject monster = Object.Instantiate(monsterPrefab) as GameObject;
            monster.transform.position = m_pos;
            monster.transform.localEulerAngles = m_rot;
            Com.Assert(monster != null, "monster == null");
            m_ani = monster.GetComponentInChildren<Animation>();
            Com.Assert(m_ani != null, "ani == null");
            // ClampForever holds the last frame and keeps the state playing, so Update can see
            // normalizedTime reach 1.
            m_ani[Appear_Ani_Name].wrapMode = WrapMode.ClampForever;
            m_ani[Appear_Ani_Name].speed = Ani_Speed;
            m_ani.Play(Appear_Ani_Name, PlayMode.StopAll);

            StartCoroutine("generateParticle");

            //fly pig follow
            _generateFlyPigFllowing(monster);
        }
        else
        {
            ResourceItem resItem = GameKernalObjects.getResourceItem(prefabMgr.getResID(monsterCfg.prefabID));
            if (resItem != null)
            {
                GameKernalObjects.resourceManager.load(resItem, new MonsterLoadListener(this));
            }
        }
    }

    private void _generateFlyPigFllowing(GameObject monster)
    {
        ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_FLY_PIG, monster.transform.FindChild("Ene_pig/Hips/Spine"), Vector3.zero, Vector3.one, Vector3.zero, 15f);

    }

    IEnumerator generateParticle()
    {
        yield return new WaitForSeconds(0.0f);

        ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_FLY_GOLD, -1.0f);
    }

    private void _awake()
    {
        m_bornPoints = new List<Vector3>();
        generateBornPoint(m_bornPoints);
        m_curTimes = 0;
        m_isStart = false;
        m_isAppear = false;
    }

    void Update()
    {
        if (m_isStart)
        {
            updateGenerateCoin();
            if (m_isAppear)
            {
                // Once the appear clip has played through, the parent of the Animation's object is
                // destroyed; m_ani then compares equal to null, so this runs once.
                if (m_ani != null && m_ani[Appear_Ani_Name].normalizedTime >= 1.0f)
                {
                    Destroy(m_ani.gameObject.transform.parent.gameObject);
                }
            }
        }
    }

    private void generateBornPoint(List<Vector3> list)
    {
        Com.Assert(list != null, "list == null");

        for (int i = 0; i < BORN_POINT_HIGHT; i++)
        {
            for (int j = 0; j < BORN_POINT_WIDTH; j++)
            {
                Vector3 bornP = new Vector3(m_orginPos.x + i * m_coinBound.x, m_orginPos.y, m_orginPos.z + j * m_coinBound.z);
                list.Add(bornP);
            }
        }
    }

    private void updateGenerateCoin()
    {
        if (m_curTimes < m_genTimes)
        {
            // With m_spamTime at 1.2, the first batch spawns about 1.2 s after SetTotalCoin and
            // each later batch 1.2 s after the one before.
            m_runTime += Time.deltaTime;
            if (m_runTime >= m_spamTime)
            {
                generateCoin();
                m_runTime = 0f;
                m_curTimes++;
            }
        }
        else
        {
            Debug.Log("generated coins " + _generatedCoins);
            // Coin coroutines wait at most 0.9 s, so the 2 s delay lets the last batch spawn
            // before the object and its coroutines are removed.
            Destroy(this.gameObject, 2.0f);
        }
    }

    private void generateCoin()
    {
        // A fresh copy is made for each batch so a cell is used at most once per batch; with at
        // most 15 coins per batch and 36 cells, the copy never runs out.
        List<Vector3> bornList = new List<Vector3>(m_bornPoints);

        // m_totalcoin counts the coins still to spawn: for 40 it goes 40, 25, 10, and the third
        // batch takes the remaining 10.
        int tempEachGen = (m_totalcoin < m_eachGen) ? m_totalcoin : m_eachGen;

        for (int i = 0; i < tempEachGen; i++)
        {
            // The index refers to the shrinking copy; _generateCoin gets the point's index in the
            // full m_bornPoints list.
            int thisIndex = Random.Range(0, bornList.Count);
            StartCoroutine("_generateCoin", m_bornPoints.IndexOf(bornList[thisIndex]));
            bornList.RemoveAt(thisIndex);
        }
        m_totalcoin -= tempEachGen;
    }

    IEnumerator _generateCoin(int index)
    {
        // Integer Random.Range excludes its upper bound, so the delay is 0.0 to 0.9 s in 0.1 s
        // steps.
        float time = Random.Range(0, 10) / 10.0f;
        yield return new WaitForSeconds(time);
        // A random whole-degree rotation, 0 to 359 on each axis.
        Vector3 rot = new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));

        // The bullet type given to SetTotalCoin decides which object is placed.
        GameObject bullet = BulletManager.instance.getBullet(m_bulletType);
        bullet.transform.position = m_bornPoints[index];
        bullet.transform.eulerAngles = rot;
        _generatedCoins++;
    }
}
