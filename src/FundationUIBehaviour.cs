/*
 * Builds and drives the base game HUD: the jackpot and local bullet-coin digit rows, the special
 * energy bar, the local player's labels, three panels for the other players at the table, and a
 * network-signal indicator. Awake registers the object with m_gameStatistic as a game-info
 * subscriber and wires up scene objects found by name. gameInfoChanged then routes each event by
 * type. Events for the local chair update the local labels, bars and digit rows. Events for other
 * chairs go through TablePlayers, which maps a chair to its panel. Both digit rows pad the value
 * to ten places, fade the unused leading slots and swap each slot's sprite to the matching digit.
 */
using UnityEngine;
using System.Collections.Generic;
using static GlobalDef;

public class FundationUIBehaviour : GameBehaviour, IGameInfoSubscriber
{
	private UIFilledSprite	 		m_gameHeatBar;
	private UILabel 		 		m_lbLocalLevel;
	private UIFilledSprite 	 		m_localExpBar;
	private LocalPlayDetailTip		m_localPlayDetailTip;
	private UILabel 		 		m_lbLocalName;
	private UILabel 		 		m_lbGoldCoin;
	private UILabel 		 		m_lbCrystal;
	private UILabel 		 		m_lbKcoin;
	private TablePlayers 	 		m_tablePlayers;
	private TablePlayerDetailTip 	m_tablePlayerDetailTip;
	private ScrollNumGroupBehaviour m_handselScrollNum;
	private ScrollNumGroupBehaviour m_localBulletScrollNum;

	private ulong m_handselValue; // 奖池的值
	private ulong m_gameCoin;	  // 金币的值
	private List<UISprite> m_gameCoinList;
	private List<UISprite> m_handselList;
	private int m_oldGameCoinLen;
    private int m_oldHandselLen;

    private UIPanel m_networkSignalPanel;


