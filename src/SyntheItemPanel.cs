/*
 * Shows one synthesis recipe as a result slot, up to four material slots and a row of buttons.
 * setSynteData fills the slots, then resetButtons arranges the buttons from material sufficiency
 * and the favourite flag kept by BagSyntheManager.instance. Each button sends a CG_BAG request
 * carrying the recipe id. The favourite buttons first update BagSyntheManager locally and send
 * only when that returns 0, and the synthe button asks for confirmation first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SyntheItemPanel : GameBehaviour {
	BagSyntheItem m_item;

	SyntheResultPair m_resultPair;
	List<SyntheMaterialPair> m_materialPairs;

	/// <summary>
	/// Three button slots 84 apart; resetButtons moves the favourite tab between the first two.
	/// </summary>
	Vector3[] m_btnPositions = new Vector3[] {
		new Vector3(28.5F, -24.5F, 0F),
		new Vector3(112.5F, -24.5F, 0F),
		new Vector3(196.5F, -24.5F, 0F)
	};
	GameObject m_btnAddToFavGo, m_btnRmvFromFavGo;
	GameObjectTab m_btnFavTab;
	GameObject m_btnMagicSynthe;
	GameObject m_btnMakeupMaterials, m_btnSynthe;
	GameObjectTab m_btnSyntheTab;

	/// <summary>
	/// Set by setSynteData; on that page a successful favourite change keeps the current favourite
	/// button instead of swapping it.
	/// </summary>
	bool m_isFavPage;

	/// <summary>
	/// Must follow Awake, which builds the slots; the result slot is always filled, then materials
	/// fill slots in order and any beyond four are dropped.
	/// </summary>
	public void setSynteData(BagSyntheItem item, bool isFavPage) {
		m_item = item;
		m_isFavPage = isFavPage;

		m_resultPair.setItemInfo(item.syntheResult);

		List<SyntheMaterial> matList = item.materials;
		int countMatList = matList.Count, countMatsUI = m_materialPairs.Count;
		int i = 0, j = 0;
		for (; i < countMatList && j < countMatsUI; ++i, ++j) {
			m_materialPairs[j].setItemInfo(matList[i]);
		}

		// Blanks slots the recipe does not use, e.g. two materials leave slots 2 and 3 showing
		// "--" with hidden icons.
		for (; j < countMatsUI; ++j) {
			m_materialPairs[j].setItemInfo(null);
		}

		// Runs last because it reads the freshly set slots and m_item.id.
		resetButtons();
	}

	protected override void Awake() {
		base.Awake();
		_Awake();
	}

	void _Awake() {
		m_item = null;

		UIAtlas bagAtlas = m_atlasManager.getAtlas((int)ATLAS_ID.BAG_GUI);
		NGUIComponentFactory.createSprite<UISprite>(gameObject, "syntheItemBg", bagAtlas,
		                                            "synthItemBg", new Vector3(345F, 106F, 1F), new Vector3(53.5F, 19F, 0F));

		//create result
		m_resultPair = new SyntheResultPair(
			NGUIComponentFactory.createUITexture(gameObject, "resultTexture", new Vector3(-95.5F, 47F, -10F), new Vector3(40F, 39F, 1F), true),
			NGUIComponentFactory.createPanel(gameObject, "resultPopTip", new Vector3(-96.5F - 5.5F, 70F, -1F), false),
			NGUIComponentFactory.createLabel(gameObject, "lbResultCount", GlobalFont.font, new Vector3(-86F - 10F, 9F, -1F),
			(int)ANCHOR_METHOD.UPPER_LEFT, UIWidget.Pivot.Center, 12, 0xFFFFFF00).GetComponent<UILabel>());

		//create material
		m_materialPairs = new List<SyntheMaterialPair>();
		// Icons sit 72 apart from -14.5, so slot 3 is at 201.5; popups sit at -20 + 73 * i, e.g.
		// 53 for slot 1.
		for (int i = 0; i < 4; i++) {
			m_materialPairs.Add(new SyntheMaterialPair(
				NGUIComponentFactory.createUITexture(gameObject, "matTexture_" + i, new Vector3(-14.5F + 72 * i, 47F, -10F), new Vector3(40F, 39F, 1F), true),
				NGUIComponentFactory.createPanel(gameObject, "matPopTip_" + i, new Vector3(-73 + 73 * i + 53, 70F, -1F), false),
				NGUIComponentFactory.createLabel(gameObject, "lbMatCount_" + i, GlobalFont.font, new Vector3(-15 + 72 * i, 9F, -1F),
				(int)ANCHOR_METHOD.UPPER_LEFT, UIWidget.Pivot.Center, 12, 0xFFFFFF00).GetComponent<UILabel>()));
		}

		createButtons(bagAtlas);
	}

	void createButtons(UIAtlas atlas) {
		m_btnFavTab = new GameObjectTab();
		
		m_btnAddToFavGo = NGUIComponentFactory.createImageButton(gameObject, "btnAddToFav", atlas, "btnAddToFav", "btnAddToFav_1", "btnAddToFav_2", 
		                                                         new Vector3(83F, 37F, 1F), m_btnPositions[0], null);
		// Updates the local favourite list first and tells the server only when that returns 0; a
		// nonzero code is logged and nothing is sent.
		m_btnAddToFavGo.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target) {
			int retCode = BagSyntheManager.instance.addToFav(m_item.id);
			if (retCode == 0 && !m_isFavPage) {
				m_btnFavTab.select(m_btnRmvFromFavGo);
			}

			if (retCode != 0) {
				Debug.LogError("AddToFav Error: " + retCode);
			} else {
				IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_ADD_TO_FAVORITE);
				writter.write(m_item.id);
				m_remoteConnection.sendRemotePackage(writter);
			}
		};

		m_btnFavTab.addGameObject(m_btnAddToFavGo);

		m_btnRmvFromFavGo = NGUIComponentFactory.createImageButton(gameObject, "btnRemoveFromFav", atlas, "btnRemoveFromFav", "btnRemoveFromFav_1", "btnRemoveFromFav_2",
		                                                           new Vector3(83F, 37F, 1F), m_btnPositions[0], null);
		// Mirrors the add handler, swapping back to the add button on success outside the
		// favourite page.
		m_btnRmvFromFavGo.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target) {
			int retCode = BagSyntheManager.instance.removeFromFav(m_item.id);
			if (retCode == 0 && !m_isFavPage) {
				m_btnFavTab.select(m_btnAddToFavGo);
			}

			if (retCode != 0) {
				Debug.LogError("RmvFromFav Error: " + retCode);
			} else {
				IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_REMOVE_FROM_FAVORITE);
				writter.write(m_item.id);
				m_remoteConnection.sendRemotePackage(writter);
			}
		};

		m_btnFavTab.addGameObject(m_btnRmvFromFavGo);
		
		// Default before any recipe is set; resetButtons re-selects from the stored favourite
		// flag.
		m_btnFavTab.select(m_btnAddToFavGo);
		m_btnFavTab.setPosition(m_btnPositions[0]);

		m_btnMagicSynthe = NGUIComponentFactory.createImageButton(gameObject, "btnMagicSynthe", atlas, "btnMagicSynthe", "btnMagicSynthe_1", "btnMagicSynthe_2",
		                                   new Vector3(83F, 37F, 1F), m_btnPositions[1], null);
		// Clicks before any recipe is set are ignored, as in the two synthe handlers below.
		m_btnMagicSynthe.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target) {
			if (m_item != null) {
				IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_DIRECT_SYNTHE_ITEM);
				writter.write(m_item.id);
				m_remoteConnection.sendRemotePackage(writter);
			}
		};

		m_btnSyntheTab = new GameObjectTab();
		m_btnMakeupMaterials = NGUIComponentFactory.createImageButton(gameObject, "btnMakeupMats", atlas, "btnMakeUpMats", "btnMakeUpMats_1", "btnMakeUpMats_2",
		                                              new Vector3(83F, 37F, 1F), m_btnPositions[2], null);
		m_btnSyntheTab.addGameObject(m_btnMakeupMaterials);
		m_btnMakeupMaterials.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target) {
			if (m_item != null) {
				IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_SYNTHE_ITEM_MATERIALS);
				writter.write(m_item.id);
				m_remoteConnection.sendRemotePackage(writter);
			}
		};

		// Shares position 2 with the make-up button; m_btnSyntheTab.select picks which one
		// applies.
		m_btnSynthe = NGUIComponentFactory.createImageButton(gameObject, "btnSynthe", atlas, "btnSynthe", "btnSynthe_1", "btnSynthe_2",
		                                              new Vector3(83F, 37F, 1F), m_btnPositions[2], null);
		m_btnSyntheTab.addGameObject(m_btnSynthe);
		m_btnSynthe.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target) {
			if (m_item != null) {
				string itemName = DropItem.getItemName(m_item.syntheResult.itemType);
				int itemCount = (int)m_item.syntheResult.itemCount;
				string matList = SyntheMaterial.getStringList(m_item.materials);
				// Confirms with the result name, count and material list; only OK sends
				// REQ_SYNTHE_ITEM, and Cancel has no callback.
				m_guiManager.showMessageBox(getResString((uint)RESOURCE_ID.MESSAGE_BOX_HINT),
				                            getResString((uint)RESOURCE_ID.MAKEUP_ONE_ITEM_HINT, itemName, itemCount, matList), 
				                            NGUIMessageBox_mono.MessageBoxButtonMode.OKCancel,
				                            delegate(GameObject t) {
					IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_SYNTHE_ITEM);
					writter.write(m_item.id);
					m_remoteConnection.sendRemotePackage(writter);
				},
				getResString((uint)RESOURCE_ID.OK),
				null,
				getResString((uint)RESOURCE_ID.CANCEL));
			}
		};

		m_btnSyntheTab.select(m_btnSynthe);
	}

	/// <summary>
	/// Requires m_item to be set, since the favourite lookup reads its id.
	/// </summary>
	void resetButtons() {
		bool materialEnough = true;

		// Stops at the first short material; blank slots count as enough.
		foreach (SyntheMaterialPair material in m_materialPairs) {
			if (!(materialEnough &= material.isMatsEnough)) break;
		}

		// With all materials at hand the row is favourite, magic synthe, synthe. Otherwise magic
		// synthe is hidden, the favourite tab takes its slot and make-up fills slot 2, leaving
		// slot 0 empty.
		if (materialEnough) {
			m_btnFavTab.setPosition(m_btnPositions[0]);
			NGUITools.SetActive(m_btnMagicSynthe, true);
			m_btnSyntheTab.select(m_btnSynthe);
		} else {
			m_btnFavTab.setPosition(m_btnPositions[1]);
			NGUITools.SetActive(m_btnMagicSynthe, false);
			m_btnSyntheTab.select(m_btnMakeupMaterials);
		}

		if (BagSyntheManager.instance.isItemFav(m_item.id)) {
			m_btnFavTab.select(m_btnRmvFromFavGo);
		} else {
			m_btnFavTab.select(m_btnAddToFavGo);
		}
	}
}
