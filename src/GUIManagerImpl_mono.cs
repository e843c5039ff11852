/*
 * Builds the main in-game NGUI interface on top of GUIManagerBase_mono, and holds a queued
 * on-screen message popup. initialize finds the fixed-name buttons in the scene and attaches click
 * handlers, most of which toggle windows by resource ID. It then creates each window as a panel
 * under the NGUI camera or a scene panel and adds the hint and tip manager components. It also
 * publishes itself and the named scene panels through the static fields of GameKernalObjects and
 * NGUIPanelObjects. The balance button drives a request state kept in
 * BalanceWindowBehaviour_mono.BalanceState. GameMessagePopup shows one message at a time and holds
 * later ones until the current one has faded.
 */
using UnityEngine;
using System;


public class GUIManagerImpl_mono : GUIManagerBase_mono
{
    /// <summary>
    /// Scene object names looked up with GameObject.Find in initialize. RANKING is also the name
    /// given to the button that createRankingBtn creates, so the lookup and the creation must use
    /// the same string.
    /// </summary>
    public const string BUY_COIN = "Image Button (buy coin)";
    public const string RECHARGE = "Image Button (recharge)";
    public const string BACK_PACK = "Image Button (backpack)";
    public const string COMPOSE = "Image Button (compose)";
    public const string BALANCE = "Image Button (balance)";
    public const string RANKINGS = "Image Button (rankings)";
    public const string CHAT = "Image Button (chat)";
    public const string SETTING = "Image Button (setting)";
    public const string HELP = "Image Button (help)";
    public const string RANKING = "Image Button (Ranking)";

    /// <summary>
    /// Created on the first press of the debug "Other test" button and reused, so repeated presses
    /// play on one ItemGetAnimation.
    /// </summary>
    private ItemGetAnimation ani;
    /// <summary>
    /// Cycles through the debug drop samples. It is incremented before use, so the first press
    /// plays entry 1 rather than entry 0.
    /// </summary>
    private int m_index;
    /// <summary>
    /// Found at the start of initialize and used as the parent of most created panels, so every
    /// create method must run after that lookup.
    /// </summary>
    private GameObject m_nguiCamera = null;

    /// <summary>
    /// Every Light present in the scene when initialize ran; lights created later are not in this
    /// array and are not affected by the debug toggle.
    /// </summary>
    private Light[] m_lights;
    private bool m_lightOn = true;

    public ChatModule m_chatModule = null;            // 世界聊天模块

    public BagViewBehaviour m_bagView = null;						
    public BuyBulletWindowBehaviour_mono m_buyBulletWindow = null;
    public BalanceWindowBehaviour_mono m_balanceWindow = null;
    public UIAtlas m_foundationUIAtlas = null;
    public UIAtlas m_commonUIAtlas = null;
    public UIAtlas m_balanceUIAtlas = null;

    public FundationUIBehaviour m_fundationUI = null;               // 底层UI
    public QuickCollectingBehaviour_mono m_quickColWindow = null;
    private GameMessagePopup m_message = null;                      // 游戏消息面板
    private PlayGuideHint m_playGuide = null;                       // 游戏指引面板
    private PullarDropItemsShow_mono m_pullarShow = null;
    public RankingWindowBehaviour_mono m_rankingButtonWindow = null;

    private ActivityWindowBehaviour_mono m_activityWindow = null;   // 活动界面
    public LotteryTicketBehaviour_mono m_LotteryTicketWindow = null;// 彩券功能界面

    public CornucopiaView m_cornucopiaView = null;                  // 聚宝盆界面

    #region AUIStage

