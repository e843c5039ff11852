/*
 * Shows a loading screen and then loads the coin pusher level from a scene bundle. Awake first
 * fills the static s_bgAtlas from an asset bundle file when Com.USE_PACK is set, so that
 * createLoading can build the panel with its centered background sprite, and then applies the
 * screen-mode scale and resolution. Start runs as a coroutine: it reads Scene.bundle from
 * streaming assets into memory and waits for a bundle to be created from those bytes. Only then
 * does it call LoadLevel; each failure is logged and stops the load.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 加载关卡Scene。
/// </summary>
public class LoadScene : MonoBehaviour
{
    private GameObject m_loadingPanel = null;

    /// <summary>
    /// Awake sets this only when Com.USE_PACK is true; otherwise createLoading uses whatever value
    /// the field already holds.
    /// </summary>
    public static UIAtlas s_bgAtlas = null;

    /// <summary>
    /// 创建读取UI。
    /// </summary>
    void createLoading() {
        m_loadingPanel = NGUIComponentFactory.createPanel( GameObject.Find( "NGUICamera" ),
            "loadingPanel", new Vector3( 0, 0, -200 ), false );

        NGUIComponentFactory.createSprite<UISprite>
            ( m_loadingPanel,
              "loadingBg",
              s_bgAtlas,
              "splashBG",
              new Vector3( 0, 0, 0 ),
              UIWidget.Pivot.Center,
              true );



        // The 1.1 vertical stretch is close to the 768 / 702 ≈ 1.09 ratio between the full-screen
        // and windowed heights.
        if ( OptionCfg.instance.CurScreenMode == ScreenMode_E.FULL_SCREEN_1024_768 )
        {
            m_loadingPanel.transform.localScale = new Vector3( 1f, 1.1f, 1f );
            Screen.SetResolution( 1024, 768, true );
        }
        else
        {
            Screen.SetResolution( 1024, 702, false );
        }
    }

    void Awake()
    {
        //加載場景底圖圖集
        string path = SplashViewImpl_mono.GetLoadingBgResPath();
        if( Com.USE_PACK )
        {
            AssetBundle bundle = AssetBundle.CreateFromFile( path );
            s_bgAtlas = ( ( GameObject )bundle.mainAsset ).GetComponent<UIAtlas>();
        }

        //创建loading界面
        createLoading();

        m_loadingPanel = GameObject.Find( "loadingPanel" );

        if ( OptionCfg.instance.CurScreenMode == ScreenMode_E.FULL_SCREEN_1024_768 )
        {
            m_loadingPanel.transform.localScale = new Vector3( 1f, 1.1f, 1f );
            Screen.SetResolution( 1024, 768, true );
        }
        else
        {
            Screen.SetResolution( 1024, 702, false );
        }
    }

	IEnumerator Start()
	{
		string path = Application.streamingAssetsPath + "/Scene/Scene.bundle";
		
		byte[] fileBytes = null;
	
		try {
			//将文件读取到字节数组中
			System.IO.FileStream fs = new System.IO.FileStream( path, System.IO.FileMode.Open );
			fileBytes = new byte[fs.Length];
			fs.Read( fileBytes, 0, ( int )fs.Length );
			fs.Close();
		} catch  {
			Debug.LogError( "load scene error." );
		}	
			
			
		if ( fileBytes != null ) {
			AssetBundleCreateRequest req = AssetBundle.CreateFromMemory( fileBytes );
            yield return req;
            if ( req.assetBundle != null ) {
                Application.LoadLevel( "level_coinpusher" );
			} else {
				Debug.LogError( "load scene error." );
			}
		} else {
			Debug.LogError( "open scene error." );
		}
	}
}
