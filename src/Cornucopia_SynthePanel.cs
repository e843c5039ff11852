/*
 * Shows the synthesis side of the cornucopia window as a category list plus a paged view of two
 * SyntheItemPanel slots. Picking a category loads its items from BagSyntheManager and resets
 * PageJump to page one of the needed page count. onPageChanged, hooked to PageJump's page-change
 * event, fills or hides the two slots from that list. m_currentType and m_currentItems hold the
 * picked category and its items between these calls. Category 0 is treated specially: its items
 * are flagged when handed to the slots, and a change to the player's favourite list reselects it
 * while keeping the page where possible.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//纯ui，合成炉

public class Cornucopia_SynthePanel : GameBehaviour 
{
	private const int Items_Per_Page = 2;
	private int m_currentType = 0;
	private ImageButtonGroup m_typeButtonGroup;
	private List<SyntheItemPanel> m_itemPanels;
	private List<BagSyntheItem> m_currentItems;
	private PageJump m_pageJump;
	
	/// <summary>
	/// 因为要使用道具, 所以在合成检测的时候必须先判断有没有一份, 目前需要来自背包数据的刷新.
	/// </summary>
	public void inventoryChanged()
	{
		// Re-runs the fill for the page already shown, so the slots pick up new inventory without
		// changing page or category.
		onPageChanged(m_pageJump.currentPage, m_pageJump.pageCount);
	}
	
	
	protected override void Awake()
	{
		base.Awake();
		_Awake();
	}
	
	private void _Awake()
	{
		m_currentItems = null;
		m_currentType = 0;
		gameObject.AddComponent<UIAnchor>().depthOffset = -0.22f;
		string desc="here is a short brief for synthe.";
		NGUIComponentFactory.createLabel(gameObject, "lbDescription", 
			GlobalFont.font,  new Vector3(-241,126,0), 480, UIWidget.Pivot.TopLeft, 12, 4294967040u, UILabel.Effect.None, 4282927176u).GetComponent<UILabel>().text = desc;
		
		UIAtlas atlas = m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_Cornucopia);
		
		NGUIComponentFactory.createSprite<UISprite>(gameObject, "background", atlas, 
			"syntheBg", new Vector3(375,273,1), new Vector3(55.5f,-52.5f,0), UIWidget.Pivot.Center, true);
		
		// Order matters: the page control and the item slots must exist before
		// createTypeButtonGroup subscribes typeChanged, because typeChanged drives m_pageJump and
		// onPageChanged walks m_itemPanels.
		createPageJump(atlas);
		createSyntheItemPanels(atlas);
		createTypeButtonGroup(atlas);
		BagSyntheManager.instance.playerFavSyntheChanged += playerFavListChanged;
		
	}
	
	private void createTypeButtonGroup(UIAtlas atlas)
	{
		m_typeButtonGroup = new ImageButtonGroup();
		m_typeButtonGroup.tabButtonChanged += typeChanged;
		// Four entries per category: the button name, then three sprite names; the first group is
		// category 0, which onPageChanged and playerFavListChanged treat specially.
		string[] names = new string[]{
				"btnMyFav", "btnMyFaviour", "btnMyFaviour_1", "btnMyFaviour_2",//我burdong的
				"btnToys", "btnToys", "btnToys_1", "btnToys_2",//玩具
				"btnCommic", "btnCommic", "btnCommic_1", "btnCommic_2",//漫画
				"btnCard", "btnCard", "btnCard_1", "btnCard_2",//卡片
				"btnFashion", "btnFashion", "btnFashion_1", "btnFashion_2",//时装
				"btnApplicance", "btnApplicances", "btnApplicances_1", "btnApplicances_2",//家电
				"btnGameItem", "btnGameItem", "btnGameItem_1", "btnGameItem_2",//游戏装备
				"btnDigitalDevice", "btnDigitalDevice", "btnDigitalDevice_1", "btnDigitalDevice_2"//数码
			};
		for(int i=0; i<8; i++)
		{
			m_typeButtonGroup.addButton(
				NGUIComponentFactory.createImageButton(gameObject, names[i*4],
				atlas, names[i*4+1], names[i*4+2], names[i*4+3], new Vector3(97, 31,1), 
				new Vector3(-190,60-35*i,0)).GetComponent<UIImageButton>());
		}
	}
	
	//简易ui 
	private void createSyntheItemPanels(UIAtlas atlas)
	{
		m_itemPanels = new List<SyntheItemPanel>();
		for(int i=0; i<Items_Per_Page; i++)
		{
			// Slots stack 136 units apart (y = 0 and -136), one slot per item on a page.
			SyntheItemPanel panelItem = NGUIComponentFactory.createPanel(gameObject, 
				"syntheItemPanel_" + i, new Vector3(0, 0-136*i, -0.1f), false).AddComponent<SyntheItemPanel>();

			m_itemPanels.Add(panelItem);
		}
	}
	
	private void createPageJump(UIAtlas atlas)
	{
		m_pageJump = NGUIComponentFactory.createPanel(gameObject, "pageJump", 
			new Vector3(185,-197,-3), false).AddComponent<PageJump>();
		GameObject goParent = m_pageJump.gameObject;
		
		
		NGUIComponentFactory.createSprite<UISprite>(goParent, "background", atlas, 
			"pageJumpBg", new Vector3(44,17,1), new Vector3(0,-0.5f,0), UIWidget.Pivot.Center, false);
		m_pageJump.setUI(
			NGUIComponentFactory.createButton(goParent, "btnLeft", atlas, "pageJumpL", new Vector3(13,15,1), new Vector3(-30.5f,-0.5f,0), false).AddComponent<ButtonBaseBehaviour_mono>(),
			NGUIComponentFactory.createButton(goParent, "btnRight", atlas, "pageJumpR", new Vector3(13,15,1), new Vector3(30.5f,-0.5f,0), false).AddComponent<ButtonBaseBehaviour_mono>(),
			NGUIComponentFactory.createLabel(goParent, "lbPageInfo", GlobalFont.font, new Vector3(0,0,-1), 0, UIWidget.Pivot.Center, 12, 4294967040u, UILabel.Effect.None, 4282927176u).GetComponent<UILabel>()
			);
		m_pageJump.onPageChange += onPageChanged;
	}
	
	
	private void typeChanged(UIImageButton button)
	{
		m_currentType = m_typeButtonGroup.index(button);
		m_currentItems = BagSyntheManager.instance.getItemsByType(m_currentType);
		
		if(m_currentItems == null || m_currentItems.Count == 0)
		{
			m_pageJump.setPageInfo(1, 1);
		}
		else
		{
			// The page count rounds up so a partial last page counts: 5 items give 5*1.0/2 = 2.5,
			// which Math.Ceiling makes 3. An empty or missing list still reports one page.
			m_pageJump.setPageInfo(1, (int)Math.Ceiling(m_currentItems.Count*1.0/Items_Per_Page));
		}		
	}
	
	
	private void onPageChanged(int current, int max)
	{
		// With no items, every slot is hidden and the page numbers are not used.
		if(m_currentItems == null || m_currentItems.Count == 0)
		{
			foreach(var panel in m_itemPanels)
			{
				NGUITools.SetActive(panel.gameObject, false);
			}	
			return;
		}
		// Pages are 1-based: page 3 starts at (3-1)*2 = 4.
		int indexStart = (current-1)*Items_Per_Page;

		int i=0;
		
		// Fills slots from indexStart until both are used or the list runs out; with 5 items on
		// page 3, only slot 0 gets item 4, leaving i at 1.
		for(int index = indexStart; i<Items_Per_Page && index < m_currentItems.Count; i++, index++)
		{
			var panel = m_itemPanels[i];
			NGUITools.SetActive(panel.gameObject, true);
			// The second argument is true only for category 0.
			panel.setSynteData(m_currentItems[index], m_currentType == 0);  
		}
		
		// Hides the slots left over from a short last page, such as slot 1 in the example above.
		for(; i<Items_Per_Page; i++)
		{
			NGUITools.SetActive(m_itemPanels[i].gameObject, false);
		}
	}
	
	private void playerFavListChanged()
	{
		// Favourite changes only matter while category 0 is shown.
		if(m_currentType != 0)
		{
			return;
		}
		// The page is saved before button 0 is reselected and is then restored, clamped to
		// m_pageJump.pageCount as read afterwards: a saved page 3 with a pageCount of 2 lands on
		// page 2.
		int currentPage = m_pageJump.currentPage;
		m_typeButtonGroup.setCurrentButton(0);
		if(currentPage <= m_pageJump.pageCount)
		{
			m_pageJump.setPageInfo(currentPage, m_pageJump.pageCount);
		}
		else
		{
			m_pageJump.setPageInfo(m_pageJump.pageCount, m_pageJump.pageCount);			
		}		
	}
	
}