    /// <summary>
    /// Order matters here: the camera lookup must come first, and the panel lookups must come
    /// before createRankingBtn and createActivityWindow, which parent under s_topPanel and
    /// s_rightPanel.
    /// </summary>
    public override void initialize() //创建覆盖性质的界面
    {
        base.initialize();
        
        //Set NGUI Camera
        m_nguiCamera = GameObject.Find(nguiCameraName);
 
        //左边UI按钮
        GameObject buttons = GameObject.Find(BUY_COIN);
        // setButtonBehaviour only logs an error when Find returned null, so a missing scene button
        // leaves that action unwired instead of stopping initialization.
        setButtonBehaviour(buttons, new guiMouseClick(onBtnBuyCoinClick));
        buttons = GameObject.Find(RECHARGE);
        setButtonBehaviour(buttons, new guiMouseClick(onRechargeClick));
        buttons = GameObject.Find(BACK_PACK);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnBackPackClick));
        // The backpack button gets a handler and is then marked invalid through
        // UnityUtils.SetImageButtonInvalid; the chat button below is treated the same way.
        UIImageButton backpackBtn = buttons.GetComponent<UIImageButton>();
        UnityUtils.SetImageButtonInvalid(backpackBtn);

        buttons = GameObject.Find(COMPOSE);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnComposeClick));

        //右边按钮
        buttons = GameObject.Find(BALANCE);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnBalanceClick));
        buttons = GameObject.Find(RANKINGS);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnRankingsClick));
        buttons = GameObject.Find(CHAT);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnChatClick));
        UIImageButton chatBtn = buttons.GetComponent<UIImageButton>();
        UnityUtils.SetImageButtonInvalid(chatBtn);

        buttons = GameObject.Find(SETTING);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnSettingClick));
        buttons = GameObject.Find(HELP);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnHelpClick));

        //////////////////////创建实体UI界面
        createFundationUI();
        createChatModule();
        createBuyBulletWindow();
        createBalanceWindow();
        createBagViewWindow();
        createCornucopiaWindow();
        createOptionsWindow();
		createHelpWindow();

        // These managers are added as components on this same GameObject, so they share its
        // lifetime.
        base.gameObject.AddComponent<Helper_mono>();
        base.gameObject.AddComponent<SmallGameHintMgr>();
        base.gameObject.AddComponent<DropCoinHintManager>();
        base.gameObject.AddComponent<BossHintManager>();
        base.gameObject.AddComponent<DropItemHintMgr>();

        // FindSceneObjectsOfType returns a plain object array, which is cast to Light[] so the
        // debug toggle can index it directly.
        m_lights = (Light[])FindSceneObjectsOfType(typeof(Light));

        GameKernalObjects.s_mainGamePanel = GameObject.Find("mainGamePanel");
        NGUIPanelObjects.s_bottomPanel = GameObject.Find("bottomPanel");
        NGUIPanelObjects.s_topPanel = GameObject.Find("topPanel");
        NGUIPanelObjects.s_rightPanel = GameObject.Find("rightPanel");
        NGUIPanelObjects.s_leftPanel = GameObject.Find("leftPanel");
        NGUIPanelObjects.s_centerPanel = GameObject.Find("centerPanel");
        NGUIPanelObjects.s_hintPanel = GameObject.Find("hintPanel");
        NGUIPanelObjects.s_bossHintPanel = GameObject.Find("bossHintPanel");
        m_foundationUIAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);
        m_commonUIAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
        m_balanceUIAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_BalanceUI);
        // Published so other code can reach this manager through GameKernalObjects.s_guiImplMgr.
        GameKernalObjects.s_guiImplMgr = this;
        m_playGuide = null;
        base.gameObject.AddComponent<MiscGUITips>();
        base.gameObject.AddComponent<DropProcessManager>();
        // Needs s_topPanel, which was looked up a few lines earlier. If that panel is absent, no
        // button is made, the Find below returns null and setButtonBehaviour logs the error.
        createRankingBtn();
        // The ranking button can only be found and wired after createRankingBtn has created it
        // under the top panel.
        buttons = GameObject.Find(RANKING);
        setButtonBehaviour(buttons, new guiMouseClick(onBtnRankingClick));
        creatRankingWindow();
        // Unlike the panels, the quick-collect window is a component on this object.
        m_quickColWindow = base.gameObject.AddComponent<QuickCollectingBehaviour_mono>();
        createActivityWindow();
        base.gameObject.AddComponent<GameTips>();
        createLotteryTicketWindow();
    }

    /// <summary>
    /// 创建排行榜按钮
    /// </summary>
    private void createRankingBtn()
    {
        // Without a top panel no ranking button is created at all.
        if (null != NGUIPanelObjects.s_topPanel)
        {
            UIAtlas rankingtempAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_RANKING);

            // A missing atlas is only logged; the button is still created with the null atlas.
            if (null == rankingtempAtlas)
            {
                Debug.LogError("rankingtempAtlas is NULL");
            }
			
            // The three sprite names are passed as the button's image states, and the button is
            // placed at a fixed local position inside the top panel.
            NGUIComponentFactory.createImageButton(NGUIPanelObjects.s_topPanel, RANKING,
                                                    rankingtempAtlas, "Button1", "Button2", "Button3", Vector3.one, new Vector3(440, -120, 26));
        }
    }

    public FundationUIBehaviour fundationUI //底层UI界面
    {
        get { return m_fundationUI; }
    }

    public PlayGuideHint playGuide
    {
        get { return m_playGuide; }
    }

    //显示消息提示面板
    public void showMessage(string message)
    {
        // One popup is created lazily and reused, so all messages share its queue and are shown
        // one after another.
        if (m_message == null)
        {
            m_message = new GameMessagePopup();
        }
        m_message.AddMessage(message);
        // The popup is added to the stage on every call, not just when it is first created.
        AUIStage.instance.addChild(m_message);
    }

    public void CreatePlayGuide()
    {
        // Each call creates a new panel and replaces m_playGuide. initialize sets the field back
        // to null, so playGuide stays null until this is called.
        m_playGuide = NGUIComponentFactory.createPanel(m_nguiCamera, "playGuide", Vector3.zero).AddComponent<PlayGuideHint>();
    }

    public void CreatePullparDropShowWindow()
    {
        // Guard that keeps the pullpar drop window to a single instance.
        if (m_pullarShow != null)
        {
            return;
        }
        m_pullarShow = NGUIComponentFactory.createPanel(m_nguiCamera, "pullparDropWindow", Vector3.zero).AddComponent<PullarDropItemsShow_mono>();
    }
    #endregion AUIStage

    void Update()
    {
        /*****游戏消息相关*****/
        NoticeManager.instance.Update();
    }

    void OnGUI()
    {
        // Debug buttons are drawn only while Com.GUI_VISUAL is set. Because the buttons form an
        // else-if chain, at most one action runs per OnGUI pass.
        if (!Com.GUI_VISUAL)
        {
            return;
        }
        if (GUI.Button(new Rect(850, 30, 150, 25), "Debug Window"))
        {
            // Requires a DebugWindow_mono component on this same GameObject.
            GetComponent<DebugWindow_mono>().toggle();
        }
        else if (GUI.Button(new Rect(850, 70, 150, 25), "Present Center"))
        {
            m_bagView.showPresentCenter();
        }
        else if (GUI.Button(new Rect(850, 110, 150, 25), "Push All Coins"))
        {
            // Looks up the pusher by scene name on each press and queues a clear-all push command,
            // logging the start time.
            GameObject pusherObj = GameObject.Find("pusherStrike");
            PusherStrikeBehaviour_mono pusher = pusherObj.GetComponent<PusherStrikeBehaviour_mono>();
            pusher.AddClearPushCmd();

            Debug.Log("start:" + Time.time);
        }
        else if (GUI.Button(new Rect(850, 150, 150, 25), "Move Side Barrier"))
        {
            // Starts the dynamic side barrier moving with argument 10.
            GameObject sideBarrier = GameObject.Find("pusherSideBarrierDynamic");
            var dyn = sideBarrier.GetComponent<SideBarrierBehaviour_mono>();
            dyn.startMove(10f);
        }
        else if (GUI.Button(new Rect(850, 190, 150, 25), "Clear Coins"))
        {
            PlayerInfo loc_player = GameStatics.instance.getLocalPlayer();

            if (loc_player != null)
            {
                // Keeps firing local shots for as long as the local player reports it can shoot.
                // The loop relies on localShot eventually making canShoot return false.
                while (loc_player.canShoot())
                {
                    loc_player.localShot();
                }
            }
        }
        else if (GUI.Button(new Rect(850, 230, 150, 25), "Toggle Lights"))
        {
            // The flag flips even when no lights were found; each light is switched by activating
            // or deactivating its GameObject.
            m_lightOn = !m_lightOn;
            if (m_lights == null) return;
            for (int lightIndex = 0; lightIndex < m_lights.Length; ++lightIndex)
            {
                m_lights[lightIndex].gameObject.SetActive(m_lightOn);
            }
        }
        else if (GUI.Button(new Rect(850, 270, 150, 25), "Toggle Coin Chart"))
        {
            GameObject mainCamera = GameObject.Find("mainCamera");

            // Only toggles the chart component if mainCamera carries one.
            DEBUG_CoinConsumption consum = mainCamera.GetComponent<DEBUG_CoinConsumption>();
            if (consum != null)
            {
                consum.enabled = !consum.enabled;
            }
        }
        else if (GUI.Button(new Rect(850, 310, 150, 25), "Other test"))
        {
            if (ani == null)
            {
                ani = new ItemGetAnimation();
            }

            // Parallel sample arrays: entry i of types, qty and id together describe one test
            // drop.
            DropItemSubType[] types = new DropItemSubType[]
            {
                    DropItemSubType.DropItemSubType_ClientItem,
                    DropItemSubType.DropItemSubType_Crystal,
                    DropItemSubType.DropItemSubType_ClientItem, 
                    DropItemSubType.DropItemSubType_GoldCoin,    
                    DropItemSubType.DropItemSubType_GameCoins,
                    DropItemSubType.DropItemSubType_GameCoins,
                    DropItemSubType.DropItemSubType_ClientItem 
            };
            int[] qty = new int[]
            {
                1, 1000, 1, 100000, 1000, 4000, 1
            };

            uint[] id = new uint[]
            {
                500010, 0, 500025, 0, 0, 0, 500004
            };

            // The index wraps modulo the array length, which is 7. From the start value 0, the
            // first press gives index 1, a Crystal drop of quantity 1000 with id 0. The press
            // after index 6 wraps back to 0, a ClientItem of quantity 1.
            m_index = (m_index + 1) % qty.Length;
            DropItem dropItem = new DropItem(DropItemSource.DropItemSource_Monster, types[m_index], 0, (uint)qty[m_index], true);
            // The client item id is set after construction.
            dropItem.clientItemId = id[m_index];
            ani.Play(dropItem);
        }

    }

    // 创建购买弹头面板
    void createBuyBulletWindow()
    {
        // Same pattern as the other window creators: a panel named after the window is created at
        // the origin under the NGUI camera, and the behaviour component added to it is kept in a
        // field.
        m_buyBulletWindow = NGUIComponentFactory.createPanel(m_nguiCamera, "BuyBulletWindow", Vector3.zero).AddComponent<BuyBulletWindowBehaviour_mono>();
    }

    // 创建结算界面
    void createBalanceWindow()
    {
        m_balanceWindow = NGUIComponentFactory.createPanel(m_nguiCamera, "BalanceWindow", Vector3.zero).AddComponent<BalanceWindowBehaviour_mono>();
    }

    //创建聚宝盆界面
    void createCornucopiaWindow()
    {
        m_cornucopiaView = NGUIComponentFactory.createPanel(m_nguiCamera, "CornucopiaWindow", Vector3.zero).AddComponent<CornucopiaView>();
    }

    // 创建底层界面
    void createFundationUI()
    {
        m_fundationUI = NGUIComponentFactory.createPanel(m_nguiCamera, "FundationUI", Vector3.zero).AddComponent<FundationUIBehaviour>();

    }

    // 创建聊天模块
    void createChatModule()
    {
        m_chatModule = NGUIComponentFactory.createPanel(m_nguiCamera, "ChatModule", Vector3.zero).AddComponent<ChatModule>();
    }

    // 创建背包界面
    void createBagViewWindow()
    {
        // The bag view is a component on this GameObject rather than its own panel.
        m_bagView = base.gameObject.AddComponent<BagViewBehaviour>();

    }

    void createOptionsWindow()
    {
        NGUIComponentFactory.createPanel(m_nguiCamera, "OptionsWindow", Vector3.zero).AddComponent<OptionsSetting_mono>();
    }

	void createHelpWindow()
	{
		NGUIComponentFactory.createPanel(m_nguiCamera, "HelpWindow", Vector3.zero).AddComponent<HelpWindow_mono>();
	}

    void creatRankingWindow()
    {
        // The ranking window is parented under the instantiated main panel found by its clone
        // name, not under the NGUI camera.
        GameObject mainPanel = GameObject.Find("pfMainPanel(Clone)");
        m_rankingButtonWindow = NGUIComponentFactory.createPanel(mainPanel, "RankingFunction", Vector3.zero).AddComponent<RankingWindowBehaviour_mono>();
        // The local position is reset to zero after creation.
        m_rankingButtonWindow.transform.localPosition = Vector3.zero;
    }
    void setButtonBehaviour(GameObject obj, guiMouseClick func)
    {
        // Adds a new ButtonBaseBehaviour_mono on every call, so wiring the same object twice gives
        // it two click components.
        if (obj != null)
        {
            ButtonBaseBehaviour_mono beh = obj.AddComponent<ButtonBaseBehaviour_mono>();
            Com.Assert(beh != null, "beh == null");
            beh.clickHander = func;
        }
        else
        {
            Debug.LogError("SetButtonBehaviour error.");
        }
    }

    #region 响应UI按钮函数

    private void onBtnBuyCoinClick(GameObject target)
    {
        // toggleWindow is inherited from GUIManagerBase_mono and keyed by GameResourceDef window
        // IDs.
        toggleWindow(GameResourceDef.ID_WND_BUY_BULLET);
    }
    private void onRechargeClick(GameObject target)
    {
		// Opens an external web page through Application.OpenURL instead of an in-game window.
		Application.OpenURL("http://www.game-portal.example/myAccount/balance/VoucherIndex.aspx");
    }
    private void onBtnBackPackClick(GameObject target)
    {
    }
    private void onBtnComposeClick(GameObject target)
    {
        toggleWindow(GameResourceDef.ID_WND_Cornucopia);
    }
    public void onBtnBalanceClick(GameObject target)
    {
		// In standalone mode the balance button does nothing.
		if(Com.isStandaloneEnabled)
		{
			return;
		}
        // 有以下的情况，是不可以结算的
        if (GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_10  || 
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_AutoAttack_10 ||
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_DoubleAttack_5 ||
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_AutoAttack_30 ||
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_SuperCannon || 
            GameKernalObjects.s_pullpar.GetCurDropItem() == DropItemSubType.DropItemSubType_Jackpot ||
            SpecialEnergyManager.instance.GetCurState() != 0)
        {
            MiscGUITips.instance.ShowSpecialAttackTips();
            UnityEngine.Debug.LogWarning("current state can not balance!");
            return;
        }

        // A small state machine shared through the static BalanceState. From BalNone a click sends
        // the request and moves to BalRequest. From BalFinished a click hides the window and
        // returns to BalNone. Any other state, such as BalRequest, matches neither branch, so
        // repeated clicks while waiting send nothing.
        if (BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalNone)
        {
            GameObject bulletContainer = GameObject.Find("bulletContainer");
            Com.Assert(bulletContainer != null, "bulletContainer == null");
            // Setting the bullet container kinematic takes its physics out of play while the
            // game-end request is outstanding, and strikes and the pullpar are paused alongside.
            UnityUtils.SetRigidBodyIsKinematic(bulletContainer, true);
            Com.PAUSE_STRIKE = true;
            IPCPackageWritter request_balance = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_GAME_END_REQUEST);
            GameKernalObjects.remoteConnection.sendRemotePackage(request_balance);
            GameKernalObjects.s_pullpar.PausePullpar();
            BalanceWindowBehaviour_mono.BalanceState = Balance_E.BalRequest;
        }
        else if (BalanceWindowBehaviour_mono.BalanceState == Balance_E.BalFinished)
        {
            m_balanceWindow.hide();
            BalanceWindowBehaviour_mono.BalanceState = Balance_E.BalNone;
        }
    }
    private void onBtnRankingsClick(GameObject target)
    {
		Application.OpenURL("http://www.game-portal.example/newreg/gold/");
    }
    private void onBtnChatClick(GameObject target)
    {
        // Chat toggles its module directly rather than going through toggleWindow.
        m_chatModule.toggle();
    }
    private void onBtnSettingClick(GameObject target)
    {
        toggleWindow(GameResourceDef.ID_WND_OPTIONS);
    }
    private void onBtnHelpClick(GameObject target)
    {
        toggleWindow(GameResourceDef.ID_WND_HELP);
    }
    private void onBtnRankingClick(GameObject target)
    {
        toggleWindow(GameResourceDef.ID_WND_RANKING_Window);
    }
	
	private void createActivityWindow()
	{
        // The activity window is parented under the right panel at a fixed local position, so it
        // needs s_rightPanel to have been looked up in initialize.
        m_activityWindow = NGUIComponentFactory.createPanel(NGUIPanelObjects.s_rightPanel, "activityWindow", new Vector3(469.6052f, -146.9199f, 0f), false).AddComponent<ActivityWindowBehaviour_mono>();
	}

    private void createLotteryTicketWindow()
    {
        GameObject mainPanel = GameObject.Find("pfMainPanel(Clone)");
        // Without the main panel the lottery window is not created and only an error is logged.
        if(null == mainPanel)
        {
            Debug.LogError("Eorror: pfMainPanel(Clone) is not Find!---TL");
            return;
        }
        // Guard that keeps the lottery ticket window to a single instance.
        if(null != m_LotteryTicketWindow)
        {
            return;
        }
        m_LotteryTicketWindow = NGUIComponentFactory.createPanel(mainPanel, "lotteryTicketFunction", new Vector3(0, 0, 0), false).AddComponent<LotteryTicketBehaviour_mono>();
    }
    #endregion
    /// <summary>
    /// Supplies the message box type that the base class uses.
    /// </summary>
    protected override Type nguiMessageBoxType
    {
        get { return typeof(NGUIMessageBoxImpl_mono); }
    }
}



