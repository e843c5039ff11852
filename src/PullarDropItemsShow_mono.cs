/*
 * Builds a pop-up window entirely in Awake: a background sprite with a trigger collider, a close
 * button and a "do not show" checkbox. Awake calls GameLogicUtil.AddMouse and the close handler
 * calls ReleaseMouse, so the two pair up only when the window is closed through that button. The
 * checkbox only changes TipsConfig.instance.mIsShow in memory; the close handler is what writes
 * TipsConfig for the local player.
 */
#region import namespace
using UnityEngine;
using System;
#endregion

public class PullarDropItemsShow_mono : WindowBaseBehaviour_mono
{  
    private UIAtlas m_founAtlas;

    private GameObject m_pullparDropWindow;


    protected override void Awake()
    {
        base.Awake();
        gameObject.GetComponent<UIAnchor>().depthOffset = -0.3f;
        
        // Atlases are read from GameKernalObjects.s_guiImplMgr, which must be set up before this
        // component's Awake runs.
        m_founAtlas = GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas;

        createBackground(m_founAtlas);
        createCloseButton(GameKernalObjects.s_guiImplMgr.m_commonUIAtlas);
        createDoNotShowBtn(GameKernalObjects.s_guiImplMgr.m_commonUIAtlas);
        GameLogicUtil.AddMouse();

    }
    
    
    protected override int windowID {
        get {return WindowID.WND_PULLPAR_DROP_SHOW;}
    }

 

    #region imple

    
    private void createBackground(UIAtlas atlas) {
        GameObject bgObject = NGUIComponentFactory.createSprite<UISlicedSprite>(gameObject, 
                                                                                "rotary award",
                                                                                atlas, 
                                                                                "rotary award", 
                                                                                new Vector3(463, 492, 1), 
                                                                                new Vector3(0, 37, 0), 
                                                                                UIWidget.Pivot.Center,
                                                                                true);

        // add collider
        BoxCollider collider = bgObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;


    }
    

    private void createCloseButton(UIAtlas atlas) {
        GameObject button = NGUIComponentFactory.createButton(gameObject, "btnClose", atlas, "btnClose", new Vector3(26, 27, 1), new Vector3(207, 257.616f,-1), true);


        ButtonBaseBehaviour_mono buttonBase = button.AddComponent<ButtonBaseBehaviour_mono>();
        // Destroy takes effect at the end of the frame, so the rest of this delegate still runs.
        // Without a local player, the config write is skipped after logging.
        buttonBase.clickHander = delegate(GameObject target) {
            GameLogicUtil.ReleaseMouse();

            UnityEngine.Object.Destroy(gameObject);

            if(GameKernalObjects.s_guiImplMgr.playGuide != null)
            {
                GameKernalObjects.s_guiImplMgr.playGuide.ShowBuyCoinAnim();
            }
            PlayerInfo playerinfo = GameStatics.instance.getLocalPlayer();
            if(playerinfo == null){
                Debug.LogError("OnDestroy player == null");
                return;
            }
            TipsConfig.instance.WriteCfg(playerinfo.userData);

        
        };
    }

    private void createDoNotShowBtn(UIAtlas atlas)
    {
        GameObject obj = NGUIComponentFactory.createCheckBox(gameObject, "doNotShow", atlas, "checkBoxBg", "checkBoxMark", GlobalFont.font, string.Empty, new Vector3(174.0961f, -185.216f, -1));
 		UICheckbox checkBox = obj.GetComponent<UICheckbox>();
        // Starts unchecked, and the handler is attached after Set, so mIsShow stays unchanged
        // until the user clicks. Checking sets it to false and unchecking sets it back to true.
        checkBox.Set(false);
        checkBox.onStateChange = delegate(bool state) {
            TipsConfig.instance.mIsShow = !state;
        };
    }

    #endregion



    protected override void onFirstShow() {
    }

    protected override void onShow() {
    }

    protected override void onHide() {
    }
}
