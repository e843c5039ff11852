using System;
using System.Xml;
using UnityEngine;
using Xunit;

/// <summary>Windows and links of the GUI manager.</summary>
public class GuiWindowTests
{
    // The recharge and rankings buttons, the help window's two links and the activity
    // window's check button open their web addresses.
    [Fact]
    public void WebLinksOpenTheirAddresses()
    {
        Isolated.Run(() =>
        {
            started();
            UICamera.Click(GameObject.Find("Image Button (recharge)"));
            Assert.Equal("http://www.game-portal.example/myAccount/balance/VoucherIndex.aspx", Engine.LastOpenedUrl);
            UICamera.Click(GameObject.Find("Image Button (rankings)"));
            Assert.Equal("http://www.game-portal.example/newreg/gold/", Engine.LastOpenedUrl);

            GameObject help = open("Image Button (help)", "HelpWindow");
            UICamera.Click(help.transform.Find("btnlkGameWeb").gameObject);
            Assert.Equal("http://www.valmevio.example/newreg/gold/", Engine.LastOpenedUrl);
            UICamera.Click(help.transform.Find("newStateBtn").gameObject);
            Assert.Equal("http://www.valmevio.example/activities/CoinPusher/ForestTest/", Engine.LastOpenedUrl);

            GameObject activity = open("activityBtn", "activityWindow");
            UICamera.Click(activity.transform.Find("btnCheck").gameObject);
            Assert.Equal("http://www.gamesite.example/activities/CoinPusher/ForestTest/index.html", Engine.LastOpenedUrl);
        });
    }

    // The help window's tabs select their pages, the arrows page through a tab's pictures
    // and show only where there are two or more, the special-game buttons show their text on
    // hover; the activity button shows a hover animation and opens and closes its window.
    [Fact]
    public void HelpAndActivityWindowsPageAndClose()
    {
        Isolated.Run(() =>
        {
            started();
            GameObject help = open("Image Button (help)", "HelpWindow");
            Transform h = help.transform;
            Assert.True(h.Find("gameUIPanel").gameObject.activeSelf);
            Assert.False(h.Find("leftBtn").gameObject.activeSelf);

            UICamera.Click(h.Find("basePlayBtn").gameObject);
            Assert.False(h.Find("gameUIPanel").gameObject.activeSelf);
            Assert.True(h.Find("basePlayPanel").gameObject.activeSelf);
            Assert.True(h.Find("rightBtn").gameObject.activeSelf);
            for (int i = 0; i < 3; i++)
            {
                UICamera.Click(h.Find("rightBtn").gameObject);
            }
            UICamera.Click(h.Find("leftBtn").gameObject);
            Assert.Equal(new bool[] { false, true, false }, new bool[] { page(h, "basePlay1"), page(h, "basePlay2"), page(h, "basePlay3") });

            UICamera.Click(h.Find("specialGameBtn").gameObject);
            Assert.False(h.Find("rightBtn").gameObject.activeSelf);
            GameObject bigLion = h.Find("specialGamePanel/bigLion").gameObject;
            UICamera.Hover(bigLion, true);
            Assert.True(h.Find("specialGamePanel/bigLionText").gameObject.activeSelf);
            UICamera.Hover(bigLion, false);
            Assert.False(h.Find("specialGamePanel/bigLionText").gameObject.activeSelf);

            UICamera.Click(h.Find("btnClose").gameObject);
            Engine.Step(20);
            Assert.False(help.activeSelf);

            GameObject activityBtn = GameObject.Find("activityBtn");
            UICamera.Hover(activityBtn, true);
            Assert.NotNull(GameObject.Find("rightPanel/01"));
            UICamera.Hover(activityBtn, false);
            Engine.Step();
            Assert.Null(GameObject.Find("rightPanel/01"));
            GameObject activity = open("activityBtn", "activityWindow");
            UICamera.Click(activity.transform.Find("btnClose").gameObject);
            Engine.Step(20);
            Assert.False(activity.activeSelf);
            UICamera.Click(activityBtn);
            Engine.Step(20);
            Assert.True(activity.activeSelf);
        });
    }

    static bool page(Transform help, string sprite)
    {
        return help.Find("basePlayPanel/" + sprite).gameObject.activeSelf;
    }