/// <summary>
/// Shows one message at a time in a yellow, screen-wide label. Each message stays at y 200, then
/// fades out while moving towards y 150, and messages that arrive meanwhile are queued.
/// </summary>
public class GameMessagePopup : AUIDisplayObjectContainer
{
    // 显示文字
    private AUILabel m_label;

    // 待显示的文字队列
    private RequestQueue m_messageQueue;

    // 状态
    private State m_state;
    // 停留动效
    private AUITweener m_stayTweener;
    // 淡出动效
    private AUITweener m_fadingTweener;
    // 停留时间
    private float m_messageStayDuration = 1.5f;
    // 淡出时间
    private float m_messageFadingDuration = 1f;
    // 停留位置
    private float m_messageStayY = 200;
    // 淡出位置
    private float m_messageFadingY = 150f;

    #region 构造函数
    /// <summary>
    /// Sets up the label, the queue and the two tweeners. The stay tweener runs for 1.5, then the
    /// fade tweener for 1, each chained by its onFinished handler. Screen-size tracking is hooked
    /// only after the popup is added to a stage.
    /// </summary>
    public GameMessagePopup()
    {
        m_label = new AUILabel();
        m_label.textColor = Color.yellow;
        m_label.outlineColor = Color.black;
        m_label.width = Screen.width;
        m_label.height = 60;

        m_label.alignment = TextAnchor.MiddleCenter;
        m_label.textClipping = TextClipping.Overflow;
        m_label.font = GameKernalObjects.dynamicTextStyle.font;
        m_label.fontStyle = FontStyle.Bold;
        m_label.fontSize = 14;
        m_messageQueue = new RequestQueue();
        m_state = State.State_Idle;
        m_stayTweener = new AUITweener(m_messageStayDuration);
        m_stayTweener.onFinished += _OnStayFinished;
        m_fadingTweener = new AUITweener(m_messageFadingDuration);
        m_fadingTweener.onFinished += _OnFadingFinished;
        m_fadingTweener.onProgress += _OnFadingProgress;
        addEventListener(AUIEvent.AUIType.ADDED_TO_STAGE, _AddedToStage);
    }
    #endregion 构造函数

