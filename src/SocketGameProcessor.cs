using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the coin-pusher game's messages under main command 100 (MDM_GF_GAME) from the game
/// server; the sub commands are CMD_CoinPusher's.
/// Payloads are packed little-endian with no padding, strings GBK. Each handler's comment gives
/// its layout, where DropRec is one drop: [u8 subType][u32 tagId][u32 realCount][u8 dropToTable]
/// [u32 clientItemId] (subType as DropItemSubType; for types above Exp, clientItemId is the item's
/// rawType, so wheel slots name those items by it).
/// </summary>
public class SocketGameProcessor : GameMessageProcessor
{
    public SocketGameProcessor(GameStatics gameStatics)
        : base(GlobalFrame.MDM_GF_GAME, gameStatics)
    {

    }

    protected override void init()
    {
        // Sub commands without a receiver in the game (1047, 1053, 1211, the bag results 1018-1035
        // and the goods 414-418) are not registered and are logged as unknown.
        m_processTable.Add(CMD_CoinPusher.SUB_GR_GAME_BROADCAST, processBroadcast);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_BUY_BULLET_RET_SC, processBuyBulletRet);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_NORMAL_MONSTER_SC, processMonster);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_EXISTED_MONSTERS, processExistedMonsters);
        m_processTable.Add(CMD_CoinPusher.SUB_S_START_PULLPAR, processStartPullpar);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_NORMAL_MONSTER_DEAD, processMonsterDead);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_JACKPOT_UPDATE_SC, processJackpotUpdate);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_COINPUSHER_LEVELUP, processLevelUp);
        m_processTable.Add(CMD_CoinPusher.SUB_S_GAME_LEVEL_UP, processLevelUp);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_EXP_BROADCAST_SC, processExp);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_SYNC_HEAT_SC, processHeat);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_SYNC_BULLET_TO_TABLE_PLAYER, processTablePlayerBullet);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_CHAT_MESSAGE_SC, processChat);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_ITEM_DROP_SC, processItemDrop);
        m_processTable.Add(CMD_CoinPusher.SUB_S_DROP_PRESENT_BOXES_ONCE, processItemDrop);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_BAG_LUCKY_DRAW_SC, processLuckyDraw);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_EXISTED_DROPPED_ITEMS, processExistedDrops);
        m_processTable.Add(CMD_CoinPusher.SUB_GF_SEND_BULLETS_SC, processTableCoins);
        m_processTable.Add(CMD_CoinPusher.SUB_S_INIT_GAME_COIN, processInitGameCoin);
        m_processTable.Add(CMD_CoinPusher.SUB_S_INC_BULLET, processIncBullet);
        m_processTable.Add(CMD_CoinPusher.SUB_S_CANNON_READY, processCannonReady);
        m_processTable.Add(CMD_CoinPusher.SUB_S_CANNON_ENERGY, processCannonEnergy);
        m_processTable.Add(CMD_CoinPusher.SUB_S_JACKPOT_READY, processJackpotReady);
        m_processTable.Add(CMD_CoinPusher.SUB_S_BOSS_DROP_GAME_COIN, processBossDropCoin);
        m_processTable.Add(CMD_CoinPusher.SUB_S_BOSS_LEAVE, processBossLeave);
        m_processTable.Add(CMD_CoinPusher.SUB_S_BOSS_READY, processBossReady);
        m_processTable.Add(CMD_CoinPusher.SUB_S_BOSS_LEAVE_TIP, processBossLeaveTip);
        m_processTable.Add(CMD_CoinPusher.SUB_S_INIT_PULLPAR, processInitPullpar);
        m_processTable.Add(CMD_CoinPusher.SUB_S_GAME_INFO, processGameInfo);
        m_processTable.Add(CMD_CoinPusher.SUB_S_EXCEPTION_INFO, processExceptionInfo);
        m_processTable.Add(CMD_CoinPusher.SUB_S_JACKPOT_CONFIG, processJackpotConfig);
        m_processTable.Add(CMD_CoinPusher.SUB_S_FIRST_ENTER, processFirstEnter);
        m_processTable.Add(CMD_CoinPusher.SUB_S_GAME_END, processGameEnd);
        m_processTable.Add(CMD_CoinPusher.SUB_S_UPDATE_FOX_DIAMONDS, processFoxDiamonds);
        m_processTable.Add(CMD_CoinPusher.SUB_S_MIX_FOX_DIAMONDS_BONUS, processMixBonus);
        m_processTable.Add(CMD_CoinPusher.SUB_S_SCRATCH_CARD_RESULT, processScratchResult);
        m_processTable.Add(CMD_CoinPusher.SUB_S_SCRATCH_CARD_CONFIG, processScratchConfig);
        m_processTable.Add(CMD_CoinPusher.SUB_S_SCRATCH_CARD_ENABLED, processScratchEnabled);
        m_processTable.Add(CMD_CoinPusher.SUB_S_SCRATCH_CARD_RESTORE_BONUS, processScratchRestore);
        m_processTable.Add(CMD_CoinPusher.SUB_S_LEVEL_UP_PRESENT, processLevelUpPresent);
        m_processTable.Add(CMD_CoinPusher.SUB_S_JACKPOT_AUTO_FILL_INFO, processJackpotAutoFill);
        m_processTable.Add(CMD_CoinPusher.SUB_S_NETWORK_STATE, processNetworkState);
        m_processTable.Add(CMD_CoinPusher.SUB_S_SYNTHE_PROP_LIST, processSyntheProps);
        m_processTable.Add(CMD_CoinPusher.SUB_S_SYNTHE_SUCCESS, processSyntheSuccess);
        m_processTable.Add(CMD_CoinPusher.SUB_S_NOVICE_BULLET_LIMIT, processNoviceLimit);
        m_processTable.Add(CMD_CoinPusher.SUB_S_CANNON_ENERGY_FACTOR, processCannonEnergyFactor);
    }

    /// <summary>
    /// Reads one DropRec. Drops from monsters and present boxes take the Unknown source: ActDrop
    /// gives that source the gift-box models by amount and the client items their own models.
    /// </summary>
    private static DropItem readDropItem(System.IO.BinaryReader reader)
    {
        DropItemSubType subType = (DropItemSubType)reader.ReadByte();
        uint tagId = reader.ReadUInt32();
        uint realCount = reader.ReadUInt32();
        bool dropToTable = reader.ReadByte() != 0;
        DropItem item = new DropItem(DropItemSource.DropItemSource_Unknown, subType, tagId, realCount, dropToTable);
        item.clientItemId = reader.ReadUInt32();
        return item;
    }

    private static List<DropItem> readDropItems(System.IO.BinaryReader reader)
    {
        int count = reader.ReadInt32();
        List<DropItem> items = new List<DropItem>();
        for (int i = 0; i < count; ++i)
        {
            items.Add(readDropItem(reader));
        }
        return items;
    }

    //全服广播: [u16 len][GBK len]
    private void processBroadcast(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int length = memReader.ReadUInt16();
        NoticeManager.instance.ShowMessage(MemoryUtil.readString(memReader, length));
    }

    //购买结果: [u8 retCode (CMD_CoinPusher.BuyBulletRetCode)][i32 coins bought]
    private void processBuyBulletRet(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        CMD_CoinPusher.BuyBulletRetCode retCode = (CMD_CoinPusher.BuyBulletRetCode)memReader.ReadByte();
        int bulletCount = memReader.ReadInt32();
        if (retCode == CMD_CoinPusher.BuyBulletRetCode.BuyBulletRetCode_Succ)
        {
            m_gameStatics.getLocalPlayer().buyBulletResult(bulletCount);
        }
        else
        {
            m_gameStatics.invokePlayerInfoSubscribers(m_gameStatics.mechairID, GameInfoChangeTypeCode.PlayerBulletBuyFailed, retCode);
        }
    }

    private static void readMonster(System.IO.BinaryReader memReader)
    {
        int type = memReader.ReadInt32();
        uint objectId = memReader.ReadUInt32();
        int slot = memReader.ReadInt32();
        int maxHp = memReader.ReadInt32();
        int curHp = memReader.ReadInt32();
        GameKernalObjects.s_zombieRoulette.addMonster(type, objectId, slot, maxHp, curHp);
    }

    //怪物出生: [i32 type (100 and up: boss)][u32 objectId][i32 slot 0..11][i32 maxHp][i32 curHp]
    private void processMonster(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        readMonster(reader.reader);
    }

    //已有怪物: [i32 n] then n monster records as SUB_GF_NORMAL_MONSTER_SC's
    private void processExistedMonsters(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        int count = reader.reader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            readMonster(reader.reader);
        }
    }

    //拉霸: [u8 atOnce][i32 n] then n × [i32 startLayer 1..3][DropRec][i32 monsterType].
    //A spin that lands on a Jackpot item needs its SUB_S_JACKPOT_READY first, and every spin
    //needs the layers of SUB_S_INIT_PULLPAR.
    private void processStartPullpar(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        bool atOnce = memReader.ReadByte() != 0;
        int count = memReader.ReadInt32();
        List<PullparDropItem> items = new List<PullparDropItem>();
        for (int i = 0; i < count; ++i)
        {
            int startLayer = memReader.ReadInt32();
            DropItemSubType subType = (DropItemSubType)memReader.ReadByte();
            uint tagId = memReader.ReadUInt32();
            uint realCount = memReader.ReadUInt32();
            bool dropToTable = memReader.ReadByte() != 0;
            PullparDropItem item = new PullparDropItem(startLayer, DropItemSource.DropItemSource_Pullpar, subType, tagId, realCount, dropToTable);
            item.clientItemId = memReader.ReadUInt32();
            item.monsterType = memReader.ReadInt32();
            items.Add(item);
        }
        if (atOnce)
        {
            GameKernalObjects.s_pullpar.StartPullparAtOnce(items);
        }
        else
        {
            GameKernalObjects.s_pullpar.StartPullpar(items);
        }
    }

    //怪物死亡: [u32 objectId][u16 killer's chair][i32 n][n × DropRec]; the drops fall on the
    //killer's table only.
    private void processMonsterDead(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        uint objectId = memReader.ReadUInt32();
        int killerChair = memReader.ReadUInt16();
        List<DropItem> items = readDropItems(memReader);
        if (items.Count == 0 || !m_gameStatics.isLocalplayer(killerChair))
        {
            items = null;
        }
        MonsterBaseBehaviour_mono monster = GameKernalObjects.s_zombieRoulette.GetMonsterById(objectId);
        if (monster != null && MonsterManager.instance.IsBoss(monster.configItem.id))
        {
            GameKernalObjects.s_bossHintMgr.BossHint(BossHintManager.BossHint_E.BOSS_DIE, (MonsterType)monster.configItem.id);
        }
        GameKernalObjects.s_zombieRoulette.killNormalMonster(objectId, items);
    }

    //彩金池: [u64 handsel]
    private void processJackpotUpdate(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        m_gameStatics.handsel = reader.reader.ReadUInt64();
    }

    //升级: [u16 chair][u32 gameLevel (low 16 level, high 16 percent)][i32 exp]
    private void processLevelUp(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int chair = memReader.ReadUInt16();
        uint gameLevel = memReader.ReadUInt32();
        int exp = memReader.ReadInt32();
        m_gameStatics.getPlayerInfo(chair).levelup(gameLevel, exp);
        if (m_gameStatics.isLocalplayer(chair))
        {
            MiscGUITips.instance.ShowLevelUp();
        }
        else
        {
            MiscGUITips.instance.ShowTablePlayerLevelUp(GameKernalObjects.s_guiImplMgr.fundationUI.GetPlayPanelByChairID(chair));
        }
    }

    //经验: [u16 chair][i32 exp]
    private void processExp(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int chair = memReader.ReadUInt16();
        m_gameStatics.getPlayerInfo(chair).gameExp = memReader.ReadInt32();
    }

    //能量: [u16 chair][i32 heat]
    private void processHeat(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int chair = memReader.ReadUInt16();
        m_gameStatics.getPlayerInfo(chair).gameHeat = memReader.ReadInt32();
    }

    //同桌玩家代币: [u16 chair][i32 coins left][i32 coins played since the last sync]
    private void processTablePlayerBullet(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        PlayerInfo player = m_gameStatics.getPlayerInfo(memReader.ReadUInt16());
        player.bulletLeft = memReader.ReadInt32();
        player.lastSyncBullet = memReader.ReadInt32();
    }

    //聊天: [i32 channel][GBK 32 sender][GBK 512 content], as UserChatMessage reads it
    private void processChat(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        UserChatMessage message = new UserChatMessage();
        message.read(reader.reader);
        m_gameStatics.userChat(message);
    }

    //掉落: [i32 n][n × DropRec]; table drops fall at the next free spot, the others act at once
    private void processItemDrop(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        foreach (DropItem item in readDropItems(reader.reader))
        {
            if (item.dropToTable)
            {
                GameKernalObjects.s_dropProMgr.PlayRequest(item, Vector3.zero, true);
            }
            else
            {
                item.ActNoDrop();
            }
        }
        m_gameStatics.inventoryInfoChanged();
    }

    //抽奖结果: [i32 formulaId][u32 item type][i32 count]
    private void processLuckyDraw(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int formulaId = memReader.ReadInt32();
        uint retType = memReader.ReadUInt32();
        int retCount = memReader.ReadInt32();
        GameKernalObjects.s_guiImplMgr.m_cornucopiaView.onLuckyDrawResult(formulaId, retType, retCount);
    }

    //桌面上已有的掉落: [i32 n][n × (DropRec, f32 x, f32 y, f32 z)]
    private void processExistedDrops(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int count = memReader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            DropItem item = readDropItem(memReader);
            item.ActDrop(new Vector3(memReader.ReadSingle(), memReader.ReadSingle(), memReader.ReadSingle()));
        }
    }

    //桌面代币: [i32 n][n × i32 gift coin type][i32 m][m × (i32 coin type, f32 x, y, z, f32 rx, ry, rz)];
    //the pusher lays them when its arm is next at the back.
    private void processTableCoins(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int giftCount = memReader.ReadInt32();
        for (int i = 0; i < giftCount; ++i)
        {
            SyncRestoredBullet.Instance.AddGiftBulletFromServer(memReader.ReadInt32());
        }
        int infoCount = memReader.ReadInt32();
        for (int i = 0; i < infoCount; ++i)
        {
            BulletInfo info = new BulletInfo();
            info.bulletID = memReader.ReadInt32();
            info.posX = memReader.ReadSingle();
            info.posY = memReader.ReadSingle();
            info.posZ = memReader.ReadSingle();
            info.rotX = memReader.ReadSingle();
            info.rotY = memReader.ReadSingle();
            info.rotZ = memReader.ReadSingle();
            SyncRestoredBullet.Instance.AddBulletInfoFromServer(info);
        }
        GameKernalObjects.s_pusherStrike.WaitToInitGameCoin();
    }

    //初始桌面代币: the table coins as above, then [f32 seconds]; for those seconds the desktop is
    //initialised: the wheel holds its spins and the desktop-init sign shows.
    private void processInitGameCoin(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        processTableCoins(mainCmd, subCmd, reader);
        float time = reader.reader.ReadSingle();
        Com.IS_INIT_DESKTOP = true;
        MiscGUITips.instance.ShowDesktopInit(time);
        GameObject.Find(GameResourceDef.Name_startupGlobalObj).GetComponent<StartupEntryImpl_mono>().StartCoroutine("waitInitDesktopFinished", time);
    }

    //加代币: [i32 count]
    private void processIncBullet(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        m_gameStatics.getLocalPlayer().incBullet(reader.reader.ReadInt32());
    }

    //超级大炮: empty
    private void processCannonReady(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        SpecialEnergyManager.instance.PlayRequest(Weapon_E.SUPER_CANNON);
    }

    //本地玩家能量: [i32 heat]
    private void processCannonEnergy(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        m_gameStatics.getLocalPlayer().gameHeat = reader.reader.ReadInt32();
    }

    //大赢家: [i32 animal id 1..12][u32 bonus]; sent before the spin that lands on the Jackpot
    //item. The bonus game keeps the animal's index 0..11.
    private void processJackpotReady(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int id = memReader.ReadInt32();
        LoadHandselGame.InsertJackpot(id - 1, memReader.ReadUInt32());
    }

    //Boss掉币: [i32 coins][i32 coin type]
    private void processBossDropCoin(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int coins = memReader.ReadInt32();
        SmallGame_SkyFulOfGoldCoin.Start(coins, memReader.ReadInt32());
    }

    //Boss离开: [u32 boss objectId]; a boss still on the roulette goes without drops
    private void processBossLeave(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        uint objectId = reader.reader.ReadUInt32();
        MonsterManager.instance.BossState = BossState_E.NONE;
        GameKernalObjects.s_zombieRoulette.killNormalMonster(objectId, null);
        GameKernalObjects.s_pullpar.BossOverToReStartPupllpar();
    }

    //Boss来袭: [i32 boss type 100..104]; the game answers SUB_C_BOSS_READY when its wheel and
    //special energy are idle, and the boss comes as a monster of that type.
    private void processBossReady(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        MonsterManager.instance.BossType = (MonsterType)reader.reader.ReadInt32();
        MonsterManager.instance.BossState = BossState_E.READY;
        GameKernalObjects.s_pullpar.WaitToSendBossReady();
    }

    //Boss即将离开: [i32 boss type]
    private void processBossLeaveTip(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        GameKernalObjects.s_bossHintMgr.BossHint(BossHintManager.BossHint_E.BOSS_LEAVE, (MonsterType)reader.reader.ReadInt32());
    }

    private static uint[] readLayer(System.IO.BinaryReader memReader)
    {
        uint[] items = new uint[memReader.ReadInt32() * 2];
        for (int i = 0; i < items.Length; ++i)
        {
            items[i] = memReader.ReadUInt32();
        }
        return items;
    }

    //拉霸布局: for layers 1, 2, 3: [i32 n][n × (u32 rawType, u32 amount)], slot i at -i·360/n degrees
    private void processInitPullpar(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        uint[] firstLayer = readLayer(memReader);
        uint[] secondLayer = readLayer(memReader);
        uint[] thirdLayer = readLayer(memReader);
        GameKernalObjects.s_pullpar.Initialize(firstLayer, secondLayer, thirdLayer);
    }

    //服务器统计: [i32 betIn][i32 betOut][i32 coins left][i32 coins on the table]
    private void processGameInfo(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        m_gameStatics.DEBUG_betIn = memReader.ReadInt32();
        m_gameStatics.DEBUG_betOut = memReader.ReadInt32();
        m_gameStatics.DEBUG_bulletLeft = memReader.ReadInt32();
        m_gameStatics.DEBUG_bulletOnTable = memReader.ReadInt32();
    }

    //异常提示: empty
    private void processExceptionInfo(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        NoticeManager.instance.ShowBecarefulWindow();
    }

    //大赢家配置: [i32 n][n × i32], per animal [isPercent][type 1 gold, 2 lottery, 3 jackpot][value]
    private void processJackpotConfig(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int[] config = new int[memReader.ReadInt32()];
        for (int i = 0; i < config.Length; ++i)
        {
            config[i] = memReader.ReadInt32();
        }
        LoadHandselGame.s_handselCfg = config;
    }

    //首次进入: empty
    private void processFirstEnter(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        Com.FIRST_GAME = true;
        GameKernalObjects.s_guiImplMgr.CreatePlayGuide();
    }

    private static List<GiftBoxRecord> readGiftBoxRecords(System.IO.BinaryReader memReader)
    {
        List<GiftBoxRecord> records = new List<GiftBoxRecord>();
        int count = memReader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            GiftBoxRecord record = new GiftBoxRecord();
            record.m_id = memReader.ReadInt32();
            record.m_goldCoinCount = memReader.ReadInt32();
            record.m_getCount = memReader.ReadInt32();
            records.Add(record);
        }
        return records;
    }

    //结算: monster gift boxes [i32 n][n × (i32 id, i32 gold coins, i32 got)], wheel gift boxes
    //likewise, small games [i32 n][n × (i32 type, i32 count)], monsters killed likewise
    //(type, count), then [i32 coins returned][i32 gold won][i32 crystal won]
    private void processGameEnd(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        BalanceWindowBehaviour_mono balanceWindow = GameKernalObjects.s_guiImplMgr.m_balanceWindow;
        balanceWindow.SetMonsterGiftBoxRec(readGiftBoxRecords(memReader));
        balanceWindow.SetPullarGiftBoxRec(readGiftBoxRecords(memReader));
        List<SmallGameRecord> smallGames = new List<SmallGameRecord>();
        int count = memReader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            SmallGameRecord record = new SmallGameRecord();
            record.m_type = memReader.ReadInt32();
            record.m_getCount = memReader.ReadInt32();
            smallGames.Add(record);
        }
        balanceWindow.SetSmallGameRec(smallGames);
        List<MonsterRecord> monsters = new List<MonsterRecord>();
        count = memReader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            MonsterRecord record = new MonsterRecord();
            record.m_type = memReader.ReadInt32();
            record.m_getCount = memReader.ReadInt32();
            monsters.Add(record);
        }
        balanceWindow.SetMonsterRec(monsters);
        balanceWindow.SetBulletReturn(memReader.ReadInt32());
        balanceWindow.SetWinGoldCoin(memReader.ReadInt32());
        balanceWindow.SetWinCrystal(memReader.ReadInt32());
        BalanceWindowBehaviour_mono.BalanceState = Balance_E.BalReply;
        balanceWindow.show();
    }

    //宝石: [i32 red][i32 green][i32 blue]
    private void processFoxDiamonds(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int red = memReader.ReadInt32();
        int green = memReader.ReadInt32();
        int blue = memReader.ReadInt32();
        GameKernalObjects.s_guiImplMgr.m_quickColWindow.PlayerQuickCollectingChanged(red, green, blue);
    }

    //宝石合成奖励: [i32 bonus]
    private void processMixBonus(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        GameKernalObjects.s_guiImplMgr.m_quickColWindow.QuickCollectingBonus(reader.reader.ReadInt32());
    }

    //刮刮卡结果: [i32 grade][f32 factor][i32 bonus][i32 quans (1: coupons)][i32 animals matched]
    //[i32 aim animal][6 × i32 shown animals]
    private void processScratchResult(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int grade = memReader.ReadInt32();
        float factor = memReader.ReadSingle();
        int bonus = memReader.ReadInt32();
        int quans = memReader.ReadInt32();
        int numOfAnimal = memReader.ReadInt32();
        int aimAnimalId = memReader.ReadInt32();
        int[] showAnimalIds = new int[6];
        for (int i = 0; i < showAnimalIds.Length; ++i)
        {
            showAnimalIds[i] = memReader.ReadInt32();
        }
        LotteryTicketBehaviour_mono.instance.receiveMessageFromServers(grade, factor, bonus, quans, numOfAnimal, aimAnimalId, showAnimalIds);
        LotteryTicketBehaviour_mono.instance.receiveAfter();
    }

    //刮刮卡配置: [7 × i32 bonus of grades 1..7][i32 n][n × (i32 grade, i32 m, m × i32 animal)]
    //[i32 k][k × f32 factor]
    private void processScratchConfig(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        Dictionary<int, int> bonusGrade = new Dictionary<int, int>();
        for (int grade = 1; grade <= 7; ++grade)
        {
            bonusGrade.Add(grade, memReader.ReadInt32());
        }
        Dictionary<int, List<int>> animals = new Dictionary<int, List<int>>();
        int count = memReader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            int key = memReader.ReadInt32();
            List<int> ids = new List<int>();
            int idCount = memReader.ReadInt32();
            for (int j = 0; j < idCount; ++j)
            {
                ids.Add(memReader.ReadInt32());
            }
            animals.Add(key, ids);
        }
        List<float> factors = new List<float>();
        count = memReader.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            factors.Add(memReader.ReadSingle());
        }
        LotteryTicketBehaviour_mono.instance.createScrollDetail(bonusGrade, animals, factors);
    }

    //刮刮卡开关: [i32 toggle 0 close, 1 open]
    private void processScratchEnabled(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        LotteryTicketBehaviour_mono.instance.getLotteryToggle(reader.reader.ReadInt32());
    }

    //刮刮卡断线奖励: [i32 bonus][i32 isCrystal]
    private void processScratchRestore(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int bonus = memReader.ReadInt32();
        LotteryTicketBehaviour_mono.instance.lotteryAgainLink(bonus, memReader.ReadInt32());
    }

    //升级礼包: [i32 gold]
    private void processLevelUpPresent(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        MiscGUITips.instance.ShowLevelupPresentTips(reader.reader.ReadInt32());
    }

    //彩金自动补充: [i32 gold]
    private void processJackpotAutoFill(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        MiscGUITips.instance.ShowAddJackpotTips(reader.reader.ReadInt32());
    }

    //网络状态: empty, the answer to a sync; the time since the last sync is the latency
    private void processNetworkState(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        float latency = Time.realtimeSinceStartup - m_gameStatics.LastSendMsgTime;
        GameKernalObjects.s_guiImplMgr.fundationUI.SetNetworkSignal(GameLogicUtil.computeNetworkState(latency));
    }

    //合成元素: [i32 green][i32 blue][i32 red][i32 yellow][i32 chip10][i32 chip50][i32 chip100]
    private void processSyntheProps(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        int green = memReader.ReadInt32();
        int blue = memReader.ReadInt32();
        int red = memReader.ReadInt32();
        int yellow = memReader.ReadInt32();
        int chip10 = memReader.ReadInt32();
        int chip50 = memReader.ReadInt32();
        int chip100 = memReader.ReadInt32();
        m_gameStatics.getLocalPlayer().SetSyntheElements(green, blue, red, yellow, chip10, chip50, chip100);
    }

    //合成成功: [i32 item id]
    private void processSyntheSuccess(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        GameKernalObjects.s_guiImplMgr.m_cornucopiaView.m_synthePanel.ShowSyntheSuccess(reader.reader.ReadInt32());
    }

    //体验房限购: [i32 max coins][i32 bought today]
    private void processNoviceLimit(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;
        m_gameStatics.NotiveBulletMax = memReader.ReadInt32();
        m_gameStatics.CurNotiveBullet = memReader.ReadInt32();
        NoticeManager.instance.SetNoviceBulletLimitMax(m_gameStatics.NotiveBulletMax);
    }

    //能量系数: [f32 factor]
    private void processCannonEnergyFactor(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        m_gameStatics.CannonEnergyFactor = reader.reader.ReadSingle();
    }
}
