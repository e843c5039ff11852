/*
 * Tracks one player's coin balance, cannon level, experience, heat and level limits, and batches
 * play events for the server. playerEnter attaches the user data and looks up the level limits.
 * Most setters then push each change to GameStatics subscribers keyed by chair id, so user data
 * must be attached when they run. Shots, wall hits, returns, drop items and monster hits pile up
 * in counters and lists until syncDataToServer writes them into one packet and clears them.
 * Purchases go through a BulletBuyOperation made on first use, and the bought amount comes back
 * through buyBulletResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GlobalDef;

public class PlayerInfo
{
	/// <summary>
	/// Raised by the bulletType setter with the wrapped value after every assignment, even when the
	/// value is unchanged.
	/// </summary>
	public delegate void BulletTypeChanged(int newType);	///!< 类型发生变化
	public BulletTypeChanged bulletTypeChanged;
	private SyntheElementsData m_syntheElements = new SyntheElementsData();   //合成炉元素数据
  /// <summary>
  /// One cached hit; its small-game type is read from Com.smallGameType when the hit is recorded,
  /// not when it is sent.
  /// </summary>
  class MonsterHitItem
  {
    public MonsterHitItem(DropItemSubType vSmallGameType, int vBulletType, uint vMonsterID)
    {
      smallGameType = vSmallGameType;
      bulletType = vBulletType;
      monsterID = vMonsterID;
    }
    public DropItemSubType smallGameType;
    public int bulletType;
    public uint monsterID;
  }
  BulletBuyOperation m_tmpOp;
  readonly GameStatics m_gameStatics;
	int m_nBulletType;				///!<	子弹炮
	int m_nBulletLeft;				///!<	剩余金币
	int m_nTmpBulletSide;			///!<	中途撞墙次数
	int m_nTmpBulletReturn;			///!<	子弹返回底部次数
  int m_nGameExp;
  int m_nGameHeat;
	GlobalDef.tagUserData m_userData;
  LevelConstraintConfig m_levelConstraintConfig;
  int m_lastSyncBullet;
  bool m_autoBuy;  //是否自动购买子弹

	//以下数据累加发送
	private int m_bulletLaunchedCached;	//断网前已发射子弹次数或者获取掉落奖励次数 开枪和掉落COIN奖励增加
	private int m_bulletReturnedCached;	//断网前子弹返回底部次数 中途碰墙壁次数
	private int m_bulletDestroyedCached;  //断网前子弹返回底部次数 开枪和掉落COIN奖励增加
	private List<MonsterHitItem> m_hitMonstersCached;	//!<	此次网络消息包含死亡的怪物id 掉落奖升级触发场景下需要清空
	private List<DropItem> m_cachedDropItems;		//!<	应用掉落表的掉落物，掉落表之外的掉落物
  
  public PlayerInfo(GameStatics gameStatics)
	{
    m_gameStatics = gameStatics;
		m_nBulletType = 1;
		m_nTmpBulletSide = 0;
		m_nTmpBulletReturn = 0;
		m_nBulletLeft = 0;
		m_userData = null;
    m_nGameExp = 0 ;
    m_nGameHeat = 0 ;
    m_levelConstraintConfig = null;
    m_lastSyncBullet = 0;

    m_cachedDropItems = new List<DropItem>();
    m_hitMonstersCached = new List<MonsterHitItem>();

    m_autoBuy = false;
	}
	
	/// <summary>
	/// Must run before any setter that notifies subscribers, since those read the chair id from
	/// m_userData; the level constraint is looked up here from the low 16 bits of dwGameLevel.
	/// </summary>
	public void playerEnter(GlobalDef.tagUserData aTagUserData)
	{
		m_userData = aTagUserData;
    _calcLevelConstraint();
		UnityEngine.Debug.Log("PlayerInfo playerEnter" + m_userData.dwUserID);
    m_gameStatics.invokePlayerInfoSubscribers(aTagUserData.wChairID, GameInfoChangeTypeCode.PlayerCome, m_userData);
	}

  /// @brief 本玩家退出
  public void playerLeave()
  {
    // Subscribers are told before reset because reset nulls m_userData, which this call reads for
    // the chair id.
    m_gameStatics.invokePlayerInfoSubscribers(userData.wChairID, GameInfoChangeTypeCode.PlayerLeave, m_userData);
    reset();
  }


	/// @brief 向服务器发送数据包。发送数据包后复位相关数据。
	/// @param remoteConnection 数据包发送通道
	public void syncDataToServer(IRemoteConnection remoteConnection)
	{
    // With nothing cached no packet is sent; a changed balance on its own does not trigger one.
    if (bulletSide == 0 && bulletReturn == 0 && m_cachedDropItems.Count == 0 && bulletLaunched == 0 && m_hitMonstersCached.Count == 0)
      return;

		// Packet layout, in order: drop-item count, then per item its tagId and a 0/1 gotByClient
		// byte; launched, returned and side-hit counts and the balance as uint; hit count, then
		// per hit the small-game type and bullet type as bytes and the monster id.
		IPCPackageWritter writter = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_GF_SYNC_CACHED_CS);
		writter.write(m_cachedDropItems.Count);
		foreach(DropItem item in m_cachedDropItems)
    {
      writter.write(item.tagId);
      writter.write((byte)(item.gotByClient?1:0));
    }

		writter.write((uint)(bulletLaunched));
		writter.write((uint)(bulletReturn));
		writter.write((uint)(bulletSide));
    // The balance written is the local player's, read through the GameStatics singleton rather
    // than this instance.
    writter.write((uint)(GameStatics.instance.getLocalPlayer().bulletLeft));

    writter.write(m_hitMonstersCached.Count);
    foreach (MonsterHitItem item in m_hitMonstersCached)
		{
      writter.write((byte)item.smallGameType);
      writter.write((byte)item.bulletType);
      writter.write(item.monsterID);
		}

		remoteConnection.sendRemotePackage(writter);

		// Records the send time on the shared GameStatics.
		m_gameStatics.LastSendMsgTime = Time.realtimeSinceStartup;

    // Counters and lists are cleared only after the send, so events added later start the next
    // batch.
    bulletLaunched = 0;
    bulletSide = 0;
    bulletReturn = 0;
    m_cachedDropItems.Clear();
		m_hitMonstersCached.Clear();
	}

  /// @fn buyBullet(int bulletCount)
  /// @brief 购买1000颗，1颗为1万分
  /// @param bulletCount 购买的子弹数
  /// @param priecType 支付方式
  public void buyBullet(int bulletCount,GlobalDef.PriceType priceType)
  {
    // Created on the first purchase and reused for later ones, bound to the connection current at
    // that moment.
    if (m_tmpOp == null)
    {
      m_tmpOp = new BulletBuyOperation(m_gameStatics, GameKernalObjects.remoteConnection);
    }
    m_tmpOp.buyBullet(priceType, bulletCount);
  }

  public void buyBulletResult(int bulletCount)
  {
    incBullet(bulletCount);
  }

  /// @brief 判断能否射击
  public bool canShoot()
	{
		// The two auto-attack drop items let the player fire with any balance; otherwise the
		// balance must reach the lowest cannon level, e.g. bulletMinType 2 with 1 coin left
		// refuses the shot.
		if(GameKernalObjects.s_pullpar.GetCurDropItem () == DropItemSubType.DropItemSubType_AutoAttack_10 ||
		   GameKernalObjects.s_pullpar.GetCurDropItem () == DropItemSubType.DropItemSubType_AutoAttack_30)
		   	return true;

    return m_nBulletLeft >= m_gameStatics.bulletMinType;
	}

  public bool launcherEffectEnabled(int launcherEffect)
  {
    return m_levelConstraintConfig.launcherEffectEnabled(launcherEffect);
  }

  /// @brief 本地发射一枚子弹
  /// @return 返回发射枚子弹
  public int localShot()
	{
    if(!canShoot())
			return 0;
		
    // Under auto-attack no coins are charged, yet the shot still counts toward bulletLaunched and
    // heat below.
    if(GameKernalObjects.s_pullpar.GetCurDropItem () != DropItemSubType.DropItemSubType_AutoAttack_10 &&
      GameKernalObjects.s_pullpar.GetCurDropItem () != DropItemSubType.DropItemSubType_AutoAttack_30)
    {
      // Lowers the cannon level to the remaining coins so the charge cannot push the balance
      // negative; canShoot already ensures bulletLeft >= bulletMinType, so the setter's wrap
      // leaves that value as is. Example: level 5 with 3 coins fires at level 3 and costs 3.
      if (bulletType > bulletLeft)
        bulletType = bulletLeft;

      incBullet(-bulletType);
    }

    bulletLaunched += bulletType;

    //超武计数
    gameHeat += (int)(bulletType * GameStatics.instance.CannonEnergyFactor);

    // Auto-buy starts once the balance is at or below the lowest cannon level, paying in gold coin
    // for the amount the buy window currently shows.
    if (m_gameStatics.localAutoBuy && bulletLeft <= m_gameStatics.bulletMinType)
    {
      buyBullet(BuyBulletWindowBehaviour_mono.s_curCoinNumWithoutGift, GlobalDef.PriceType.GoldCoin);
      DebugMsg.instance.appendMessage("bullet auto buy...");
    }
    // Returns 0 when the shot is refused, otherwise the cannon level actually used.
    return bulletType;
	}

	public int incLocalBulletType(int step)
	{
    // Standalone mode cycles through 1..9: from 9 with step 1, (9+1-1+9)%9+1 gives 1; from 1 with
    // step -1, (1-1-1+9)%9+1 gives 9.
    if (Com.isStandaloneEnabled)
    {
      bulletType = (bulletType + step - 1 + 9) % 9 + 1;
    }
    else
    {
      // Out-of-range results are wrapped into the configured range by the bulletType setter.
      bulletType += step;
    }
    return bulletType;
	}

	public void incBullet(int amount)
	{
    // Without user data the change is dropped, which keeps the bulletLeft setter's userData assert
    // from firing.
    if (!valid)
      return;
		bulletLeft += amount;
	}

  /// @brief 更新玩家财富通知
  /// @param userScore 玩家财富结构体
  public void updateUserScore(GlobalDef.tagUserScore userScore)
  {
    // Copies the wealth fields into the shared user data and sets experience, which sends its own
    // GameExpChanged event, before sending the whole score.
    m_userData.lGoldCoin = userScore.lGoldCoin;
    m_userData.lCrystal = userScore.lCrystal;
    m_userData.dbKCoin = userScore.dKCoin;
    gameExp = userScore.lGameExp;

    m_gameStatics.invokePlayerInfoSubscribers(userData.wChairID, GameInfoChangeTypeCode.PlayerScoreChanged, userScore);
  }
	
  /// @brief  玩家状态修改通知
  /// @param userStatues 玩家状态结构体
	public void updateStatus(GlobalFrame.IPC_UserStatus status)
	{
  }

  /// @brief 玩家升级
  /// @param newGameLevel 新关卡等级. 低16位为等级数, 高16位为通关百分比.
  /// @param exp 升级后的经验.
  public void levelup(uint newGameLevel, int exp)
  {
    // Example: newGameLevel 0x00320005 logs level 5 and percent 50.
    DebugMsg.instance.appendMessage(string.Format("Player {0} levelup, currentLevel: {1}, percent: {2}, raw: {3}, exp:{4}", chairid, newGameLevel & 0xffff, newGameLevel>>16, newGameLevel, exp));
    gameExp = exp;
    // Storing the raw value also recomputes the level constraint from the new low 16 bits.
    gameLevel = newGameLevel;
    m_gameStatics.invokePlayerInfoSubscribers(chairid, GameInfoChangeTypeCode.LevelUp, newGameLevel);
  }

	public void reset()
	{
    // Heat and the launched counter are left as they are.
    m_nBulletType		= 1;
		m_nTmpBulletReturn		= 0;
		m_nTmpBulletSide		= 0;
		m_nBulletLeft			= 0;
    m_userData = null;
    m_levelConstraintConfig = null;
    m_nGameExp = 0;
    m_lastSyncBullet = 0;
    m_cachedDropItems.Clear();
		m_hitMonstersCached.Clear();

    m_autoBuy = false;
	}
  public bool valid
  {
    get
    {
      return m_userData != null;
    }
  }

  /// @property
	public int bulletLeft {
		get{ return m_nBulletLeft;}
		set
    {
      // Caps the balance at maxCoins, with no lower bound, then sends the stored value to
      // subscribers.
      Com.Assert(m_gameStatics != null, "gameStatics == null");
      Com.Assert(userData != null, "userData == null");
      if (value > m_gameStatics.maxCoins)
      {
        value = m_gameStatics.maxCoins;
      }

      m_nBulletLeft = value;
      m_gameStatics.invokePlayerInfoSubscribers(userData.wChairID, GameInfoChangeTypeCode.PlayerBulletLeftChange, m_nBulletLeft);
    }
	}
	public int bulletSide {
		get{ return m_nTmpBulletSide;}
		set{ m_nTmpBulletSide = value;}
	}
	public int bulletReturn {
		get{ return m_nTmpBulletReturn;}
		set{ m_nTmpBulletReturn = value;}
	}
	public int bulletLaunched {
		get{ return m_bulletLaunchedCached;}
		set{ m_bulletLaunchedCached = value;}
	}
	public void addMonsterHit(int bulletType, uint monsterID)
	{
    m_hitMonstersCached.Add(new MonsterHitItem(Com.smallGameType, bulletType, monsterID));
	}
	public void addDroppedClientItem(DropItem droppedItem, bool gotByClient)
	{
    droppedItem.gotByClient = gotByClient;
		m_cachedDropItems.Add (droppedItem);
	}
	public int bulletType {
		get{ return m_nBulletType; }
		set
    {
      int topLauncher;
      int minLauncher;
      // Standalone mode fixes the range to 1..9; otherwise the top comes from the level
      // constraint, so playerEnter must have run first.
      if (Com.isStandaloneEnabled)
      {
        topLauncher = 9;
        minLauncher = 1;
      }
      else
      {
        topLauncher = m_levelConstraintConfig.topLauncher;
        minLauncher = m_gameStatics.bulletMinType;
      }
      
      // A minimum above the top ends the game, since the wrap below would then work with a zero or
      // negative range size.
      if (minLauncher > topLauncher)
      {
        Debug.LogError("Again, our SB'CEHUA brought me a wrong configured bullet launcher type, which result min > max!!!! ");
        GameLogicUtil.QuitGame(true);
      }

      int n = topLauncher - minLauncher + 1;

      // Maps values cyclically into [min, top]. Example with min 2, top 5, n 4: 6 becomes
      // (6+4-2)%4+2 = 2, and 1 becomes (1+4-2)%4+2 = 5.
      m_nBulletType = (value + n - minLauncher) % n + minLauncher;
      if(bulletTypeChanged != null)
        bulletTypeChanged(m_nBulletType);
    }
	}
  public GlobalDef.tagUserData userData
  {
    get{ return m_userData; }
  }
  public int chairid
  {
    get
    {
      int id;
      if (m_userData != null)
      {
        id = m_userData.wChairID;
      }
      else
      {
        // Returned whenever no user data is attached.
        id = 65535;
      }
      return id;
    }
  }
  public int gameExp
  {
    get
    {
      return m_nGameExp;
    }
    set
    {
      // A negative value is stored as int.MaxValue.
      if (value < 0 || value > int.MaxValue)
      {
        value = int.MaxValue;
      }
      m_nGameExp = value;
      m_gameStatics.invokePlayerInfoSubscribers(userData.wChairID, GameInfoChangeTypeCode.GameExpChanged, m_nGameExp);
    }
  }
  public uint gameLevel
  {
    get
    {
      // Only the low 16 bits are the level; the high 16 hold the clear percentage, as levelup
      // logs.
      return m_userData.dwGameLevel & 0xffff;
    }
    set
    {
      m_userData.dwGameLevel = value;
      _calcLevelConstraint();
    }
  }
  public int gameHeat
  {
    get
    {
      return m_nGameHeat;
    }
    set
    {
      m_nGameHeat = value;
      #region 超武能量
      // Outside the initial desktop state, each full 1000 heat triggers one super-cannon request
      // and only the remainder is kept: 2350 gives two requests and leaves 350.
      if (!Com.IS_INIT_DESKTOP)
      {
        int count = (int)(m_nGameHeat / 1000.0f);
        for (int i = 0; i < count; i++)
        {
          SpecialEnergyManager.instance.PlayRequest(Weapon_E.SUPER_CANNON);
        }
        m_nGameHeat = (int)(m_nGameHeat % 1000.0f);
      }
      #endregion
      // Subscribers receive the heat after that reduction.
      m_gameStatics.invokePlayerInfoSubscribers(userData.wChairID, GameInfoChangeTypeCode.GameHeatChanged, m_nGameHeat);
    }
  }
  public int lastSyncBullet
  {
    get
    {
      return m_lastSyncBullet;
    }
    set
    {
      m_lastSyncBullet = value;
      m_gameStatics.invokePlayerInfoSubscribers(userData.wChairID, GameInfoChangeTypeCode.LastSyncBullet, m_lastSyncBullet);
    }
  }
  public bool autoBuy
  {
    get { return m_autoBuy; }
    set { m_autoBuy = value; }
  }

  public LevelConstraintConfig levelConstraint
  {
    get { return m_levelConstraintConfig; }
  }

  // 合成炉硬币数据
  public SyntheElementsData CurSyntheElementsData
  {
    get { return m_syntheElements; }
  }
  public void SetSyntheElements(int gre, int blu, int red, int yel, int chip10, int chip50, int chip100)
  {
    m_syntheElements.SetSyntheElements(gre, blu, red, yel, chip10, chip50, chip100);
  }

  private void _calcLevelConstraint()
  {
    // Looked up by the masked level; bulletType and launcherEffectEnabled read the result, so it
    // must be set before they are used outside standalone mode.
    m_levelConstraintConfig = LevelConstraint.instance.getConstaint(gameLevel);
  }
}
