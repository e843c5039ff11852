/*
 * Drives application startup on an object kept across scene loads. Awake asks the overridable
 * getStartupParam for settings, adds the resource manager, debug window, GUI manager and splash
 * view components, and registers itself as the splash listener. When the splash reports it has
 * loaded, the connection is created and essential resources start loading. configFileLoaded feeds
 * each config XML to its manager. batchComplete builds the main GUI and, half a second later,
 * tells the server the client is ready and calls startGame. Update pumps the connection each frame
 * until ternimateApp makes the next frame quit.
 */
using UnityEngine;
using System;
public class StartupEntryBase_mono : MonoBehaviour ,ISplashViewStateListener
{
	private bool m_appLiving;
	private Type m_resourceMgrType;
	private Type m_debugWindowType;
	private Type m_splashViewType;
	private SplashViewBase_mono m_splashViewBase;

	private Type m_connectionType;
	private GameConnectionBase m_connection;

	private StartupParam m_startupParam;

	protected virtual void Awake()
	{
		UnityUtils.OutputSystemInfo ();

		m_appLiving = true;
		MonoBehaviour.DontDestroyOnLoad(gameObject);
		// initialize reads fields of the parameter, so a subclass must override getStartupParam,
		// whose base version returns null.
		initialize(m_startupParam = getStartupParam());
		onAwake();
	}

	protected virtual void Update()
	{
		if(!m_appLiving)
		{
			GameLogicUtil.QuitGame(true);
		}
		else
		{
			if(m_connection != null)
				m_connection.update();
		}
	}

	protected virtual void OnGUI(){}

	protected virtual void splashViewRemoved(){}
	protected virtual bool couldSplashViewRemoved(){return true;}
	protected virtual StartupParam getStartupParam(){return null;}
	protected virtual void startGame()
	{
		DebugMsg.instance.appendMessage("all essential components have been initialized and a ready message has been sent to the server, now you should wait for the scene message and do some game-related initialization");
	}
	protected virtual void onAwake(){}
	
	public virtual void ternimateApp()
	{
		m_appLiving = false;
	}

	//loading screen
	public virtual void detachSplashView(bool force = false)
	{
		// && binds tighter than ||, so force removes the splash unconditionally. Otherwise removal
		// needs the subclass's consent, an existing splash view and its timeout.
		if(couldSplashViewRemoved() && m_splashViewBase != null && m_splashViewBase.splashTimeout || force)
		{
			// Only the splash component is destroyed, because destroying the GameObject would also
			// remove this startup entry.
			GameObject.Destroy(m_splashViewBase);
			m_splashViewBase = null;
			splashViewRemoved();
		}
	}
	
	public void onsplashLoaded()
	{
		createConnection ();
		loadEssentialResource ();
	}
	
	public void onsplashTimeout ()
	{
		detachSplashView (false);
	}

	//gameconnection
	protected virtual void createConnection()
	{
		// The type needs a parameterless constructor and must derive from GameConnectionBase;
		// otherwise the as cast gives null and the initialize call below throws.
		m_connection = Activator.CreateInstance(m_connectionType) as GameConnectionBase;
		
		GameKernalObjects.remoteConnection = m_connection;
		
		m_connection.initialize();
		m_connection.startConnection();
	}

