/*
 * Drives the rotating roulette. It spawns monsters into twelve slots around a ring, keeps them in
 * a map by object ID, links each non-boss to a health bar and spins the ring and the bars
 * together. Awake must run first, because it creates the map and the bars. addMonster places a
 * monster at once if its prefab is loaded; otherwise it starts a load whose listener calls
 * addMonster again. The kill and lookup methods work only through the map, and SetActive pauses or
 * resumes the spin through a shared flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ZombieRoulette : MonoBehaviour {
	/// <summary>
	/// Slot count; it sets the angle step (360 / 12 = 30 degrees per slot) and the size of the
	/// health bar array.
	/// </summary>
	public const int MAX_SLOT = 12;
		
	//大转盘模型实际半径
	private float m_rouletteR = 7.2f; 
	//怪物模型放置半径
	private float m_monsterCircleR = 6.6f;

	//怪物模型放置高度
	private float m_monsterY = 0.3f;
	
	//自身transform
	private Transform m_transform;
	//血条buffer容器obj
	private GameObject m_bloodBufferContainer;
	//bloodBuffer数组
	private BloodBufferBehaviour_mono[] m_bloodBuffers;
	//objectID对怪物对象的map
	private Dictionary<uint, GameBehaviour> m_normalMonsterMap;
	
	/// <summary>
	/// In standalone mode a repeated object ID replaces the existing monster; otherwise a repeat
	/// is ignored. When the prefab is not loaded yet, loading starts and the listener calls this
	/// method again once it finishes.
	/// </summary>
	public void addMonster(int monsterType, uint objectID, int slot, int maxBloodBuffer, int currentBloodBuffer){

        if (Com.isStandaloneEnabled)
        {
            // The stored behaviour sits on the object that holds the Animation, so its parent
            // object is destroyed along with everything below it. The entry is also removed, so
            // the later Add under the same ID does not throw.
            if (m_normalMonsterMap.ContainsKey(objectID))
            {
                GameObject.Destroy(m_normalMonsterMap[objectID].transform.parent.gameObject);
                m_normalMonsterMap.Remove(objectID);
            }
        }
        else
        {
            // Outside standalone mode a known ID returns early, so placeNormalMonster's Add never
            // receives a duplicate key from this path.
            if (m_normalMonsterMap.ContainsKey(objectID))
            {
                return;
            }
        }


        if (MonsterManager.instance.BossState == BossState_E.READY)
        {
            Debug.LogWarning("monsterType: " + monsterType);
        }
        //通过怪物类型得到配置
		MonsterConfigItem configItem = MonsterManager.instance.getMonsterConfig(monsterType);
		// An unknown monster type is dropped without a log; nothing is loaded or placed.
		if (configItem == null){
			return;
		}

		PrefabManager prefabManager = PrefabManager.instance;
		//通过prefab是否存在判断资源是否加载
		GameObject prefab = prefabManager.getPrefab(configItem.prefabID);
		// A non-null prefab is taken to mean the asset is already loaded.
		if (prefab != null) {
			placeNormalMonster(prefab, configItem, slot, objectID, maxBloodBuffer, currentBloodBuffer);
		} else {
			//从resourceManager中获得resItem，并加载
			ResourceItem resItem = GameKernalObjects.getResourceItem(prefabManager.getResID(configItem.prefabID));
			// Without a resource entry there is nothing to load, so the monster is not added.
			if (resItem == null){
				return;
			}
			// The listener keeps every argument and calls addMonster again when loading ends. On a
			// load error it does nothing, so the monster is never added.
			GameKernalObjects.resourceManager.load(resItem, new MonsterLoadListener(this, configItem, slot, objectID, maxBloodBuffer, currentBloodBuffer));
		}
	}
	
	public void killNormalMonster(uint objectID, List<DropItem> monsterDropItems){
		GameBehaviour value = null;
		// Unknown IDs return here, so a second kill of the same ID does nothing.
		if (!m_normalMonsterMap.TryGetValue(objectID, out value)){
			return;
		}
		
		MonsterBaseBehaviour_mono monster = (MonsterBaseBehaviour_mono)value;
		monster.changeState(MonsterState.Dead);
		
		// The entry is removed after the state changes to Dead, so slot and ID lookups stop
		// finding the monster. Its object is not destroyed here.
		m_normalMonsterMap.Remove(objectID);

		if (monsterDropItems != null) {
			monster.DropItems(monsterDropItems);
		}
	}

	/// <summary>
	/// Slots run 0..11, as for placement and the health bars; a negative slot is rejected.
	/// </summary>
	public MonsterBaseBehaviour_mono GetMonsterBySlot(int slot){
        if (slot < 0)
        {
            Debug.LogError("slot error.");
            return null;
        }


		Com.Assert(m_normalMonsterMap != null, "m_normalMonsterMap == null");
		// Linear scan of the map. It returns the first monster whose Slot matches, in dictionary
		// enumeration order, or null when none matches.
		foreach (KeyValuePair<uint, GameBehaviour> item in m_normalMonsterMap) {
			MonsterBaseBehaviour_mono monster = (MonsterBaseBehaviour_mono)(item.Value);
			if (monster.Slot == slot){
				return monster;
			}
		}
		return null;
	}
	
	public MonsterBaseBehaviour_mono GetMonsterById(uint id){
		Com.Assert(m_normalMonsterMap != null, "normalMonsterMap == null");
		GameBehaviour value = null;
		MonsterBaseBehaviour_mono monster = null;
		if (m_normalMonsterMap.TryGetValue(id, out value)){
			monster = (MonsterBaseBehaviour_mono)value;
			return monster;
		}
		return null;
	}
	
	public void SetActive(bool active){
		// Only sets the pause flag that Update reads. The GameObject's own active state is not
		// changed.
		Com.PAUSE_ROU = !active;
	}
	
	void placeNormalMonster(GameObject monsterPrefab, MonsterConfigItem monsterConfigItem, int slot, UInt32 objectID, int maxBloodBuffer, int currentBloodBuffer){
		// Creates the monster and puts the behaviour on the object that holds the Animation. It
		// fills in the ID, health values and slot, sets Appear and registers the monster before
		// positioning it.
		GameObject monster = (GameObject)(GameObject.Instantiate(monsterPrefab));
		
		//设置状态
		Animation anim = monster.GetComponentInChildren<Animation>();
		GameObject root = anim.gameObject;
		MonsterBaseBehaviour_mono behaviour =  root.AddComponent<MonsterBaseBehaviour_mono>();
		behaviour.configItem = monsterConfigItem;
		behaviour.objectId = objectID;
		
		behaviour.maxBloodBuffer = maxBloodBuffer;
		behaviour.currentBloodBuffer = currentBloodBuffer;
		behaviour.Slot = slot;

		behaviour.changeState(MonsterState.Appear);
		// Registration happens before the slot check. A monster with a negative slot can still be
		// found by ID, but it is left unparented and has no health bar.
		m_normalMonsterMap.Add(objectID, behaviour);

		// Config id 14 gets a gemstone plane attached at its neck bone.
		if (monsterConfigItem.id == 14) {
			AddGemstonePlane(monster);
		}

		
		if (slot < 0){
			return;
		}
		
		placeNormalMonster(monster, slot);
	}
	
	void placeNormalMonster(GameObject monster, int slot){
		monster.transform.parent = m_transform;
		
		// Slots are spaced 30 degrees apart with x from sine and z from cosine. Slot 3 gives an
		// angle of pi/2, a local position of (6.6, 0.3, 0) and a yaw of 90 degrees.
		float angle = (2 * slot * Mathf.PI) / MAX_SLOT;
		float posX = m_monsterCircleR * Mathf.Sin(angle);
		float posZ = m_monsterCircleR * Mathf.Cos(angle);
		
		monster.transform.localPosition = new Vector3(posX, m_monsterY,  posZ);		 	
		Vector3 angles = new Vector3(0, Mathf.Rad2Deg * angle, 0);
		monster.transform.localEulerAngles = angles;

		//关联BloodBuffer
		MonsterBaseBehaviour_mono behaviour = monster.GetComponentInChildren<MonsterBaseBehaviour_mono>();
		// Bosses get no health bar. The bar index equals the slot, so the slot must be 0..11 here.
		if (!MonsterManager.instance.IsBoss(behaviour.configItem.id)) {
			m_bloodBuffers[slot].linkWithMonster(behaviour);
		}
	}
	
	void Awake(){
		m_transform = gameObject.transform;
		m_bloodBuffers = new BloodBufferBehaviour_mono[MAX_SLOT];
		m_normalMonsterMap = new Dictionary<UInt32, GameBehaviour>();


        // The bar container is a separate root object placed at the roulette's position, not a
        // child of it. Update rotates it by the same amount, so the bars stay lined up with their
        // slots.
        m_bloodBufferContainer = new GameObject("bloodBufferContainer");
        m_bloodBufferContainer.transform.position = m_transform.position;
        // The container is also stored in a global that other code can reach.
        GameKernalObjects.s_bloodContainer = m_bloodBufferContainer;
		
		for (int i = 0, count = MAX_SLOT; i < count; i++){
			GameObject bloodPrefab = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_BloodBar);
			// A missing bar prefab leaves that array entry null and logs the time; the loop
			// continues with the next slot.
			if (bloodPrefab == null) {
				Debug.LogError("error. time: " + Time.realtimeSinceStartup);
				continue;
			}

			GameObject bloodBuffer = (GameObject)(GameObject.Instantiate(bloodPrefab));
			bloodBuffer.name = "bloodBuffer_" + i;
			Transform t = bloodBuffer.transform;
			t.parent = m_bloodBufferContainer.transform;

			// 360 / MAX_SLOT is integer division and gives 30, so bar i sits at i*30 degrees. X
			// and Z are swapped when the position is set, which gives (R sin a, 0, R cos a), the
			// same layout as placeNormalMonster. Bar 3 lands at (7.2, 0, 0), outside monster slot
			// 3 at (6.6, 0.3, 0).
			float angle = i * (360 / MAX_SLOT);
			float tmpX = m_rouletteR * Mathf.Cos(angle * Mathf.Deg2Rad);
			float tmpZ = m_rouletteR * Mathf.Sin(angle * Mathf.Deg2Rad);
		 	t.localPosition = new Vector3(tmpZ, 0.0f, tmpX);
		 	// The yaw of 180 + 30i turns each bar half a turn from its slot direction; bar 3 gets
		 	// 270.
		 	t.localEulerAngles = new Vector3(0, 180 + i * 30, 0);
		 		
			m_bloodBuffers[i] = bloodBuffer.AddComponent<BloodBufferBehaviour_mono>();
		}
	}
	
	/// <summary>
	/// Boss counterpart of placeNormalMonster. It instantiates and registers the object the same
	/// way but uses BossBaseBehaviour_mono, and it does no parenting, ring placement or health bar
	/// link.
	/// </summary>
	void placeNoRouMonster(GameObject monsterPrefab, MonsterConfigItem monsterConfigItem, int slot, UInt32 objectID, int maxBloodBuffer, int currentBloodBuffer){
		GameObject monster = (GameObject)(GameObject.Instantiate(monsterPrefab));
		Com.Assert(monster != null, "monster == null");
		//设置状态
		Animation anim = monster.GetComponentInChildren<Animation>();
		GameObject root = anim.gameObject;
		BossBaseBehaviour_mono behaviour = root.AddComponent<BossBaseBehaviour_mono>();
		Com.Assert(behaviour != null, "behaviour == null");
		
		behaviour.m_objectId = objectID;
		behaviour.m_maxBloodBuffer = maxBloodBuffer;
		behaviour.m_currentBloodBuffer = currentBloodBuffer;
		behaviour.configItem = monsterConfigItem;
		behaviour.changeState(BossBaseBehaviour_mono.State_E.Appear);
		m_normalMonsterMap.Add(objectID, behaviour);
	}
	
	void Update () {
		
        if (Com.PAUSE_ROU)
        {
            return;
        }
		
        // Both turn at -15 degrees per second about the vertical axis, one revolution every 24
        // seconds. They stay in step because they share a position and a rate.
        transform.Rotate(Vector3.up, Time.deltaTime * -15f);
        m_bloodBufferContainer.transform.Rotate(Vector3.up, Time.deltaTime * -15f);
	}
	
	void onScreenFadeIn(){
        // Instantiates prefab 400 under the object named NGUICamera. GameObject.Find returns null
        // if no such object exists, and .transform then throws.
        GameObject item = PrefabManager.instance.getPrefab(400);
		GameObject camera = (GameObject)(GameObject.Instantiate(item));
		camera.transform.parent = GameObject.Find("NGUICamera").transform;
	}

	public void AddGemstonePlane(GameObject obj){
		if (obj == null) {
			Debug.LogError("addGemstonePlane param == null");
			return;
		}
		GameObject gemstonePlanePrefab = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_GemstonePlane);
		if (gemstonePlanePrefab != null) {
			// Instantiate appends (Clone) to the name, so the suffix is stripped to build the bone
			// path. For example, X(Clone) becomes X/Hips/Spine/Spine1/Spine2/Neck.
			string neckName = obj.name.Replace("(Clone)", System.String.Empty) + "/Hips/Spine/Spine1/Spine2/Neck";
			Transform neck = obj.transform.FindChild(neckName);
			// If the neck bone is not found, nothing is attached and nothing is logged.
			if (neck != null){
				GameObject gemstonePlane = (GameObject)(GameObject.Instantiate(gemstonePlanePrefab));
				// The world position is set before parenting and is then replaced by the local
				// position and scale below.
				gemstonePlane.transform.position = neck.position;
				gemstonePlane.transform.parent = neck;
				gemstonePlane.transform.localScale = new Vector3(1.7f, 1.7f, 1f);
				gemstonePlane.transform.localPosition = new Vector3(-2.114251f, -0.04505036f, 0);
				gemstonePlane.AddComponent<AllwayLookAtCam_mono>();
			}
		} else {
			Debug.LogWarning("gemstonePlanePrefab == null.");
			// When the plane prefab is not loaded yet, a load starts. Its listener calls
			// AddGemstonePlane again through GameKernalObjects.s_zombieRoulette rather than
			// through this instance.
			ResourceItem resItem = GameKernalObjects.getResourceItem(PrefabManager.instance.getResID(GameResourceDef.ID_Prefab_GemstonePlane));
			if (resItem == null) {
				Debug.LogError("gemstonePlane resourceItem == null");
				return;
			}
			GameKernalObjects.resourceManager.load(resItem, new GenstonePlaneLoadListener(obj));
		}
	}

	/// <summary>
	/// Carries addMonster's arguments across an asynchronous load. Only the onLoadEnd overloads
	/// that take an AssetBundle or an Object act, and each one calls addMonster again from the
	/// start.
	/// </summary>
	private class MonsterLoadListener : IResourceLoadSubscriber{
		private ZombieRoulette m_zombieRoulette;
		private MonsterConfigItem m_configItem;
		private int m_slot;
		private uint m_objectID;
		private int m_maxBloodBuffer;
		private int m_currentBloodBuffer;
		
		public MonsterLoadListener(ZombieRoulette zombieRoulette, MonsterConfigItem configItem, int slot, uint objectID, int maxBloodBuffer, int currentBloodBuffer){
			m_zombieRoulette = zombieRoulette;
			m_configItem = configItem;
			m_slot = slot;
			m_objectID = objectID;
			m_maxBloodBuffer = maxBloodBuffer;
			m_currentBloodBuffer = currentBloodBuffer;
		}
		
		public void onLoadStart(ResourceItem item)
		{
		}

		public void onLoadProgress(ResourceItem item, float progress)
		{
		}

		public void onLoadError(ResourceItem item, string error)
		{
		}

		public void onLoadEnd(ResourceItem item, byte[] fileBytes)
		{
		}
		
		public void onLoadEnd(ResourceItem item, AssetBundle bundle){
			// configItem.id is passed as the monster type, so the repeat call looks up the config
			// by that id.
			m_zombieRoulette.addMonster(m_configItem.id, m_objectID, m_slot, m_maxBloodBuffer, m_currentBloodBuffer);
		}
		
		public void onLoadEnd(ResourceItem item, UnityEngine.Object obj){
			m_zombieRoulette.addMonster(m_configItem.id, m_objectID, m_slot, m_maxBloodBuffer, m_currentBloodBuffer);
		}
	}

	/// <summary>
	/// The same retry pattern for the gemstone plane; it keeps only the monster object to attach
	/// the plane to.
	/// </summary>
	private class GenstonePlaneLoadListener : IResourceLoadSubscriber{
		private GameObject m_monsterObj;

		public GenstonePlaneLoadListener(GameObject monsterObj){
			m_monsterObj = monsterObj;
		}

		public void onLoadStart(ResourceItem item){
		}
		
		public void onLoadProgress(ResourceItem item, float progress){
		}
		
		public void onLoadError(ResourceItem item, string error){
		}
		
		public void onLoadEnd(ResourceItem item, byte[] fileBytes){
		}
		
		public void onLoadEnd(ResourceItem item, AssetBundle bundle){
			GameKernalObjects.s_zombieRoulette.AddGemstonePlane(m_monsterObj);
		}
		
		public void onLoadEnd(ResourceItem item, UnityEngine.Object obj){
			GameKernalObjects.s_zombieRoulette.AddGemstonePlane(m_monsterObj);
		}
	}
	
}
