/*
 * Game-specific startup entry. onAwake sets ambient light and the cursor, wires up the font and UI
 * stage, and may start a thread that watches the parent process. configFileLoaded then loads five
 * XML configs either from the config bundle or from raw files. startGame finds the player window
 * handle, subscribes to game info and starts the background music. When the initial scene arrives,
 * gameInfoChanged rebuilds the scene, removes the splash view, asks the remote side to reset the
 * pullar and unsubscribes. Each frame the local player is synced to the server, and OnDestroy
 * writes the tips config for that player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class StartupEntryImpl_mono : StartupEntryBase_mono, IGameInfoSubscriber
{
    /// <summary>
    /// 玩家鼠标动态字体库
    /// </summary>
    public Font dynamicFont;

    private AUIStage m_auiStage;
    private PrefabedScene m_prefabScene = new PrefabedScene();

    protected override void onAwake()
    {
        // Sets a uniform gray ambient light and hides the OS cursor before base startup runs.
        RenderSettings.ambientLight = new Color(0.321568638f, 0.321568638f, 0.321568638f, 1.0f);
        Screen.showCursor = false;
        base.onAwake();

        m_auiStage = AUIStage.instance;
        GameKernalObjects.dynamicTextStyle = new GUIStyle() {font = dynamicFont};

        string[] args = System.Environment.GetCommandLineArgs();
        
        // The parent process name is read from argument index 8; with fewer than nine arguments no
        // watcher thread is started.
        if(args.Length < 9)
        {
            return;
        }

        string parentProcessName = args[8];
        Thread parentLifeDetectThread = new Thread(parentLifeDetectFunc);
        // As a background thread, it does not keep the process alive on exit.
        parentLifeDetectThread.IsBackground = true;
        parentLifeDetectThread.Start(parentProcessName);
    }

    protected override void Update()
    {
        base.Update();
        m_auiStage.update(Time.deltaTime);

        PlayerInfo pinfo = GameStatics.instance.getLocalPlayer();
        if (pinfo != null)
        {
            // Local player data is pushed through the remote connection every frame.
            pinfo.syncDataToServer(GameKernalObjects.remoteConnection);
        }
    }

    void LateUpdate()
    {
        IdleAudioManager.instance.Update();
    }

    protected override void OnGUI()
    {
        m_auiStage.render(0, 0);
    }
    private void OnDestroy()
    {
        PlayerInfo player = GameStatics.instance.getLocalPlayer();

        if (player == null)
        {
            Debug.LogWarning("OnDestroy player == null");
            return;
        }
        // The tips config is saved with the local player's user data; with no player, nothing is
        // written.
        TipsConfig.instance.WriteCfg(player.userData);
    }

    protected override bool couldSplashViewRemoved()
    {
        // The splash view may be removed only after the scene has been received.
        return GameStatics.instance.sceneRecieved; 
    }

    protected override StartupParam getStartupParam()
    {
        return new StartupParam()
        {
            splashViewType = typeof(SplashViewImpl_mono),
            gameConnectionType = typeof(GameConnectionImpl),
            debugWindowType = typeof(DebugWindowImpl_mono),
            guiMgrType = typeof(GUIManagerImpl_mono)
        };
    }

    protected override void splashViewRemoved()
    {

    }

    public override void configFileLoaded(AssetBundle assetBundle)
    {
        base.configFileLoaded(assetBundle);

        if (Com.USE_PACK)
        {
            // The same five managers are initialized in both branches; only the source differs,
            // bundle asset names or raw config files.
            BulletManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, "bulletConfig"));
            MonsterManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, "monsterConfig"));
            LevelConstraint.instance.initliaze(XMLUtil.getXMLFromAssetBundle(assetBundle, "levelConstraint"),XMLUtil.getXMLFromAssetBundle(assetBundle, "levelExp"));
            BagSyntheManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, "BagSynthe"));
            BagLuckyDrawManager.instance.initialize(XMLUtil.getXMLFromAssetBundle(assetBundle, "BagLuckyDraw"));
        }
        else
        {
            BulletManager.instance.initialize(XMLUtil.getXMLFromFile("Assets/RawAssets/Config/bulletConfig.bytes"));
            MonsterManager.instance.initialize(XMLUtil.getXMLFromFile("Assets/RawAssets/Config/monsterConfig.bytes"));
            LevelConstraint.instance.initliaze(XMLUtil.getXMLFromFile("Assets/RawAssets/Config/levelConstraint.bytes"), XMLUtil.getXMLFromFile("Assets/RawAssets/Config/levelExp.bytes"));
            BagSyntheManager.instance.initialize(XMLUtil.getXMLFromFile("Assets/RawAssets/Config/BagSynthe.bytes"));
            BagLuckyDrawManager.instance.initialize(XMLUtil.getXMLFromFile("Assets/RawAssets/Config/BagLuckyDraw.bytes"));
        }
    }

    protected override void startGame()
    {
        base.startGame();

        if (Com.isStandaloneEnabled)
        {
            // In standalone mode the splash view is removed and the scene built immediately,
            // without waiting for the server.
            detachSplashView(true);
            m_prefabScene.rebuild();
        }

        // EnumWindows calls getWindowHandle for each top-level window, passing this process id,
        // and stops when the callback returns false. A true result therefore means no window of
        // this process was found.
        bool result = DllWrapper.EnumWindows(getWindowHandle, (uint)Process.GetCurrentProcess().Id);
        if (result == true)
        {
            Debug.LogError("Fatal error: Failed to get standalone player window handle!!!");
        }

        GameStatics.instance.addGameInfoSubscriber(this);

        AudioManager.instance.PlayAudio("gamebgm.ogg", 0, true, 0, true);
    }

    #region WIN API

    /// <summary>
    /// The first window owned by the given process id is stored in DllWrapper.currentWindowHandle,
    /// and false is returned to stop the enumeration.
    /// </summary>
    bool getWindowHandle(IntPtr hwnd, uint lparam)
    {
        uint targetProcessId = lparam;
        uint processId = 0;
        DllWrapper.GetWindowThreadProcessId(hwnd, ref processId);

        if (processId == targetProcessId)
        {
            DllWrapper.currentWindowHandle = hwnd;
            return false;
        }

        return true;
    }

    #endregion

    protected override UIFont globalUIFont
    {
        get
        {
            // The font is fetched from the prefab manager on every access.
            GameObject _fontObj = PrefabManager.instance.getPrefab(PrefabEnum.Font);
            return _fontObj.GetComponent<UIFont>();
        }
    }

    #region IGameInfoSubscriber

    public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null)
    {
        switch (typCode)
        {
            case GameInfoChangeTypeCode.InitSceneRecieved:
                // Unsubscribing first means the setup below runs once, for the first
                // InitSceneRecieved only.
                GameStatics.instance.removeGameInfoSubscriber(this);
                m_prefabScene.rebuild();
                detachSplashView(false);
                Debug.Log("res loaded"); 
                IPCPackageWritter packageWriter = new IPCPackageWritter(IPCCommand.Cmd_Request_Reset_Pullar);
                GameKernalObjects.remoteConnection.sendRemotePackage(packageWriter);
                break;
        }
    }

    #endregion

    private void parentLifeDetectFunc(object obj)
    {
        string parentProcessName = (string)obj;
        // The named mutex is opened without owning it; WaitOne then blocks until the parent
        // process releases it or exits.
        Mutex parentMutex = new Mutex(false, parentProcessName);

        try
        {
            parentMutex.WaitOne();
        }
        catch (AbandonedMutexException)
        {
            // Ownership is still acquired when the host exits while holding the mutex.
        }
        // Only the owning thread may release the mutex, and this thread owns it after the wait.
        parentMutex.ReleaseMutex();

        // The application ends as soon as the parent process gives up the mutex.
        ternimateApp();
    }

    /// <summary>
    /// After the delay, the desktop-init flag is cleared and the pullar is restarted.
    /// </summary>
    private IEnumerator waitInitDesktopFinished(float time)
    {
        yield return new WaitForSeconds(time);
        Com.IS_INIT_DESKTOP = false;
        GameKernalObjects.s_pullpar.RestartPullar();
    }
}