	/// <summary>
	/// The runtime type of param depends on typCode: ulong for HandselChanged, boxed int for the
	/// bullet, exp, heat and sync events, tagUserData for PlayerCome and PlayerLeave, and
	/// tagUserScore for PlayerScoreChanged.
	/// </summary>
	public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null)
	{
		switch(typCode)
		{
		case GameInfoChangeTypeCode.HandselChanged:

			m_handselValue = (ulong)param;
			SetHandselShow (m_handselValue);
			break;
		case GameInfoChangeTypeCode.PlayerBulletLeftChange:
			if(chairID == m_gameStatistic.mechairID)
			{
				// A boxed int can only be unboxed as int, so it is unboxed first and then widened
				// to ulong.
				m_gameCoin = (ulong)(int)param;
				SetGameCoinShow (m_gameCoin);
			}
			else
			{
				// getPlayerPanel returns null when the chair has no valid player or no panel holds
				// that user, hence the null check before writing.
				var panel = m_tablePlayers.getPlayerPanel(chairID);
				if (panel != null && panel.valid)
				{
					panel.bulletLeft = (int)param;
				}
			}
			break;
		case GameInfoChangeTypeCode.PlayerCome:
			var user  = (tagUserData)param;
			if(chairID == m_gameStatistic.mechairID)
			{
				_setGoldCoins(user.lGoldCoin);
				_setCrystal(user.lCrystal);
				m_lbLocalName.text = user.szNickName;
				// 首次入座读取配置
				TipsConfig.instance.ReadCfg(user);
				if (TipsConfig.instance.mIsShow)
				{
					GameKernalObjects.s_guiImplMgr.CreatePullparDropShowWindow();
				}

                // 同步公告配置
                MiscGUITips.instance.SyntheModuleEnableTip();
			}
			else
			{
				// Another player takes the first free table panel; if all three panels are in use,
				// nothing is shown.
				m_tablePlayers.showPlayer(user);
			}
			break;
		case GameInfoChangeTypeCode.PlayerLeave:
			// The local player has no table panel, so only other chairs are hidden.
			if (chairID != m_gameStatistic.mechairID)
			{
				var user2 = (tagUserData)param;
				m_tablePlayers.hidePlayer(user2);
			}
			break;
		case GameInfoChangeTypeCode.PlayerScoreChanged:
			if(chairID == m_gameStatistic.mechairID)
			{
				var score = (tagUserScore)param;
				_setGoldCoins(score.lGoldCoin);
				_setCrystal(score.lCrystal);
			}
			break;
		case GameInfoChangeTypeCode.GameExpChanged:
			if (chairID == m_gameStatistic.mechairID)
			{
				bool isLvUp = false;
				// The exp bar shows progress within the current level and the label shows the
				// level derived from total exp; the level-up flag returned here is not used.
				m_localExpBar.fillAmount = LevelConstraint.instance.getPercentOfThisLevel((int)param, out isLvUp);
				m_lbLocalLevel.text = LevelConstraint.instance.getLevelByExp((int)param).ToString();
			}
		    break;
		case GameInfoChangeTypeCode.GameHeatChanged:
		    if (chairID == m_gameStatistic.mechairID)
		    {
				if ((int)param < 0)
				{
					// Assigning 0 reboxes an int, so the (int) unbox on the next line still
					// succeeds; negative heat shows as an empty bar.
					param = 0;
				}
		        // Heat is scaled over 1000, so a value of 500 fills half the bar; this drives the
		        // special energy sprite that createSpecialEnergy assigned to m_gameHeatBar.
		        m_gameHeatBar.fillAmount = (int)param / 1000f;
		    }
		    break;
		case GameInfoChangeTypeCode.LastSyncBullet:
			if (chairID != m_gameStatistic.mechairID)
			{
				var panel = m_tablePlayers.getPlayerPanel(chairID);
				if (panel != null && panel.valid)
				{
					panel.bulletSync = (int)param;
				}
			}
			break;
		}
	}
	public TablePlayerPanel GetPlayPanelByChairID (int chairID)
	{
		return m_tablePlayers.getPlayerPanel(chairID);
	}

	/// <summary>
	/// The signal sprite sits under a hard-clipped panel, and NGUI clipRange is (centre x, centre
	/// y, width, height). Narrowing the width from 50 (good) through 38, 24 and 14 down to 1 (lag)
	/// reveals fewer bars; any other state leaves the clip unchanged.
	/// </summary>
	public void SetNetworkSignal(GameLogicUtil.NetworkState_E networkState)
	{
		if (m_networkSignalPanel != null)
		{
			switch (networkState)
			{
				case GameLogicUtil.NetworkState_E.Network_Good:
					m_networkSignalPanel.clipRange = new Vector4(- 11.5f, 0, 50, 15);
					break;
				case GameLogicUtil.NetworkState_E.Network_Normal:
					m_networkSignalPanel.clipRange = new Vector4(- 11.5f, 0, 38, 15);
					break;
				case GameLogicUtil.NetworkState_E.Network_Poor:
					m_networkSignalPanel.clipRange = new Vector4(-11.5f, 0, 24, 15);
					break;
				case GameLogicUtil.NetworkState_E.Network_VeryPoor:
					m_networkSignalPanel.clipRange = new Vector4(- 11.5f, 0, 14, 15);
					break;
				case GameLogicUtil.NetworkState_E.Network_Lag:
					m_networkSignalPanel.clipRange = new Vector4(- 11.5f, 0, 1, 15);
					break;
			}
		}
	}

    protected override void Awake()
    {
        base.Awake();

		m_gameCoinList = new List<UISprite>();
		m_handselList = new List<UISprite>();

		m_gameStatistic.addGameInfoSubscriber(this);

        // 向左上角设置锚点
		var anchor = gameObject.AddComponent<UIAnchor>();
        {
            anchor.side = UIAnchor.Side.TopLeft;
        }
        var atlas = m_atlasManager.getAtlas(GameResourceDef.ID_Atlas_FundationUI);

        // createSpecialEnergy runs first and takes over m_gameHeatBar, so heat events fill the
        // scene's energy sprite.
        createSpecialEnergy();
		createGameCoin();
		createHandselPanel(atlas);
        // 创建本地玩家信息面板
        createLocalPlayerInfo();
		createLocalPlayerHeaderZone(atlas);
        // 创建桌面玩家信息面板
        createTablePlayerPanels();
		createNetworkSignal();
    }

    /**
     * 创建游戏热力面板
     * */
    private void createGameHeatWidgets(UIAtlas atlas)
    {
        // 热力条背景
        NGUIComponentFactory.createSprite<UISprite>(gameObject, "gameHeatbackground", atlas,
            "gameHeatBackground", new Vector3(187, 43, 1), Vector3.zero, UIWidget.Pivot.TopLeft);

        // 热力度值
        m_gameHeatBar = NGUIComponentFactory.createSprite<UIFilledSprite>(gameObject,
            "gameHeatBar", atlas, "gameHeatBar", new Vector3(153, 14, 1), Vector3.zero, UIWidget.Pivot.TopLeft).GetComponent<UIFilledSprite>();
        m_gameHeatBar.fillDirection = UIFilledSprite.FillDirection.Horizontal;
        m_gameHeatBar.fillAmount = 0;
    }

	private void createHandselPanel(UIAtlas atlas)
	{
		GameObject handsle = GameObject.Find("handsel");
		GameObject obj = handsle.transform.FindChild("Sprite (total winnings)").gameObject;
		// A trigger collider lets the hover behaviour receive pointer events; hovering the
		// total-winnings sprite shows the jackpot tip at a fixed offset and leaving hides it.
		obj.AddComponent<BoxCollider>().isTrigger = true;
		ButtonBaseBehaviour_mono mono = obj.AddComponent<ButtonBaseBehaviour_mono>();
		mono.hoverOver = (GameObject target) =>
		{
			GameTips.instance.Show (GameTips.GameTips_E.JackpotTotal, handsle, new Vector3 (291.1282f, 228.8515f, 3f));
		};
		mono.hoverOut = (GameObject target) =>
		{
			GameTips.instance.Hide (GameTips.GameTips_E.JackpotTotal);
		};
		Com.Assert (handsle != null, "handsle == null");
		// Collects the ten digit sprites "handsel (0)" to "handsel (9)" in index order; index 0 is
		// the rightmost (ones) digit, as SetHandselShow writes the most significant character to
		// the last index.
		for (int i = 0; i < 10; i++)
		{
			GameObject obj1 = handsle.transform.FindChild ("handsel (" + i + ")").gameObject;
			if (obj1 != null)
			{
				UISprite sprite = obj1.GetComponent<UISprite> ();
				Com.Assert (sprite != null, "sprite == null");
				m_handselList.Add (sprite);
			}

		}
	}
	private void createGameCoin()
	{
		GameObject gc = GameObject.Find ("gameCoin");
		GameObject obj = gc.transform.FindChild("Sprite (generation_goldcoins)").gameObject;
		obj.AddComponent<BoxCollider>().isTrigger = true;
		ButtonBaseBehaviour_mono mono = obj.AddComponent<ButtonBaseBehaviour_mono>();
		mono.hoverOver = (GameObject target) =>
		{
			GameTips.instance.Show (GameTips.GameTips_E.GameCoinTotal, gc, new Vector3 (-281.7042f, 225.5435f, 3f));
		};
		mono.hoverOut = (GameObject target) =>
		{
			GameTips.instance.Hide (GameTips.GameTips_E.GameCoinTotal);
		};
		Com.Assert (gc != null, "gc == null");
		// Same layout as the jackpot row: index 0 of m_gameCoinList holds the ones digit.
		for (int i = 0; i < 10; i++)
		{
			GameObject obj1 = gc.transform.FindChild ("gameCoin (" + i + ")").gameObject;
			if (obj1 != null)
			{
				UISprite sprite = obj1.GetComponent<UISprite> ();
				Com.Assert (sprite != null, "sprite == null");
				m_gameCoinList.Add (sprite);
			}
		}
	}
	private void createSpecialEnergy()
	{
        var sPanel = GameObject.Find("specialEnergyPanel");
		var go = sPanel.transform.FindChild("FilledSprite (energy)").gameObject;
		Com.Assert (go != null, "special energy == null");
		// The energy bar found in the scene becomes the target of GameHeatChanged events.
		m_gameHeatBar = go.GetComponent<UIFilledSprite>();

		GameObject obj = sPanel.transform.FindChild("Sprite (special energy)").gameObject;
		obj.AddComponent<BoxCollider>().isTrigger = true;
		ButtonBaseBehaviour_mono mono = obj.AddComponent<ButtonBaseBehaviour_mono>();
		mono.hoverOver = (GameObject target) =>
		{
			GameTips.instance.Show (GameTips.GameTips_E.SpecialEnergy, sPanel, new Vector3 (-335.4398f, 46.31593f, -0.5f));
		};
		mono.hoverOut = (GameObject target) =>
		{
			GameTips.instance.Hide(GameTips.GameTips_E.SpecialEnergy);
		};
	}

	// 奖池的值显示
	public void SetHandselShow(ulong handsel)
	{
		// Time.time counts seconds since the game started, so the room jackpot tip appears at most
		// once, on the first jackpot update after a minute of play; clearing the flag prevents
		// repeats.
		if (TipsConfig.instance.mFtRoomJackpot && Time.time > 60f)
		{
			TipsConfig.instance.mFtRoomJackpot = false;
			GameTips.instance.Show(GameTips.GameTips_E.FtRoomJackpot, NGUIPanelObjects.s_centerPanel, new Vector3(445.067f, 174.0957f, 3f), 7);
		}

		string handselStr = handsel.ToString ();
		int count = 10;
		//补0
		int len = count - handselStr.Length;
		for (int i = 0; i < len; i++) {
			handselStr = handselStr.Insert(0,"0");
		}
		//改变精灵表颜色
		int digitsLen = handsel.ToString().Length;

		// With 5 digits, slots 0 to 4 become opaque and slots 5 to 9 are faded to 0.1, so the
		// padding zeros look dim. This only reruns when the digit count changes; since
		// m_oldHandselLen starts at 0, the first non-empty value always applies it.
		if (digitsLen != m_oldHandselLen) 
		{
			m_oldHandselLen = digitsLen;
			for (int i = 0; i < m_handselList.Count; i++) 
			{
				changeSpriteAlpha(m_handselList[i], 1);
			}
			for (int i = m_handselList.Count - 1; i >= m_oldHandselLen; i--) 
			{
				changeSpriteAlpha(m_handselList[i], 0.1f);
			}
		}

		//重绘精灵表
		for (int i = 0; i < count; i++) 
		{
			// Character i counts from the left, so for "0000012345" the first '0' goes to slot 9
			// and the final '5' goes to slot 0.
			setNumSprite(m_handselList[count - 1 - i], int.Parse(handselStr[i].ToString()));
		}
	}
	//金币的值显示
	public void SetGameCoinShow(ulong coin)
	{
		string gameCoin = coin.ToString ();
		int count = 10;
		//补0
		int len = count - gameCoin.Length;
		for (int i = 0; i < len; i++) {
			gameCoin = gameCoin.Insert(0,"0");
		}
		//改变精灵表颜色
		int digitsLen = MathUtils.GetNumDigits((int)coin);
		if (digitsLen != m_oldGameCoinLen)
		{
			m_oldGameCoinLen = digitsLen;
			for (int i = 0; i < m_gameCoinList.Count; i++)
			{
				changeSpriteAlpha (m_gameCoinList [i], 1);
			}
			for (int i = m_gameCoinList.Count - 1; i >= m_oldGameCoinLen; i--)
			{
				changeSpriteAlpha (m_gameCoinList [i], 0.1f);
			}
		}
		//重绘精灵表
		for (int i = 0; i < count; i++)
		{
			// Each character is parsed back to a digit 0 to 9 and written from the most
			// significant slot (index 9) down to index 0.
			setNumSprite (m_gameCoinList [count - 1 - i], int.Parse(gameCoin [i].ToString()));
		}
	}

	/// <summary>
	/// Swaps a digit sprite by rewriting its name. It finds the character right after '(' and
	/// replaces it with the new digit, then looks that name up in the same atlas; for example
	/// "digit(3)" with num 7 becomes "digit(7)". String.Replace changes every occurrence of that
	/// character in the name, not just the one after '('.
	/// </summary>
	private void setNumSprite(UISprite sprite,int num)
	{
		if (sprite == null) 
		{
			Debug.LogError("error");
			return;
		}
		int index = sprite.spriteName.IndexOf('(');
		string name = sprite.spriteName.Replace(sprite.spriteName[index+1],num.ToString()[0]);
		sprite.sprite = sprite.atlas.GetSprite(name);
	}
	private void changeSpriteAlpha(UISprite sprite,float alpha)
	{
		if (sprite != null) 
		{
			sprite.alpha = alpha;
		}
	}
    private void createLocalPlayerInfo()
    { 
		GameObject localPlayer;
		// Binds labels and the exp bar by scene object name; the labels get the shared global
		// font, while the filled sprite needs none.
		localPlayer = GameObject.Find("goldCoinTotal");
		Com.Assert (localPlayer != null, "goldCoinTotal == null");
		m_lbGoldCoin = localPlayer.GetComponent<UILabel>();
		m_lbGoldCoin.font = GlobalFont.font;

		localPlayer = GameObject.Find("playerLevel");
		m_lbLocalLevel = localPlayer.GetComponent<UILabel>();
		m_lbLocalLevel.font = GlobalFont.font;

		localPlayer = GameObject.Find("playerExp");
		m_localExpBar = localPlayer.GetComponent<UIFilledSprite>();

		localPlayer = GameObject.Find("playerName");
		m_lbLocalName = localPlayer.GetComponent<UILabel>();
		m_lbLocalName.font = GlobalFont.font;

		localPlayer = GameObject.Find("playerLottery");
		m_lbCrystal = localPlayer.GetComponent<UILabel>();
		m_lbCrystal.font = GlobalFont.font;
    }

    /// <summary>
    /// Creates a bottom bar sprite anchored to the bottom of the screen, plus crystal and K-coin
    /// labels at fixed positions; it reassigns m_lbCrystal and sets m_lbKcoin.
    /// </summary>
    private void createBottomBar(UIAtlas atlas)
    {
        NGUIComponentFactory.createSprite<UISprite>(gameObject, "bottomBar",
            atlas, "bottomBar", new Vector3(1024, 58, 1), new Vector3(0, -Screen.height, 0), UIWidget.Pivot.BottomLeft);

        m_lbCrystal = NGUIComponentFactory.createLabel(gameObject, "lbCrystal", GlobalFont.font,
            new Vector3(118, -680, -1), 0, UIWidget.Pivot.TopLeft).GetComponent<UILabel>();

        m_lbKcoin = NGUIComponentFactory.createLabel(gameObject, "lbKcoin", GlobalFont.font,
            new Vector3(230, -680, -1), 0, UIWidget.Pivot.TopLeft).GetComponent<UILabel>();
    }

    private void createLocalPlayerHeaderZone(UIAtlas atlas)
    {
        GameObject headerSprite = GameObject.Find("localHeader");
        // The collider is what lets the header receive hover events from the button behaviour.
        headerSprite.AddComponent<BoxCollider>();
        headerSprite.AddComponent<ButtonBaseBehaviour_mono>().hoverOver = onLocalHeaderMouseOver;
        headerSprite.GetComponent<ButtonBaseBehaviour_mono>().hoverOut = onLocalHeaderMouseOut;
    }

    private void createTablePlayerPanels()
    {
        // 玩家详细信息
        m_tablePlayerDetailTip = NGUIComponentFactory.createPanel(gameObject,
            "tablePlayerDetailTip", new Vector3(0, 0, 0)).AddComponent<TablePlayerDetailTip>();
        // 桌面其他玩家信息
        TablePlayerPanel[] tablePlayerPanels = new TablePlayerPanel[3];

        for (int i = 0; i < 3; i++)
        {
            // Panels are stacked 50 units apart going down, e.g. slot 2 sits at y = -318.5441.
            var playerPanel = NGUIComponentFactory.createPanel(gameObject,
                "tablePlayerPanelWrapper_" + i,
                new Vector3(885.2631f, -(218.5441f + i * 50), 0)).AddComponent<TablePlayerPanel>();
            playerPanel.headerSprite.AddComponent<BoxCollider>();

            ButtonBaseBehaviour_mono buttonBehaviour = playerPanel.headerSprite.AddComponent<ButtonBaseBehaviour_mono>();
            // playerPanel is declared inside the loop, so each lambda captures its own panel. The
            // index is read from m_tablePlayers at hover time because hidePlayerEnd can reorder
            // panels. The early return keeps the tip from being reset while the pointer is over
            // the tip itself.
            buttonBehaviour.hoverOver = (GameObject headerSprite) =>
            {
                if (UICamera.hoveredObject == m_tablePlayerDetailTip.colliderObject)
                    return;

                m_tablePlayerDetailTip.setPlayerData(headerSprite, playerPanel.userData, m_tablePlayers.indexOf(playerPanel));
                m_tablePlayerDetailTip.show();
            };
            buttonBehaviour.hoverOut = (GameObject headerSprite) =>
            {
                // Moving from the header onto the tip's collider keeps the tip open; leaving to
                // anywhere else hides it.
                if (UICamera.hoveredObject != m_tablePlayerDetailTip.colliderObject)
                {
                    m_tablePlayerDetailTip.hide();
                }
            };

            tablePlayerPanels[i] = playerPanel;
        }
        m_tablePlayers = new TablePlayers(tablePlayerPanels);
    }
    
    // 创建网络信号的实时显示
    private void createNetworkSignal()
    {
        var localPlayerPanel = GameObject.Find("localPlayerInfo");
        
        // 创建一个UIPanel 作为遮罩显示
        m_networkSignalPanel = NGUIComponentFactory.createPanel(
            localPlayerPanel, "networkSignalPanel",
            new Vector3(-442.2599f, 62.58884f, 3)).GetComponent<UIPanel>();
        // Hard clipping makes clipRange act as a mask; the starting width of 50 matches the
        // Network_Good state in SetNetworkSignal.
        m_networkSignalPanel.clipping = UIDrawCall.Clipping.HardClip;
        m_networkSignalPanel.clipRange = new Vector4(-11.5f, 0, 50, 15);


        // 创建 网络信号的显示图片
        var atlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_FundationUI);

        NGUIComponentFactory.createSprite<UISprite>(m_networkSignalPanel.gameObject, "networkSignal",
            atlas, "networkSignal", new Vector3(0, 0, 0), UIWidget.Pivot.Center);
    }

    private void onLocalHeaderMouseOver(GameObject target)
    {

    }

    private void onLocalHeaderMouseOut(GameObject target)
    {

    }

    private void _setGoldCoins(int value)
    {
        m_lbGoldCoin.text = string.Format("{0}", value);
    }

    private void _setCrystal(int value)
    {
        m_lbCrystal.text = string.Format("{0}", value);
    }

    private void _setKCoin(double value)
    {
        // Formats the localized price-type label and the value with two decimals, e.g. 3.5 becomes
        // "<label>:3.50".
        m_lbKcoin.text = string.Format("{0}:{1:0.00}", getResString(GameResourceDef.I18N_PriceType_KCoin), value);
    }
}
