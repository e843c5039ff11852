/*
 * Builds the lucky draw side of the cornucopia window and passes calls through to a child
 * LuckyDrawPanel. Awake adds an anchor and a description label, creates the child panel, and then
 * builds a column of eight category buttons in an ImageButtonGroup. Picking a category looks up
 * that category's items from BagLuckyDrawManager. If there are none, the child panel is hidden;
 * otherwise it is shown with those items. Inventory and draw-result calls go straight to the
 * child.
 */
using System.Collections.Generic;

using UnityEngine;


//纯ui，老虎机那块
public class Cornucopia_LuckyDrawPanel : GameBehaviour 
{
	private ImageButtonGroup m_typeButtonGroup;
	private LuckyDrawPanel m_luckyDrawPanel;
	
	
	public void inventoryChanged()
	{
		m_luckyDrawPanel.inventoryChanged();
	}
	
	public void onLuckyDrawResult(int formulaId, uint retType, int retCount)
	{
		m_luckyDrawPanel.onLuckyDrawResult(formulaId, retType, retCount);
	}
	
	protected override void Awake()
	{
		base.Awake();
		gameObject.AddComponent<UIAnchor>().depthOffset = -0.22f;
		string desc="here is a short brief for luckyDraw aa.";
		NGUIComponentFactory.createLabel(gameObject, "lbDescription", 
			GlobalFont.font,  new Vector3(-241,126,0), 480, UIWidget.Pivot.TopLeft, 12, 4294967040u, UILabel.Effect.None, 4282927176u).GetComponent<UILabel>().text = desc;
		UIAtlas atlas = m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_Cornucopia);
		// The child panel is created before the button group subscribes typeChanged, so
		// m_luckyDrawPanel is already set when any category change reaches it.
		createLuckyDrawPanel(atlas);
		createTypeButtonGroup(atlas);
	}
	
	private void createLuckyDrawPanel(UIAtlas atlas)
	{
		m_luckyDrawPanel = NGUIComponentFactory.createPanel(gameObject, "luckyDrawPanel", Vector3.zero, false)
			.AddComponent<LuckyDrawPanel>();
	}
	
	private void createTypeButtonGroup(UIAtlas atlas)
	{
		m_typeButtonGroup = new ImageButtonGroup();
		m_typeButtonGroup.tabButtonChanged += typeChanged;
		// Each category takes four entries: the button object's name, then three sprite names
		// passed in order to createImageButton; the loop reads them at i*4 through i*4+3.
		string[] names = new string[]{
				"btnActivityPresent", "btnActivityPresent","btnActivityPresent_1", "btnActivityPresent_2",//礼包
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
			// Buttons stack downward 35 units apart: y = 60 - 35*i puts the first at 60 and the
			// eighth (i = 7) at -185.
			m_typeButtonGroup.addButton(
				NGUIComponentFactory.createImageButton(gameObject, names[i*4],
				atlas, names[i*4+1], names[i*4+2], names[i*4+3], new Vector3(97, 31,1), 
				new Vector3(-190,60-35*i,0)).GetComponent<UIImageButton>());
		}
	}
	
	private void typeChanged(UIImageButton button)
	{
		// The group index doubles as the category passed to getItemsByType; -1 means the button is
		// not in the group, and the event is ignored.
		int currentType = m_typeButtonGroup.index(button);
		if(currentType == -1)
		{
			return;
		}
		
		List<BagLuckyDrawItem> items = BagLuckyDrawManager.instance.getItemsByType(currentType);
		if(items == null || items.Count == 0)
		{
			NGUITools.SetActive(m_luckyDrawPanel.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(m_luckyDrawPanel.gameObject, true);
			m_luckyDrawPanel.setDataSource(items);  
		}		
	}
	
	
}
