/*
 * Assembles the play scene at runtime: it finds or instantiates the main-scene pieces, renames
 * them, zeroes their friction, attaches behaviour components and publishes those components
 * through static fields on GameKernalObjects. rebuild runs the steps in a fixed order. The scene
 * step must come before the barrier and triggers, because they parent themselves under the
 * GameKernalObjects.s_mainScene it sets. The barrier and weapon manager are destroyed and remade
 * on every rebuild, while the hidden triggers are built only once.
 */
using UnityEngine;

public class PrefabedScene
{
  GameObject m_pusherBarrierDynamic;
  GameObject m_pusherStrike;
  GameObject m_zombieRoulette;
  GameObject m_hiddenTriggers;
  GameObject m_pullpar;
  GameObject m_weaponMgr;
  GameObject m_mainScene;

  public PrefabedScene()
  {
    m_pusherStrike = null;
    m_zombieRoulette = null;
    m_pullpar = null;
    m_weaponMgr = null;
  }
  
  public void rebuild()
  {
    _buildGameCamera();
    _buildScene();
    _buildPusherBarrier();
    _buildHiddenTriggers();
    _buildWeaponMgr();
  }


  void _buildScene()
  {
    // A missing object below logs and returns early, which also skips creating the pullpar at the
    // end of this method.
    m_mainScene = GameObject.Find("Scene");
    GameKernalObjects.s_mainScene = m_mainScene;

    m_pusherStrike = GameObject.Find("pfPusherStrike");
    if (m_pusherStrike == null)
    {
      Debug.LogError("error");
      return;
    }
    // After renaming, a GameObject.Find by the pf name no longer reaches this object.
    m_pusherStrike.name = "pusherStrike";
    _changeToIceMode(GameObject.Find("pfPusherStrike_collider").collider);
    GameKernalObjects.s_pusherStrike = m_pusherStrike.AddComponent<PusherStrikeBehaviour_mono>();

    m_zombieRoulette = GameObject.Find("pfZombieRoulette");
    if (m_zombieRoulette == null)
    {
      Debug.LogError("error");
      return;
    }
    m_zombieRoulette.name = "zombieRoulette";
    _changeToIceMode(m_zombieRoulette.collider);
    GameKernalObjects.s_zombieRoulette = m_zombieRoulette.AddComponent<ZombieRoulette>();

    GameKernalObjects.s_mainCamera = Camera.mainCamera;
    
    _onPullarLoadEnd();
  }

  void _onPullarLoadEnd()
  {
    // The pullpar prefab comes from the resource manager, which must be a ResourceManagerImpl for
    // this cast to succeed.
    m_pullpar = Object.Instantiate(((ResourceManagerImpl)GameKernalObjects.resourceManager).GetPullarByCelScoreFromFile()) as GameObject;
    if (m_pullpar == null)
    {
      Debug.LogError("error");
      return;
    }
    m_pullpar.transform.parent = m_mainScene.transform;
    m_pullpar.name = "pullpar";
    GameKernalObjects.s_pullpar = m_pullpar.AddComponent<Pullpar>();
  }

  void _buildHiddenTriggers()
  {
    // Built once; later rebuilds keep the existing triggers.
    if (m_hiddenTriggers == null)
    {
      GameObject prefab = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HiddenTriggers);
      if (prefab == null)
      {
        Debug.LogError("error");
        return;
      }
      m_hiddenTriggers = Object.Instantiate(prefab) as GameObject;
      m_hiddenTriggers.name = "hiddenTriggers";
      if(GameKernalObjects.s_mainScene != null)
        m_hiddenTriggers.transform.parent = GameKernalObjects.s_mainScene.transform;
    }
  }

  void _buildGameCamera()
  {
    Camera.mainCamera.name = "mainCamera";
    Camera.mainCamera.gameObject.AddComponent<DEBUG_CoinConsumption>();
  }

  void _buildPusherBarrier()
  {
    if (m_pusherBarrierDynamic != null)
    {
      // Destroy is deferred to the end of the frame, so the old barrier still exists for a moment
      // next to the new one.
      Object.Destroy((Object)m_pusherBarrierDynamic);
    }
    m_pusherBarrierDynamic = _buildGameObject(GameResourceDef.ID_Prefab_PusherBarrier_Dynamic, "pusherSideBarrierDynamic");
    if (m_pusherBarrierDynamic == null)
    {
      Debug.LogError("error");
      return;
    }
    if (GameKernalObjects.s_mainScene != null)
      m_pusherBarrierDynamic.transform.parent = GameKernalObjects.s_mainScene.transform;
    m_pusherBarrierDynamic.AddComponent<SideBarrierBehaviour_mono>();
  }


  void _buildWeaponMgr()
  {
    if (m_weaponMgr != null)
    {
      // DestroyImmediate removes the old manager at once, before the replacement is created under
      // the "logic" object.
      Object.DestroyImmediate(m_weaponMgr);
    }

    m_weaponMgr = new GameObject("WeaponManager");
    m_weaponMgr.transform.parent = GameObject.Find("logic").transform;
    m_weaponMgr.AddComponent<WeaponManager>();
  }

  GameObject _buildGameObject(int prefabID, string objName, bool iceMode = true)
  {
    GameObject prefab = PrefabManager.instance.getPrefab(prefabID);
    if (prefab == null)
    {
      return null;
    }
    GameObject instance = Object.Instantiate(prefab) as GameObject;
    instance.name = objName;
    // Zero static and dynamic friction let objects slide; a prefab without a collider is returned
    // without that change.
    if (iceMode)
    {
      Collider col = instance.collider;
      if (col != null)
      {
        col.material.staticFriction = 0.0f;
        col.material.dynamicFriction = 0.0f;
      }
    }
    return instance;
  }

  void _changeToIceMode(Collider col)
  {
    col.material.staticFriction = 0.0f;
    col.material.dynamicFriction = 0.0f;
  }
}
