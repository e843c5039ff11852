using System;
using UnityEngine;

/// <summary>
/// Builds the scene objects that the game finds by name (scenes and prefab contents are not
/// written), then starts the game as the scene's "StartupGlobalObject" does.
/// </summary>
public static class TestScene
{
    public static UIAtlas atlas;
    public static Lobby lobby;

    /// <summary>
    /// The cameras, the HUD of the GUI root, the table objects of the main scene, and what the
    /// prefabs hold of them (the wheel's layers, the blood bar, the GUI root's atlases).
    /// </summary>
    public static void Build()
    {
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<Animation>();
        GameObject nguiCamera = new GameObject("NGUICamera");
        nguiCamera.layer = GameResourceDef.Layer_nGuiLayer;
        nguiCamera.AddComponent<Camera>();
        atlas = new GameObject("sceneAtlas").AddComponent<UIAtlas>();

        foreach (string panel in new string[] { "mainGamePanel", "bottomPanel", "topPanel", "rightPanel",
            "leftPanel", "centerPanel", "hintPanel", "bossHintPanel", "lotteryPanel" })
        {
            child(nguiCamera, panel).AddComponent<UIPanel>();
        }
        foreach (string button in new string[] { "buy coin", "recharge", "compose", "balance", "rankings",
            "setting", "help", "backpack", "chat" })
        {
            GameObject go = child(nguiCamera, "Image Button (" + button + ")");
            UIImageButton image = go.AddComponent<UIImageButton>();
            image.target = sprite<UISprite>(go, "Background", "btn_" + button);
            image.normalSprite = image.target.spriteName;
            go.AddComponent<BoxCollider>();
        }
        GameObject handsel = child(nguiCamera, "handsel");
        sprite<UISprite>(handsel, "Sprite (total winnings)", "totalWinnings");
        GameObject gameCoin = child(nguiCamera, "gameCoin");
        sprite<UISprite>(gameCoin, "Sprite (generation_goldcoins)", "goldcoins");
        for (int i = 0; i < 10; i++)
        {
            sprite<UISprite>(handsel, "handsel (" + i + ")", "hs(0)");
            sprite<UISprite>(gameCoin, "gameCoin (" + i + ")", "gc(0)");
        }
        GameObject energy = child(nguiCamera, "specialEnergyPanel");
        sprite<UIFilledSprite>(energy, "FilledSprite (energy)", "energy").gameObject.AddComponent<TweenColor>().enabled = false;
        sprite<UISprite>(energy, "Sprite (special energy)", "specialEnergy").gameObject.AddComponent<TweenColor>().enabled = false;
        foreach (string label in new string[] { "goldCoinTotal", "playerLevel", "playerName", "playerLottery" })
        {
            child(nguiCamera, label).AddComponent<UILabel>();
        }
        sprite<UIFilledSprite>(nguiCamera, "playerExp", "exp");
        sprite<UISprite>(nguiCamera, "localHeader", "header");
        child(nguiCamera, "localPlayerInfo");
        GameObject camEffects = child(nguiCamera, "camEffPanel");
        camEffects.AddComponent<UIPanel>();
        camEffects.AddComponent<CamEffectMgr>();

        GameObject scene = new GameObject("Scene");
        GameObject pusher = child(scene, "pfPusherStrike");
        child(pusher, "pfPusherStrike_collider").AddComponent<BoxCollider>();
        child(scene, "pfZombieRoulette").AddComponent<BoxCollider>();
        child(scene, "Double_fire_a");
        new GameObject("logic");

        prefabChild("Scene/pfBloodBar", "bloodBuffer_bar");
        for (int i = 1; i <= 3; i++)
        {
            // the wheels of the trial room (cell score 10) and of the lobby's room (100)
            foreach (string wheel in new string[] { "Pusher/pfPullpar10", "Pusher/pfPullpar100" })
            {
                prefabChild(wheel, "Layer_" + i);
                prefabChild(wheel, "pullpar_indicator_layer_" + i);
            }
        }
        Gres gres = prefab("UI/pfMainPanel").GetComponent<Gres>();
        gres.m_topAtlas = gres.m_bottomAtlas = gres.m_leftAtlas = gres.m_rightAtlas = gres.m_loadingAtlas = atlas;
    }

    /// <summary>A trigger of a boundary the game sorts coins by, as the hidden-triggers prefab holds them (layer 27 is the player's pit).</summary>
    public static GameObject boundary(int layer)
    {
        GameObject go = new GameObject("boundary " + layer);
        go.layer = layer;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    public static GameObject prefab(string name)
    {
        return (GameObject)Resources.LoadAssetAtPath("Assets/RawAssets/Prefab/" + name + ".prefab", typeof(GameObject));
    }

    /// <summary>Adds a child with a Renderer to a prefab's placeholder, as the prefab holds it.</summary>
    public static GameObject prefabChild(string prefab, string name)
    {
        GameObject go = child(TestScene.prefab(prefab), name);
        go.AddComponent<Renderer>();
        return go;
    }

    /// <summary>Starts the game; with the lobby's 9 arguments on the command line, the lobby stand-in first.</summary>
    public static Lobby Start()
    {
        string[] args = Environment.GetCommandLineArgs();
        if (args.Length >= 9)
        {
            lobby = new Lobby();
            lobby.Start(args);
        }
        new GameObject(GameResourceDef.Name_startupGlobalObj).AddComponent<StartupEntryImpl_mono>();
        return lobby;
    }

    /// <summary>
    /// Ends the run's threads before its AppDomain goes: the lobby releases the parent mutex (the
    /// game's watch thread then ends) and the game's shared-memory reader is closed.
    /// </summary>
    public static void Shutdown()
    {
        if (lobby != null)
        {
            lobby.Stop();
            System.Threading.Thread.Sleep(100);
        }
        if (GameKernalObjects.remoteConnection != null)
        {
            GameKernalObjects.remoteConnection.close();
        }
    }

    /// <summary>Runs frames until the condition holds; fails after the given number of frames.</summary>
    public static void StepUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition())
            {
                return;
            }
            Engine.Step();
            // The lobby's thread writes into the game's block; give it its turn.
            System.Threading.Thread.Sleep(1);
        }
        throw new TimeoutException("condition not reached in " + maxFrames + " frames");
    }

    /// <summary>
    /// Builds the scene, starts the game with its lobby (table may set the lobby's table before the
    /// handshake) and plays until the scene message arrived.
    /// </summary>
    public static Lobby Play(Action<Lobby> table = null)
    {
        Build();
        Lobby lobby = Start();
        if (table != null)
        {
            table(lobby);
        }
        StepUntil(() => GameStatics.instance.sceneRecieved);
        return lobby;
    }

    public static GameObject child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static T sprite<T>(GameObject parent, string name, string spriteName) where T : UISprite
    {
        T s = child(parent, name).AddComponent<T>();
        s.atlas = atlas;
        s.spriteName = spriteName;
        return s;
    }
}
