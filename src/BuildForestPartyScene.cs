/*
 * Builds the forest party scene from its prefab. Build either creates the scene at once or, when
 * the scene prefab is not available yet, starts a batch load. When that load completes, the
 * subscriber calls Use, which calls Build again. instanceScene must run before
 * instanceDynamicModels, because the second method reads m_goScene to find the containers.
 * Per-slot objects are stored in two arrays that the constructor sizes to
 * ForestPartyDef.Animal_Max.
 */
using UnityEngine;

public class BuildForestPartyScene : IResUser {
	private GameObject m_prefabScene;

	// Instanced objects
	private GameObject m_goScene;
	private GameObject[] m_animalsArray;
	private GameObject[] m_colorIndicatorsArray;
	
	/// <summary>
	/// Monster config id for each slot, read as m_animalIdArray[i]. The values 1..4 repeat six
	/// times, so slot i gets id (i % 4) + 1. The array needs at least Animal_Max (24) entries.
	/// </summary>
	private int[] m_animalIdArray = {1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4};

	public BuildForestPartyScene () {
		m_animalsArray = new GameObject[ForestPartyDef.Animal_Max];
		m_colorIndicatorsArray = new GameObject[ForestPartyDef.Animal_Max];
	}
	
	// Build the scene logic
	public void Build() {
		// A null prefab is taken to mean the scene resources are not loaded yet, so the load path
		// runs instead.
		m_prefabScene = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselScene);

