/*
 * Holds bullets reported by the server and puts them back on the table in one pass. The singleton
 * gathers gift-bullet ids and full bullet records through the Add methods. SyncBulletFromServer
 * then lays gift bullets on a fixed grid and places recorded bullets at their saved poses, making
 * each solid and registering it through BulletBaseBehaviour_mono.restoreBullet. Both caches are
 * emptied afterwards, so calling it again adds nothing until new data arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class SyncRestoredBullet
{
  //Create as singleton on demands
  private static SyncRestoredBullet _instance = null;
  public static SyncRestoredBullet Instance
  {
    get
    {
      // Created on first access.
      if (_instance == null)
      {
        _instance = new SyncRestoredBullet();
      }
      return _instance;
    }
  }

  private List<int> m_CachedGiftBullets;
  private List<BulletInfo> m_CachedBulletInfos;
  private SyncRestoredBullet()
  {
    m_CachedGiftBullets = new List<int>();
    m_CachedBulletInfos = new List<BulletInfo>();
  }

  public void AddGiftBulletFromServer(int giftBulletID)
  {
    m_CachedGiftBullets.Add(giftBulletID);
  }

  public void AddBulletInfoFromServer(BulletInfo bullet)
  {
    m_CachedBulletInfos.Add(bullet);
  }

  public void SyncBulletFromServer()
  {
    Debug.Log("Sync " + (m_CachedGiftBullets.Count + m_CachedBulletInfos.Count) + " Bullets From Server" +
              " GiftBullet: " + m_CachedGiftBullets.Count + " Cachedbullet: " + m_CachedBulletInfos.Count);
    BuildGiftBullets();
    BuildBulletInfos();
  }

  public int getBulletsOnTable()
  {
    return BulletBaseBehaviour_mono.RestoredBullets.Count;
  }


  private void BuildGiftBullets()
  {
    //From Data Sheet
    float height = 0.645031f;
    float rightBound = 0.1156709f;

    Vector3 anchor_1 = new Vector3(-2.926612f, height, -5.340677f);
    Vector3 anchor_2 = new Vector3(-1.695912f, height, -5.340677f);
    Vector3 anchor_3 = new Vector3(-2.926612f, height, -4.076348f);

    //Put gift bullets here, Be aware of the right boundary and depth
    float x0 = anchor_1.x;
    float z0 = anchor_1.z;
    float kx = anchor_2.x - anchor_1.x;
    float kz = anchor_3.z - anchor_1.z;

    int M = 5;        //Num Of Row
    int N = 6;	      //Num Of Col

    //Grid created
    Vector3[] grid = new Vector3[M * N];
    for (int i = 0; i < M; i++)
      for (int j = 0; j < N; j++)
      {
        // Row i steps along z and column j along x; the array holds Vector3 structs, so Set writes
        // each element in place.
        grid[i * N + j].Set(x0 + j * kx, height, z0 + i * kz);
      }

    for (int i = 0, n = m_CachedGiftBullets.Count; i < n; i++)
    {
      GameObject aBullet = BulletManager.instance.getBullet(m_CachedGiftBullets[i]);
      // After 30 bullets the grid repeats one layer higher: index 31 uses cell 1 and sits
      // rightBound above the base height, since i / 30 is integer division.
      Vector3 bk = grid[i % (M * N)];
      aBullet.transform.position = new Vector3(bk.x, height + i / 30 * rightBound, bk.z);
      // Gift bullets start unrotated.
      aBullet.transform.eulerAngles = Vector3.zero;
      aBullet.collider.isTrigger = false;       //Global state, we need take care
      aBullet.GetComponent<BulletBaseBehaviour_mono>().changeCoinFriction(false);
      BulletBaseBehaviour_mono.restoreBullet(aBullet);
    }

    m_CachedGiftBullets.Clear();
  }

  private void BuildBulletInfos()
  {
    for (int i = 0, n = m_CachedBulletInfos.Count; i < n; i++)
    {
      BulletInfo cachedBullet = m_CachedBulletInfos[i];
      Com.Assert(cachedBullet != null, "bulletInfo == null");

      GameObject aBullet = BulletManager.instance.getBullet(cachedBullet.bulletID);
      Com.Assert(aBullet != null, "bullet == null. id: " + cachedBullet.bulletID);
      aBullet.transform.position = new Vector3(cachedBullet.posX, cachedBullet.posY, cachedBullet.posZ);
      // Rotate applies the saved angles on top of the pooled object's current rotation rather than
      // setting it.
      aBullet.transform.Rotate(new Vector3(cachedBullet.rotX, cachedBullet.rotY, cachedBullet.rotZ));
      aBullet.collider.isTrigger = false;     //Global state, we need take care
      aBullet.GetComponent<BulletBaseBehaviour_mono>().changeCoinFriction(false);
      BulletBaseBehaviour_mono.restoreBullet(aBullet);
    }

    m_CachedBulletInfos.Clear();
  }
}



/// <summary>
/// Saved position and Euler angles of one bullet by id; every field is zero when constructed.
/// </summary>
public class BulletInfo
{
  public int bulletID;
  public float posX, posY, posZ;
  public float rotX, rotY, rotZ;

  public BulletInfo()
  {
    bulletID = 0;
    posX = posY = posZ = 0.0f;
    rotX = rotY = rotZ = 0.0f;
  }
}