    // The saved options apply at start; muting the music, moving the sound slider and
    // choosing full screen and normal quality apply at once and are written to Options.xml, which
    // OptionCfg reads back as the next start does.
    [Fact]
    public void OptionsApplyAndAreSaved()
    {
        Isolated.Run(() =>
        {
            started();
            Assert.Equal(708, Screen.height);
            Assert.Equal(4, QualitySettings.GetQualityLevel());

            GameObject options = open("Image Button (setting)", "OptionsWindow");
            Transform sound = options.transform.Find("soundPanel");
            TestScene.StepUntil(() => GameObject.Find("gamebgm.ogg") != null, 100);
            AudioSource music = GameObject.Find("gamebgm.ogg").GetComponent<AudioSource>();
            UICamera.Click(sound.Find("noMusic").gameObject);
            Assert.Equal(0f, music.volume);
            GameObject soundSlider = sound.GetChild(sound.childCount - 1).gameObject;
            UICamera.Press(soundSlider, true);
            UICamera.Drag(soundSlider, new Vector2(-60f, 0f));
            UICamera.Press(soundSlider, false);

            UICamera.Click(options.transform.Find("btnQuality").gameObject);
            choose(options, "qualityPanel/screenPopupList", "Full screen");
            choose(options, "qualityPanel/qualityPopupList", "Normal");
            Assert.Equal(768, Screen.height);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.True(Com.NO_PARTICLE);

            XmlDocument saved = new XmlDocument();
            saved.Load("Assets/StreamingAssets/Options.xml");
            Assert.Equal("1", saved.SelectSingleNode("Root/music/@silence").Value);
            Assert.Equal("0", saved.SelectSingleNode("Root/quality/@value").Value);
            Assert.Equal("1", saved.SelectSingleNode("Root/screen/@value").Value);

            OptionCfg next = (OptionCfg)Activator.CreateInstance(typeof(OptionCfg), true);
            Assert.True(next.MusicSilent);
            Assert.False(next.SoundSilent);
            Assert.Equal(0.25f, next.SoundFactor, 4);
            Assert.Equal(Quality_E.NORMAL, next.CurQuality);
            Assert.Equal(ScreenMode_E.FULL_SCREEN_1024_768, next.CurScreenMode);
        });
    }

    // Opens a popup list and clicks one of its items.
    static void choose(GameObject window, string popupList, string item)
    {
        Transform list = window.transform.Find(popupList);
        UICamera.Click(list.gameObject);
        UICamera.Click(list.Find("Drop-down List/" + item).gameObject);
    }

