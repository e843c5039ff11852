/*
 * Handles frame-level messages under main command 101, mostly by logging, with two handlers that
 * read payloads. The scene message fills GameStatics with table settings and per-chair bullet and
 * experience values, then marks the scene as received. It then initializes the bag view and pushes
 * the local player's balances to the native wrapper. The system message decodes a typed text and,
 * depending on its flag bits, sends it to the chat module or shows the update window.
 */
using static GlobalDef;


public class SocketFrameProcessor : GameMessageProcessor
{
    private const ushort MDM_GF_FRAME = 101;

    private const ushort SUB_GF_OPTION = 100;
    private const ushort SUB_GF_SCENE = 101;
    private const ushort SUB_GF_LOOKON_CONTROL = 3;
    private const ushort SUB_GF_USER_CHAT = 200;
    private const ushort SUB_GF_MESSAGE = 300;
    private const ushort SUB_GF_GLOBAL_CHAT = 401;
    private const ushort SUB_GF_GIFT = 400;

    /// <summary>
    /// Number of chair slots the scene payload describes, whether or not each one is occupied.
    /// </summary>
    private const int GAME_PLAYER = 4;

    /// <summary>
    /// Bit flags tested in the system message type; both may be set in one message.
    /// </summary>
    private const uint SMT_CHAT = 1;
    private const uint SMT_RESTART = 2;

    public SocketFrameProcessor(GameStatics gameStatics)
        : base(MDM_GF_FRAME, gameStatics)
    {

    }
    
    protected override void init()
    {
		m_processTable.Add(SUB_GF_OPTION, processOption);
        m_processTable.Add(SUB_GF_SCENE, processScene);
        m_processTable.Add(SUB_GF_LOOKON_CONTROL, processLookonControl);
        m_processTable.Add(SUB_GF_USER_CHAT, processUserChat);
        m_processTable.Add(SUB_GF_MESSAGE, processMessage);
        m_processTable.Add(SUB_GF_GLOBAL_CHAT, processGlobalChat);
        m_processTable.Add(SUB_GF_GIFT,processGift);
    }

    //游戏配置
    private void processOption(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_OPTION recieved");
    }

    //游戏状态
    private void processScene(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_SCENE recieved");
UnityEngine.Debug.Log("MDM_GF_FRAME, SUB_GF_SCENE recieved"); 
        // Fields are read in a fixed order from the shared BinaryReader, so adding, removing or
        // reordering a read shifts every value after it.
        System.IO.BinaryReader memReader = reader.reader;
        m_gameStatics.cellScore = (int)memReader.ReadUInt32();
        // Revenue arrives as an integer in thousandths; for example, 50 becomes 0.05.
        m_gameStatics.revenue = (float)memReader.ReadInt32() / 1000.0f;
        m_gameStatics.handsel = memReader.ReadUInt64();
        m_gameStatics.bulletMinType = memReader.ReadSByte();
        m_gameStatics.gameStatus = memReader.ReadUInt32();
        m_gameStatics.maxCoins = memReader.ReadInt32();
        DebugMsg.instance.appendMessage(string.Format("cellscore:{0}, revenue:{1}, gamestatus:{2}, handsel:{3}",
            m_gameStatics.cellScore, m_gameStatics.revenue, m_gameStatics.gameStatus, m_gameStatics.handsel));

        for (int i = 0; i < GAME_PLAYER; ++i)
        {
            // Each chair begins with a presence byte, and only a value of 1 is followed by two
            // 32-bit values. An empty chair therefore takes one byte and an occupied one nine.
            bool playerExist = (memReader.ReadSByte() == 1);
            if (!playerExist)
                continue;
            PlayerInfo player = m_gameStatics.getPlayerInfo(i);
            player.bulletLeft = memReader.ReadInt32();
            player.gameExp = memReader.ReadInt32();
            DebugMsg.instance.appendMessage(string.Format("chairid:{0}, bulletLeft:{1}, GameExp:{2}", i, player.bulletLeft, player.gameExp));
        }
        // Set once all chair data has been read, before the local player's data is used below.
        m_gameStatics.sceneRecieved = true;

        GlobalDef.tagUserData userData = m_gameStatics.getLocalPlayer().userData;
        // The bag view is initialized with the cell score just read from the scene, which is why
        // this step comes after the field reads.
        BagViewDllInterface.instance.initDll(m_gameStatics.cellScore, userData.dwUserID);
        DllWrapper.ICOnUserInfoChanged(userData.lGoldCoin, userData.dbKCoin, userData.lCrystal);
    }

    //旁观命令
    private void processLookonControl(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_LOOKON_CONTROL recieved");
    }

    //用户聊天
    private void processUserChat(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_USER_CHAT recieved");
    }

    //系统消息
    private void processMessage(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        System.IO.BinaryReader memReader = reader.reader;

        // The header is two 16-bit values, the type and then the text length, followed by the text
        // read through MemoryUtil with that length.
        uint wMessageType = memReader.ReadUInt16();
        int nMessageLength = memReader.ReadUInt16();
        string nMessage = MemoryUtil.readString(memReader, nMessageLength);
        // Flags are checked independently; for example, type 3 adds the text to chat and also
        // shows the update window, while type 0 only logs.
        if (0 < (wMessageType & SMT_CHAT))
        {
            GameKernalObjects.s_guiImplMgr.m_chatModule.addText(nMessage);
        }
        if ((wMessageType & SMT_RESTART) > 0)
        {
            NoticeManager.instance.ShowUpdateWindw();
        }

        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_MESSAGE recieved");
    }

    //全局聊天
    private void processGlobalChat(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_GLOBAL_CHAT recieved");
    }

    //礼物消息
    private void processGift(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MDM_GF_FRAME, SUB_GF_GIFT recieved");
    }
}
