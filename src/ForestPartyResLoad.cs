/*
 * ForestPartyResLoad is a lazily created singleton that lists the resource items the scene needs.
 * Two subscribers forward load completion to an IResUser's Use. The batch subscriber also destroys
 * the loader's host object first. GetAssets queries PrefabManager, MonsterManager and
 * SpriteAtlasManager, so those must be ready before it runs.
 */
using UnityEngine;
using System.Collections;

public class ForestPartyResLoad {
	private static ForestPartyResLoad s_instance;
	private ForestPartyResLoad() {
	}
	
	/// <summary>
	/// The list holds 12 monster models (config ids 1 to 12), then the scene, the under-model, the
	/// colour indicator, the open-ball animation and the UI atlas, up to 17 items. Ids with no
	/// ResourceItem are logged and skipped, so the list can be shorter.
	/// </summary>
	public ArrayList GetAssets() {
		ArrayList l_resItemList = new ArrayList();
		
		// Retrieve the monster's models and put its resItem into the list.
		int resID;
		// Monster config ids start at 1, hence i + 1.
		for (int i = 0; i < 12; ++i) {
			resID = PrefabManager.instance.getResID(MonsterManager.instance.getPrefabID(i + 1));
			addResourceItem(resID, ref l_resItemList);
		}
		
		// Retrieve the scene model.
		resID = PrefabManager.instance.getResID(GameResourceDef.ID_Prefab_HandselScene);
		addResourceItem(resID, ref l_resItemList);
		
		// Retrieve the animal under prefab
		resID = PrefabManager.instance.getResID(GameResourceDef.ID_Prefab_HandselAniUnderModel);
		addResourceItem(resID, ref l_resItemList);
		
		// Retrieve the color indicator prefab
		resID = PrefabManager.instance.getResID(GameResourceDef.ID_Prefab_HandselColorModel);
		addResourceItem(resID, ref l_resItemList);
		
		// Retrieve the snow ball prefab
		resID = PrefabManager.instance.getResID(GameResourceDef.ID_Prefab_HandselOpenBallAni);
		addResourceItem(resID, ref l_resItemList);
		
		// Retrieve the cover image.
		resID = PrefabManager.instance.getResID(SpriteAtlasManager.instance.GetPrefabID(GameResourceDef.ID_Atlas_HandselUI));
		addResourceItem(resID, ref l_resItemList);
		
		return l_resItemList;
	}

	private void addResourceItem(int resourceID, ref ArrayList al) {
		ResourceItem item = GameKernalObjects.getResourceItem(resourceID);
		if (item != null) {
			al.Add(item);
		}
		else {
			Debug.LogError("resourceItem == null + resID: "+resourceID);
		}
	}

	/// <summary>
	/// The instance is created on first access and shared afterwards.
	/// </summary>
	public static ForestPartyResLoad instance { 
		get {
			if (s_instance == null) {
				s_instance = new ForestPartyResLoad();
			}
			return s_instance;
		}
	}
}

/// <summary>
/// Single-resource subscriber. An object or AssetBundle completion calls Use, while the byte-array
/// completion and start or progress events do nothing.
/// </summary>
public class ForestPartyResLoadSubscriber : IResourceLoadSubscriber {
	private IResUser m_resUser;

	public ForestPartyResLoadSubscriber (IResUser user) {
		m_resUser = user;
	}

	public void onLoadStart (ResourceItem item) {}
	public void onLoadProgress (ResourceItem item, float progress) {}
	public void onLoadEnd (ResourceItem item, byte[] fileBytes) {}
	public void onLoadEnd (ResourceItem item, Object obj) {
		m_resUser.Use();
	}
	public void onLoadError (ResourceItem item, string error) {
		Debug.LogError(string.Format("Tried to load prefab for ForestParty:{0} failed! \nDetails:{1}", 0, error));
	}
	public void onLoadEnd (ResourceItem item, AssetBundle assetBundle) {
		m_resUser.Use();
	}
}

public class ForestPartyBatchResLoadSubscriber : IBatchResourceLoadSubscriber {
	private IResUser m_resUser;
	private BatchResourceLoader m_batchResLoader;
	
	public ForestPartyBatchResLoadSubscriber (IResUser user, BatchResourceLoader batchResLoader) {
		m_resUser = user;
		m_batchResLoader = batchResLoader;
	}
	
	public void batchStart() {}
	/// <summary>
	/// The loader's host object is destroyed before Use, so the rebuild in Build runs with the
	/// loader already scheduled for removal. On batchError, Use is never called and the scene is
	/// not built.
	/// </summary>
	public void batchComplete() {
		if (m_batchResLoader.gameObject != null) {
			GameObject.Destroy(m_batchResLoader.gameObject);
		}

		m_resUser.Use();
	}
	public void batchError(string error) {
		Debug.LogError("batchError...");
	}
}