		if (m_prefabScene != null) {
			instanceScene();
			instanceDynamicModels();
		}
		else {
			// Loading is asynchronous. ForestPartyBatchResLoadSubscriber calls Use when the batch
			// completes, and Use runs Build again.
			loadRes();
		}
	}
	
	// Load resources of the scene logic
	private void loadRes() {
		// BatchResourceLoader is a component, so it needs a host GameObject. The subscriber
		// destroys this host in batchComplete.
		GameObject assetBatchLoaderObj = new GameObject("assetBatchLoader");
		Com.Assert(assetBatchLoaderObj != null, "assetBatchLoader == null");
		BatchResourceLoader batchResLoader = assetBatchLoaderObj.AddComponent<BatchResourceLoader>();
		batchResLoader.resourceManager = GameKernalObjects.resourceManager;
		
		// this is passed as the IResUser, so completion routes back to Use.
		batchResLoader.startLoad(ForestPartyResLoad.instance.GetAssets(), new ForestPartyBatchResLoadSubscriber(this, batchResLoader));
	}
	
	public void Use() {
		Build();
	}

	// Instance the visual elements other than role and desktop-related monster models.
	private void instanceScene() {
		// The scene is placed at z = -40 and turned 180 degrees about Y.
		m_goScene = GameObject.Instantiate(m_prefabScene, new Vector3(0, 0, -40), Quaternion.Euler(0, 180, 0)) as GameObject;
		
		// Removes the two behaviours that the prefab carries. Unity's Destroy takes effect at the
		// end of the frame, not immediately.
		GameObject.Destroy(m_goScene.GetComponent<handselBehaviour_mono>());
		GameObject.Destroy(m_goScene.GetComponent<HandselGUIImpl_mono>());
		m_goScene.transform.FindChild("scene/Lightgrond").gameObject.SetActive(false);
		m_goScene.name = ForestPartyDef.Name_Scene;
	}
	
	// Instance the dynamic models in the desktop
	private void instanceDynamicModels () {
		// FindChild returns null if the path is missing, so .gameObject would throw here.
		GameObject containerAnimal = m_goScene.transform.FindChild("monsterContainer").gameObject;
		GameObject containerIndicator = new GameObject("colorIndicatorContainter");
		
		Com.Assert(containerIndicator != null, "colorIndicatorContainter == null");

		// After parenting, the local transform is reset, so the container sits at the scene root's
		// origin with no rotation and unit scale.
		containerIndicator.transform.position = containerAnimal.transform.position;
		containerIndicator.transform.parent = m_goScene.transform;
		containerIndicator.transform.localPosition = Vector3.zero;
		containerIndicator.transform.localScale = Vector3.one;
		containerIndicator.transform.localEulerAngles = Vector3.zero;

		// Each slot gets three objects. The under-model and the animal go on the 12-unit ring, and
		// the colour indicator goes on the 9.5-unit ring. The animal is lifted to y = 0.4.
		for (int i = 0; i < ForestPartyDef.Animal_Max; ++i) {
			// Instance under-animal models
			GameObject prefabUnderAlmos = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselAniUnderModel);
			Com.Assert(prefabUnderAlmos != null, "animalUnderModel == null");
			GameObject goUnderAlmos = GameObject.Instantiate(prefabUnderAlmos) as GameObject;
			goUnderAlmos.transform.parent = containerAnimal.transform;
			goUnderAlmos.name = "AnimalUnderModel"+i;

			setTransByRadius(goUnderAlmos, ForestPartyDef.Animal_Generator_Radius, i);
			
			// Instance color-indicator models
			GameObject prefabColorIndicator = PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_HandselColorModel);
			Com.Assert(prefabColorIndicator != null, "handselColorModel == null");
			m_colorIndicatorsArray[i] = GameObject.Instantiate(prefabColorIndicator) as GameObject;
			m_colorIndicatorsArray[i].transform.parent = containerIndicator.transform;
			m_colorIndicatorsArray[i].name = "ColorIndicator"+i;

			setTransByRadius(m_colorIndicatorsArray[i], ForestPartyDef.Color_Indicator_Radius, i);

			// Instance the animal itself
			MonsterConfigItem configItem = MonsterManager.instance.getMonsterConfig(m_animalIdArray[i]);
			GameObject prefabAnimalModel = PrefabManager.instance.getPrefab(configItem.prefabID);
			m_animalsArray[i] = GameObject.Instantiate(prefabAnimalModel) as GameObject;
			m_animalsArray[i].transform.parent = containerAnimal.transform;
			m_animalsArray[i].transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
			// The component goes on the first object that has an Animation in the animal's
			// hierarchy, which may not be the root. If no Animation exists, this line throws.
			HandselMonster_mono animalModelComponent = m_animalsArray[i].GetComponentInChildren<Animation>().gameObject.AddComponent<HandselMonster_mono>();
			animalModelComponent.Init(configItem);
			// Placement happens after parenting, so localPosition is relative to the animal
			// container.
			setTransByRadius(m_animalsArray[i], ForestPartyDef.Animal_Generator_Radius, i, 0.4f);
		}
	}
	
	/// <summary>
	/// Puts obj on a ring around its parent's origin and turns it to face the centre. rad =
	/// 2*pi*slot/24, x = r*sin(rad), z = r*cos(rad), and yaw = degrees(rad) + 180. For slot 0 and r
	/// = 12, the position is (0, y, 12) with yaw 180, facing -Z toward the centre. For slot 6, rad
	/// = pi/2, the position is (12, y, 0) and the yaw is 270.
	/// </summary>
	private void setTransByRadius(GameObject obj, float radius, int slot, float y = 0) {
		// In the Scene DEED2.0, Animals are circular distributed
		// rad = 2 * n * pi / 24;
		// x = r * cosRad;
		// y = r * sinRad;
		float rad = 2 * slot * Mathf.PI / ForestPartyDef.Animal_Max;
		
		float x = radius * Mathf.Sin(rad);
		float z = radius * Mathf.Cos(rad);
		obj.transform.localPosition = new Vector3(x, y, z);

		// 360 * rad / (2*pi) converts radians to degrees. The extra 180 flips the object to face
		// inward.
		Vector3 angle = new Vector3(0, 360 * rad / (2 * Mathf.PI) + 180, 0);
		obj.transform.localEulerAngles = angle;
	}
}