	//basic resource loading
	protected virtual void loadEssentialResource()
	{
		if(m_startupParam == null)
		{
			startGame();
			return;
		}

		GameEssentialResLoader mgr = gameObject.AddComponent<GameEssentialResLoader>();
		mgr.startLoad(m_startupParam.gameConfigPath, m_startupParam);
	}
	public virtual void configFileLoaded(AssetBundle assetBundle)
	{			
		// Com.USE_PACK picks the same mode StartupParam used when it set the names: asset names
		// inside the bundle, or project file paths.
		if(Com.USE_PACK)
		{
			PrefabManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle,m_startupParam.prefabConfigXmlName));
			I18NReposite.instance.init(XMLUtil.getXMLFromAssetBundle(assetBundle,m_startupParam.i18nResourceXmlName));
			ParticleManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle,m_startupParam.particleConfigXmlName));
			SpriteAtlasManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle,m_startupParam.spriteAtlasXmlName));
			// guiManager was added in initialize, and Unity ran its Awake during that
			// AddComponent, so its config map exists here.
			GameKernalObjects.guiManager.initTopElementConfig(XMLUtil.getXMLFromAssetBundle(assetBundle, m_startupParam.guiTopElmentsXmlName));
			AudioManager.instance.Initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, m_startupParam.audioConfigXmlName));
			ClientItemsManager.Initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, m_startupParam.clientItemCfgXmlName));
			SyntheSmelterItemsManager.Initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, m_startupParam.syntheSmelterXmlName));
		}
		else
		{
			PrefabManager.instance.initialize(XMLUtil.getXMLFromFile(m_startupParam.prefabConfigXmlName));
			I18NReposite.instance.init(XMLUtil.getXMLFromFile(m_startupParam.i18nResourceXmlName));
			ParticleManager.instance.initialize(XMLUtil.getXMLFromFile(m_startupParam.particleConfigXmlName));
			SpriteAtlasManager.instance.initialize(XMLUtil.getXMLFromFile(m_startupParam.spriteAtlasXmlName));
			GameKernalObjects.guiManager.initTopElementConfig(XMLUtil.getXMLFromFile(m_startupParam.guiTopElmentsXmlName));
			AudioManager.instance.Initialize(XMLUtil.getXMLFromFile(m_startupParam.audioConfigXmlName));
			ClientItemsManager.Initialize (XMLUtil.getXMLFromFile (m_startupParam.clientItemCfgXmlName));
			SyntheSmelterItemsManager.Initialize(XMLUtil.getXMLFromFile(m_startupParam.syntheSmelterXmlName));
		}
	}
	
	public void batchComplete()
	{
		MonoBehaviour.Destroy(gameObject.GetComponent<GameEssentialResLoader>());

		GlobalFont.font = globalUIFont;
		GameObject goGuiRoot = UnityEngine.Object.Instantiate(PrefabManager.instance.getPrefab(GameResourceDef.ID_Prefab_MainPanel)) as GameObject;
		goGuiRoot.transform.parent = GameObject.Find("NGUICamera").transform;
		// Parenting keeps the world scale, so the local scale is set back to one under the camera.
		goGuiRoot.transform.localScale = Vector3.one;

		GameKernalObjects.guiManager.initialize();
		// The coroutine is started by name, so the method must stay named waitToStart.
		StartCoroutine("waitToStart");
	}
	private System.Collections.IEnumerator waitToStart()
	{
		// WaitForSeconds counts scaled game time, so a time scale of zero would hold startup here.
		yield return new WaitForSeconds(0.5f);
		m_connection.sendRemotePackage(new IPCPackageWritter(GlobalFrame.IPC_UNITY_TRANSFER, GlobalFrame.IPC_SUB_UNITY_INITIALIZED));
		startGame();
	}
	
	protected virtual UIFont globalUIFont
	{
		get
		{
			return null;
		}
	}

	//base initializtion
	private void initialize(StartupParam param)
	{
		//core mgrs and debug window
		m_resourceMgrType = param.resourceMgrType;
		m_debugWindowType = param.debugWindowType;
		m_splashViewType = param.splashViewType;
		m_connectionType = param.gameConnectionType;

		GameKernalObjects.resourceManager = gameObject.AddComponent(m_resourceMgrType) as ResourceManagerBase;
		gameObject.AddComponent(m_debugWindowType);
		GameKernalObjects.guiManager = gameObject.AddComponent(param.guiMgrType) as GUIManagerBase_mono;

		m_splashViewBase = gameObject.AddComponent(m_splashViewType) as SplashViewBase_mono;
		m_splashViewBase.startSplash(this);
	}


}