    #region 成员函数
    public void AddMessage(string message)
    {
        // Only the idle state shows immediately. During the stay or fade phase the message is
        // wrapped in a command and queued, so messages are shown in arrival order without
        // overlapping.
        if (m_state == State.State_Idle)
        {
            _ShowMessage(message);
        }
        else
        {
            m_messageQueue.addRequest(new MessageRquestCommand(this, message));
        }
    }

    private void _ShowMessage(string message)
    {
        // Position, alpha and text are reset before each display because the previous fade left
        // the label at y 150 with alpha 0.
        m_label.y = m_messageStayY;
        m_label.alpha = 1.0f;
        m_label.text = message;

        addChild(m_label);
        m_state = State.State_Message_Stay;

        m_stayTweener.StartTween();
    }

    private void _OnStayFinished(AUITweener tweener)
    {
        m_state = State.State_Message_Fading;
        m_fadingTweener.StartTween();
    }

    private void _OnFadingProgress(float factor)
    {
        // For a given factor, y is interpolated from 200 to 150 and alpha from 1 to 0 with the
        // same function, so movement and fading stay in step.
        m_label.y = MathUtils.QuadraticAccelerateLerp(m_messageStayY, m_messageFadingY, factor);
        m_label.alpha = MathUtils.QuadraticAccelerateLerp(1.0f, 0.0f, factor);
    }