    // The NGUI message box shows its title, text and button titles and calls the handler
    // of the button clicked, then goes; the IMGUI box calls its button's handler and goes.
    [Fact]
    public void MessageBoxesShowTextAndCallHandlers()
    {
        Isolated.Run(() =>
        {
            started();
            GameKernalObjects.guiManager.showMessageBox("Notice", "Coins are low.", NGUIMessageBox_mono.MessageBoxButtonMode.OKCancel,
                delegate(GameObject target) { s_clicked = "ok " + target.name; }, "Yes",
                delegate(GameObject target) { s_clicked = "cancel " + target.name; }, "No");
            GameObject box = null;
            TestScene.StepUntil(() => (box = messageBox()) != null, 100);
            Engine.Step(20);
            Assert.Equal("Notice", label(box, "lbTitle"));
            Assert.Equal("Coins are low.", label(box, "lbMainContent"));
            Assert.Equal("No", box.transform.Find("messageBoxBtnCancel").GetComponentInChildren<UILabel>().text);
            UICamera.Click(box.transform.Find("messageBoxBtnCancel").gameObject);
            Assert.Equal("cancel messageBoxBtnCancel", s_clicked);
            Engine.Step(20);
            Assert.True(box == null);

            MessageBox.instance.show("Error", "No connection.", MessageBoxButtonMode.MB_BUTTON_OK | MessageBoxButtonMode.MB_BUTTON_CANCEL,
                "Ok", delegate(MessageBoxButtonMode mode) { s_clicked = "imgui " + mode; },
                "Cancel", delegate(MessageBoxButtonMode mode) { s_clicked = "imgui " + mode; });
            Engine.Step();
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MessageBox_mono)));
            // The window (300x130) is centred; OK is at (35,90) in it, Cancel at (165,90), 100x25.
            float left = (Screen.width - 300) * 0.5f, top = (Screen.height - 130) * 0.5f;
            Engine.Click(new Vector2(left + 215f, Screen.height - (top + 102f)));
            Engine.Step();
            Assert.Equal("imgui MB_BUTTON_CANCEL", s_clicked);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(MessageBox_mono)));
        });
    }

    static string s_clicked;

    static GameObject messageBox()
    {
        foreach (Transform t in GameObject.Find("NGUICamera").transform)
        {
            if (t.name.StartsWith("nguiMessageBox") && t.Find("lbTitle") != null)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    static string label(GameObject parent, string name)
    {
        return parent.transform.Find(name).GetComponent<UILabel>().text;
    }

    // With Com.GUI_VISUAL the overlay's buttons work: the debug window shows the log,
    // clears it and buys coins on its "local" tab; the lights and the coin chart toggle,
    // "Clear Coins" fires every coin and "Other test" plays the AUI item-get box, of a crystal
    // and then of a client item.
    [Fact]
    public void DebugWindowAndOverlayButtons()
    {
        Isolated.Run(() =>
        {
            Com.GUI_VISUAL = true;
            TestScene.Build();
            GameObject lamp = new GameObject("lamp");
            lamp.AddComponent<Light>();
            Lobby lobby = TestScene.Start();
            TestScene.StepUntil(() => GameStatics.instance.sceneRecieved);

            Assert.Contains("CommandLine Args:", DebugMsg.instance.getMessage());
            gui(925f, 42f);     // "Debug Window"
            gui(190f, 390f);    // the log tab's "clearlog", in the window at (150,10)
            Assert.Equal("", DebugMsg.instance.getMessage());
            gui(260f, 40f);     // the "local" tab
            gui(530f, 70f);     // "buy bullet" with "160000,0"
            TestScene.StepUntil(() => lobby.HasReceived(100, 1000), 100);

            gui(925f, 242f);    // "Toggle Lights"
            Assert.False(lamp.activeSelf);
            gui(925f, 282f);    // "Toggle Coin Chart"
            Assert.False(GameObject.Find("mainCamera").GetComponent<DEBUG_CoinConsumption>().enabled);
            gui(925f, 202f);    // "Clear Coins"
            Assert.Equal(0, GameStatics.instance.getLocalPlayer().bulletLeft);

            // "Other test": the AUI item-get box rises, shows the next drop (1000 crystals) and goes.
            fillAtlas("Assets/RawAssets/Texture/Atlas/ItemGetBoxAniAtlas.prefab", "aniItemGetBox", "shuffleEffect", "aniItemGetTitle");
            gui(925f, 322f);
            Engine.Step(40);
            ItemGetAnimation box = (ItemGetAnimation)AUIStage.instance.getChildAt(0);
            Assert.Equal(580f, box.y);
            Assert.StartsWith("1000", ((AUILabel)box.getChildAt(box.numChildren - 1)).text);
            Engine.Step(120);
            Assert.Equal(0, AUIStage.instance.numChildren);

            // The next, a client item, shows with the inventory's icon and goes too.
            gui(925f, 322f);
            Engine.Step(40);
            box = (ItemGetAnimation)AUIStage.instance.getChildAt(0);
            Assert.Same(PlatformInventoryIcon.getIcon("item0.png.lk").normalTexture, ((AUISimpleTexture)box.getChildAt(box.numChildren - 2)).texture);
            Engine.Step(120);
            Assert.Equal(0, AUIStage.instance.numChildren);
        }, Isolated.LobbyArgs());
    }

    // Gives a placeholder atlas prefab's AUIAtlas a texture and the named sprites, as the prefab holds them.
    static void fillAtlas(string prefab, params string[] sprites)
    {
        AUIAtlas atlas = ((GameObject)Resources.LoadAssetAtPath(prefab, typeof(GameObject))).GetComponent<AUIAtlas>();
        atlas.atlasTexture = new Texture2D(8, 8);
        foreach (string name in sprites)
        {
            AUIAtlasInnerSprite sprite = new AUIAtlasInnerSprite(name, "", new Rect(0f, 0f, 1f, 1f));
            sprite.width = 1016;
            sprite.height = 213;
            atlas.sprites.Add(sprite);
        }
    }

    // Clicks an IMGUI control at a GUI point (y down) and runs the frame.
    static void gui(float x, float y)
    {
        Engine.Click(new Vector2(x, Screen.height - y));
        Engine.Step();
    }

    // Starts the game without a lobby and runs until the GUI manager is initialised.
    static void started()
    {
        TestScene.Build();
        TestScene.Start();
        TestScene.StepUntil(() => GameKernalObjects.s_guiImplMgr != null);
    }

    // Clicks a button that opens a window and runs until the window is built and shown.
    static GameObject open(string button, string window)
    {
        UICamera.Click(GameObject.Find(button));
        TestScene.StepUntil(() => GameObject.Find(window + "/btnClose") != null, 100);
        Engine.Step(20);
        return GameObject.Find(window);
    }
}
