/*
 * Builds and runs the cornucopia window: once its resources load, it adds a background, a close
 * button that hides the window, and a tab container whose one tab pairs an image button with a
 * panel holding a Cornucopia_SyntheSmelter. It then registers with the game statistics as a
 * subscriber and passes SyntheSmelter change notices on to that panel. Each show pushes the local
 * player's CurSyntheElementsData into the panel, and hiding tells the panel before the base hide
 * runs. Lucky draw results are passed on only when a lucky draw panel has been assigned.
 */
using UnityEngine;

public class CornucopiaView : WindowBaseBehaviour_mono, IGameInfoSubscriber 
{
	private TabContainer m_tabContainer;
	private Cornucopia_LuckyDrawPanel m_luckyDrawPanel;
	
	public Cornucopia_SyntheSmelter m_synthePanel;
	
	protected override int windowID
	{
		get
		{
			return GameResourceDef.ID_WND_Cornucopia;
		}
	}
	
	/// <summary>
	/// Only SyntheSmelter notices are handled; chairID and every other type code are ignored.
	/// </summary>
	public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null)
	{
		switch(typCode)
		{
		case GameInfoChangeTypeCode.SyntheSmelter:
			m_synthePanel.gameInfoChanged(param);
			break;
		}
		
	}
	
	public void onLuckyDrawResult(int formulaId, uint retType, int retCount)
	{
		if(m_luckyDrawPanel != null)
		{
			m_luckyDrawPanel.onLuckyDrawResult(formulaId, retType, retCount);
		}
	}
	
	protected override void onWindowShowBefore(ObjectFading fading)
	{
		base.onWindowShowBefore(fading);
        // The collider is turned off while the show fade runs and is turned back on in
        // onWindowShowAfter once the fade ends.
        UnityUtils.SetCollider(gameObject, false);
	}
	
	protected override void onWindowShowAfter(ObjectFading fading)
	{
		base.onWindowShowAfter(fading);
        UnityUtils.SetCollider(gameObject, true);
	}
	
	protected override void Awake()
	{
		base.Awake();
		_Awake();
	}
	
	private void _Awake()
	{
		gameObject.GetComponent<UIAnchor>().depthOffset = -0.05f;
	}
	
	protected override void windowResLoadComplete()
	{
		base.windowResLoadComplete();
		UIAtlas atlas = m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_Cornucopia);
		createFrame(atlas);
		// The tab container creates m_synthePanel, so it must be built before the subscription
		// below; otherwise a SyntheSmelter notice could reach gameInfoChanged while m_synthePanel
		// is still null.
		createTabContainer(atlas);
		
		m_gameStatistic.addGameInfoSubscriber(this);
		
	}
	
	protected override void onShow(){
		base.onShow();
		
		PlayerInfo playerInfo = m_gameStatistic.getLocalPlayer();
		// Both checks matter: there may be no local player, and m_synthePanel is assigned only
		// when windowResLoadComplete builds the tab.
		if(playerInfo != null && m_synthePanel != null)
		{
			m_synthePanel.gameInfoChanged(playerInfo.CurSyntheElementsData);	
		}
	}
	
	protected override void onHide(){
		if(m_synthePanel != null){
			m_synthePanel.onHide();	
		}
		
		base.onHide();
	}
	
	private void createFrame(UIAtlas atlas)
	{
		GameObject frame  = NGUIComponentFactory.createSprite<UISprite>(gameObject, "background", atlas, 
			"background", new Vector3(563,544,1), Vector3.zero, UIWidget.Pivot.Center, true);
		GameObject btnClose = NGUIComponentFactory.createButton(gameObject, "btnClose", 
			GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose", 
			new Vector3(26, 27, 1), new Vector3(256.842f,245.8159f,-1), true);
		btnClose.AddComponent<ButtonBaseBehaviour_mono>().clickHander = (target)=>
		{
			hide();
		};
	}
	
	private void createTabContainer(UIAtlas atlas)
	{
		m_tabContainer = new TabContainer();
		UIImageButton btnSynthe = NGUIComponentFactory.createImageButton(gameObject, "tabBtnSynthe",
			atlas, "syntheSmelterBtn02", "syntheSmelterBtn01", "syntheSmelterBtn03", 
			new Vector3(118, 36,1), new Vector3(-190.3321f,199.7294f,0), null, null).GetComponent<UIImageButton>();
		m_tabContainer.addTabPair(btnSynthe, createSynthePanel(atlas));
		
	}

    /// <summary>
    /// Returns the UIPanel to pair with the tab button, while the added smelter component is kept
    /// in m_synthePanel as the target of gameInfoChanged, onShow and onHide.
    /// </summary>
    private UIPanel createSynthePanel(UIAtlas atlas)
    {
        GameObject go = NGUIComponentFactory.createPanel(gameObject, "tabPanelSynthe", Vector3.zero, false);
        m_synthePanel = go.AddComponent<Cornucopia_SyntheSmelter>();
        return go.GetComponent<UIPanel>();
    }
	
	private UIPanel createLuckyDrawPanel(UIAtlas atlas)
	{
		GameObject go = NGUIComponentFactory.createPanel(gameObject, "tabPanelLuckyDraw", Vector3.zero, false);
		go.AddComponent<UIAnchor>();
		m_luckyDrawPanel = go.AddComponent<Cornucopia_LuckyDrawPanel>();
		return go.GetComponent<UIPanel>();		
	}


}
