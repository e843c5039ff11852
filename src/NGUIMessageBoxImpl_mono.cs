/*
 * Configures a message box window by overriding its base class's layout properties: the common
 * atlas, the sprite names, sizes and positions of the background and both buttons, and the window
 * ID. windowResLoadComplete adds nothing beyond the base call.
 */
#region import namespace
using UnityEngine;
#endregion
public class NGUIMessageBoxImpl_mono : NGUIMessageBox_mono {
    protected override void windowResLoadComplete() {
        base.windowResLoadComplete();
    }

    protected override UIAtlas assetAtlas {
        get{return SpriteAtlasManager.instance.getAtlas(SpriteAtlasManager.ATLAS_COMMON);}
    }
    
    protected override string backgroundSpriteName {
        get{ return "messageBoxBackground";}
    }
    
    protected override UnityEngine.Vector3 backgroundSpriteScale {
        get{return new Vector3(403, 242, 1);}
    }
    
    protected override string okButtonSpriteName {
        get{return "button";}
    }
    
    protected override UnityEngine.Vector3 okButtonScale {
        get{return new Vector3(83, 37, 1);}
    }
    
    /// <summary>
    /// Both buttons share the 83 by 37 "button" sprite and a y of -80.5; OK sits right of centre at
    /// x 76.5, Cancel left of it at x -90.5.
    /// </summary>
    protected override UnityEngine.Vector3 okButtonPosition {
        get{return new Vector3(76.5f, -80.5f, 0);}
    }
    
    protected override string cancelButtonSpriteName {
        get{return "button";}
    }
    
    protected override UnityEngine.Vector3 cancelButtonScale {
        get{return new Vector3(83, 37, 1);}
    }
    
    protected override UnityEngine.Vector3 cancelButtonPosition {
        get{return new Vector3(-90.5f, -80.5f, 0);}
    }
    
    protected override int windowID {
        get {return WindowID.WND_MESSAGE_BOX;}
    }
    
}
