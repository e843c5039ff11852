/*
 * Binds one item slot, made of an icon texture, a count label and a hover popup, to a
 * SyntheMaterial. The icon comes from PlatformInventoryIcon and is applied at once when already
 * loaded, otherwise through its inventoryLoaded event. SyntheMaterialPair adds a "held/needed"
 * label and an isMatsEnough check against DllWrapper.ICGetItemCount.
 */
using UnityEngine;

public class SyntheMaterialPair : SyntheResultPair {
	public SyntheMaterialPair(UITexture uiTexture, GameObject popTipPanel, UILabel argLabel) : base(uiTexture, popTipPanel, argLabel) {}

	/// <summary>
	/// An empty slot counts as enough; otherwise, e.g., 3 held against 5 needed gives false.
	/// </summary>
	public bool isMatsEnough {
		get {
			if (m_syntheMaterial == null) return true;
			return DllWrapper.ICGetItemCount((int)m_syntheMaterial.itemType) >= m_itemCount;
		}
	}

	/// <summary>
	/// Reads m_syntheMaterial, which setItemInfo assigns before calling here; the label shows
	/// held/needed, e.g. "3/5".
	/// </summary>
	override protected void setItemCount(int count) {
		m_itemCount = count;
		m_label.text = DllWrapper.ICGetItemCount((int)m_syntheMaterial.itemType) + "/" + count;
	}
}

public class SyntheResultPair {
	protected PlatformInventoryIcon m_inventoryIcon = null;
	protected SyntheMaterial m_syntheMaterial = null;
	protected UITexture m_texture;
	protected UILabel m_label;
	protected ItemPopupTip m_popupTip = null;
	protected int m_itemCount = 0;

	public SyntheResultPair(UITexture uiTexture, GameObject popTipPanel, UILabel argLabel) {
		m_label = argLabel;
		m_inventoryIcon = null;
		m_syntheMaterial = null;
		m_itemCount = 0;

		// The collider lets the texture receive the hover events subscribed below; the popup stays
		// hidden until a hover.
		NGUITools.AddWidgetCollider(uiTexture.gameObject);

		uiTexture.gameObject.AddComponent<ButtonBaseBehaviour_mono>().hoverOver += onHoverOver;
		uiTexture.gameObject.AddComponent<ButtonBaseBehaviour_mono>().hoverOut += onHoverOut;

		m_texture = uiTexture;
		m_popupTip = popTipPanel.AddComponent<ItemPopupTip>();
		NGUITools.SetActive(popTipPanel, false);
	}

	/// <summary>
	/// Null blanks the slot: "--", no texture, and the icon unsubscribed so a late load cannot
	/// redraw it.
	/// </summary>
	public void setItemInfo(SyntheMaterial material) {
		m_syntheMaterial = material;
		if (null == m_syntheMaterial) {
			m_label.text = "--";
			if (m_inventoryIcon != null) {
				m_inventoryIcon.inventoryLoaded -= iconTextureLoaded;
				m_inventoryIcon = null;
			}
			m_texture.mainTexture = null;
			NGUITools.SetActive(m_texture.gameObject, false);
		} else {
			NGUITools.SetActive(m_texture.gameObject, true);

			setItemType(material.itemType);
			setItemCount(material.itemCount);
		}
	}

	public SyntheMaterial getItemInfo() {
		return m_syntheMaterial;
	}

	public UITexture uiTexture {
		get { return m_texture; }
	}

	void setItemType(uint type) {
		string iconName = DropItem.getItemIconName(type);

		// Drops the previous icon's subscription so a slow load of an old item cannot overwrite
		// the new texture.
		if (m_inventoryIcon != null) {
			m_inventoryIcon.inventoryLoaded -= iconTextureLoaded;
		}

		m_inventoryIcon = PlatformInventoryIcon.getIcon(iconName);
		if (m_inventoryIcon.normalTexture != null) {
			m_texture.mainTexture = m_inventoryIcon.normalTexture;
		} else {
			m_inventoryIcon.inventoryLoaded += iconTextureLoaded;
		}
	}

	virtual protected void setItemCount(int count) {
		m_label.text = count.ToString();
		m_itemCount = count;
	}

	/// <summary>
	/// Unsubscribes so each load is applied once.
	/// </summary>
	void iconTextureLoaded(PlatformInventoryIcon inventoryIcon) {
		m_inventoryIcon.inventoryLoaded -= iconTextureLoaded;
		m_texture.mainTexture = inventoryIcon.normalTexture;
	}

	void onHoverOver(GameObject go) {
		if (m_syntheMaterial == null) return;
		m_popupTip.setMaterialInfo(m_syntheMaterial);
		NGUITools.SetActive(m_popupTip.gameObject, true);
	}

	void onHoverOut(GameObject go) {
		NGUITools.SetActive(m_popupTip.gameObject, false);
	}
}