    private void _OnFadingFinished(AUITweener tweener)
    {
        // The state is set to Idle before the next request runs. The queued command calls
        // AddMessage, which must find the popup idle to show the message instead of queueing it
        // again.
        m_state = State.State_Idle;
        removeChild(m_label);
        m_messageQueue.doNextRequest();
    }

    private void _AddedToStage(AUIEvent auiEvent)
    {
        // Registered on the stage the popup was added to, so the label width follows later screen
        // size changes.
        stage.addEventListener(AUIEventType.ScreenSizeChanged, _ScreenSizeChanged);
    }

    private void _ScreenSizeChanged(AUIEvent auiEvent)
    {
        m_label.width = Screen.width;
    }
    #endregion 成员函数

    #region 子类
    // 显示消息请求命令
    private class MessageRquestCommand : IRequestCommand
    {
        private GameMessagePopup m_popup;
        private string m_message;

        public MessageRquestCommand(GameMessagePopup popup, string message)
        {
            m_popup = popup;
            m_message = message;
        }

        /// <summary>
        /// Re-enters AddMessage with the stored text once the queue runs this command.
        /// </summary>
        public void exec()
        {
            m_popup.AddMessage(m_message);
        }
    }

    // 状态
    private enum State
    {
        State_Idle,
        State_Message_Stay,
        State_Message_Fading
    }
    #endregion 子类
}
