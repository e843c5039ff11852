/*
 * Shows an item's inventory icon as the texture of this object's renderer, positioned by
 * setWidgetInfo. Setting iconType looks up the icon for that type and either applies its texture
 * at once or waits for the icon's load event, moving that subscription whenever the type changes
 * and dropping it on destroy.
 */
using UnityEngine;

public class InventoryIconWidget : MonoBehaviour 
{
	protected Transform m_transform;
	protected PlatformInventoryIcon m_inventoryIcon;	// 图标
	protected uint m_itemType;
	
	private void Awake()
	{
		// 道具被隐藏了 没法根据碰撞器点击  所以干掉
		if (collider != null)
	    {
	        Destroy(collider);
	    }
		m_transform = gameObject.transform;
		m_inventoryIcon = null;
		
		// uint.MaxValue marks no type yet, so the first other type always triggers a lookup;
		// assigning uint.MaxValue itself loads nothing.
		m_itemType = uint.MaxValue;
		
		Shader itemWidgetShader = Shader.Find("Unlit/Transparent Colored");
		if (itemWidgetShader == null)
			Debug.LogError("Error: couldn't found shader named Unlit/Transparent Colored!!!!!!");
				
		renderer.material.shader = itemWidgetShader;
	}

	public void setWidgetInfo(uint itemType, Vector3 location, Vector3 scale, Vector3 rotation)
	{
		m_transform.localScale = scale;
		m_transform.localPosition = location;
		m_transform.localEulerAngles = rotation;
		
		iconType = itemType;
	}
	
	public uint iconType
	{
		get { return m_itemType; }
		set
		{
			if (m_itemType == value)
				return;
			
			m_itemType = value;
			iconName = DropItem.getItemIconName(m_itemType);
		}
	}
	
	private string iconName
	{
		set 
		{
			// Unsubscribes from the previous icon first so its late load cannot overwrite the new
			// texture.
			if (m_inventoryIcon != null)
				m_inventoryIcon.inventoryLoaded -= new PlatformInventoryIcon.InventoryLoaded(inventoryTextureLoaded);
			
			m_inventoryIcon = PlatformInventoryIcon.getIcon(value);
			if (m_inventoryIcon.normalTexture == null)
				m_inventoryIcon.inventoryLoaded += new PlatformInventoryIcon.InventoryLoaded(inventoryTextureLoaded);
			else
				setTexture(m_inventoryIcon.normalTexture);
		}
	}
	
	private void OnDestroy()
	{
		if (m_inventoryIcon != null)
			m_inventoryIcon.inventoryLoaded -= new PlatformInventoryIcon.InventoryLoaded(inventoryTextureLoaded);
	}
	
	private void inventoryTextureLoaded(PlatformInventoryIcon targetIcon)
	{
		setTexture(targetIcon.normalTexture);
	}
	
	private void setTexture(Texture texture)
	{
		renderer.material.mainTexture = texture;
	}
}
