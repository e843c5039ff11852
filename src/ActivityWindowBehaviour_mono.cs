/*
 * Builds the activity window and its toggle button. Awake loads the two activity atlases and
 * creates an image button on the shared right panel; clicking the button toggles the window, and
 * hovering over it plays a sprite animation. The window's background, close button and check
 * button are built only when the base class reports its resources loaded. The close button hides
 * the window, and the check button opens an external web page.
 */
using UnityEngine;

public class ActivityWindowBehaviour_mono : WindowBaseBehaviour_mono
{
	private ButtonBaseBehaviour_mono m_activityBtn;
	private GameObject m_btnAni;
	private UIAtlas m_btnAniAtlas;
	private UIAtlas m_activityAtlas;

	protected override void Awake ()
	{
		base.Awake ();
		gameObject.GetComponent<UIAnchor> ().depthOffset = -0.25f;
		// Both atlases are fetched before any widget is created, because the button and its hover
		// animation draw from them.
		m_btnAniAtlas = SpriteAtlasManager.instance.getAtlas (GameResourceDef.ID_Atlas_Activity_BtnAni);
		m_activityAtlas = SpriteAtlasManager.instance.getAtlas (GameResourceDef.ID_Atlas_Activity_Wnd);
		// The button is parented to the right panel rather than to this window's object, so it is
		// not a child of the window.
		m_activityBtn = NGUIComponentFactory.createImageButton (NGUIPanelObjects.s_rightPanel, "activityBtn", m_activityAtlas, "activityBtn1", "activityBtn2", "activityBtn3", new Vector3 (63, 64, 1), new Vector3 (476.9577f, 56 + 114.9241f, 20), null, null).AddComponent<ButtonBaseBehaviour_mono> ();
		m_activityBtn.clickHander = delegate(GameObject target) {
			toggle();
		};
		m_activityBtn.hoverOver = delegate(GameObject target) {
			// The null test means hovering again while the animation exists does not create a
			// second one.
			if( m_btnAni == null )
			{
				m_btnAni = NGUIComponentFactory.createSpriteAni (NGUIPanelObjects.s_rightPanel, "01", new Vector3(76, 73, 1), new Vector3 (476.9577f, 56 + 114.9241f, 2), m_btnAniAtlas, 6);
			}
		};
		m_activityBtn.hoverOut = delegate(GameObject target) {
			if( m_btnAni != null )
			{
				// Unity's overloaded null test treats the destroyed object as null, so a later
				// hover creates a fresh animation.
				GameObject.Destroy (m_btnAni);
			}
		};
	}

	private void createBackground()
	{
		NGUIComponentFactory.createSprite<UISprite> (gameObject, "activityBg", m_activityAtlas, "activityBg", new Vector3(0, 57.48397f, 3), UIWidget.Pivot.Center);
	}
	
	private void createBtnGroup()
	{
		NGUIComponentFactory.createButton (gameObject, "btnClose", GameKernalObjects.s_guiImplMgr.m_commonUIAtlas, "btnClose", new Vector3 (26, 27, 1), new Vector3 (173 + 40.462f, 186 + 73.6514f, -2.5f) ).AddComponent<ButtonBaseBehaviour_mono> ().clickHander = delegate(GameObject target) {
			hide();
		};
		NGUIComponentFactory.createButton (gameObject, "btnCheck", m_activityAtlas, "checkBtn", new Vector3 (62, 30, 1), new Vector3 (1.311637f, -268.3327f, -2.5f) ).AddComponent<ButtonBaseBehaviour_mono> ().clickHander = delegate(GameObject target) {
			Application.OpenURL("http://www.gamesite.example/activities/CoinPusher/ForestTest/index.html");
		};

	}

	protected override int windowID 
	{
		get {
			return GameResourceDef.ID_WND_ACTIVITY;
		}
	}
	
	protected override void windowResLoadComplete ()
	{
		base.windowResLoadComplete ();
		createBackground ();
		createBtnGroup ();
	}

	protected override void onFirstShow ()
	{
	}

	protected override void onShow ()
	{
	}

	protected override void onHide ()
	{
	}
}
