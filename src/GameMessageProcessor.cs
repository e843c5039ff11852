/*
 * Routes incoming IPC messages by main command to processors that share one GameStatics object.
 * Each processor fills m_processTable in init() with handlers keyed by sub-command. The config
 * processor reads a server-info record and stores it on GameStatics, and the control processor
 * registers no handler. The socket processor unwraps SOCKET_RECV packets: it reads a two-byte
 * target id and a two-byte inner sub-command, then hands the same reader to the game or frame
 * sub-processor chosen by that id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using static GlobalFrame;

#region game's IPC process.
public class GameMessageProcessor : RemoteMessageProcessor
{
    protected GameStatics m_gameStatics;

    public GameMessageProcessor(int mainCmd, GameStatics gameStatics)
        : base(mainCmd)
    {
        m_gameStatics = gameStatics;
    }
}

public class IPCConfigProcessor : GameMessageProcessor
{
    public IPCConfigProcessor(GameStatics gameStatics)
        : base(IPC_MAIN_CONFIG, gameStatics)
    { }

    protected override void init()
    {
        m_processTable.Add(IPC_SUB_SERVER_INFO, processServerInfo);
    }

    private void processServerInfo(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("MAIN_CONFIG, SERVER_INFO recieved.");
        IPC_GF_ServerInfo serverInfo = new IPC_GF_ServerInfo();
        serverInfo.readFrom(reader);
        DebugMsg.instance.appendMessage(serverInfo.ToString());
        // Replaces any server info stored earlier on the shared GameStatics.
        m_gameStatics.serverInfo = serverInfo;
    }
}

public class IPCControlProcessor : GameMessageProcessor
{
    public IPCControlProcessor(GameStatics gameStatics)
        : base(IPC_MAIN_CONTROL, gameStatics)
    { }

    protected override void init()
    {
    }
}

#region IPCSocketProcessor
/// <summary>
/// IPCSocketProcessor是外部程序用于游戏通讯的接口（I-P-C <==> 进程-间-通讯）。
/// 负责解释进程间发出的命令（SOCKET_RECV）与实际处理函数(GameSocketProcessor, FrameSocketProcessor),
/// 并转交相应进程处理。
/// </summary>
public class IPCSocketProcessor : GameMessageProcessor
{
    /// <summary>
    /// Keyed by the target id read from each SOCKET_RECV packet and filled in the constructor with
    /// the game and frame processors.
    /// </summary>
    protected Dictionary<ushort, RemoteMessageProcessor> m_subProcessor;

    public IPCSocketProcessor(GameStatics gameStatics)
        : base(IPC_MAIN_SOCKET, gameStatics)
    {
        m_subProcessor = new Dictionary<ushort,RemoteMessageProcessor>();
        m_subProcessor.Add(MDM_GF_GAME, new SocketGameProcessor(m_gameStatics));
        m_subProcessor.Add(MDM_GF_FRAME, new SocketFrameProcessor(m_gameStatics));
    }

    protected override void init()
    {
        m_processTable.Add(IPC_SUB_SOCKET_RECV, processSocketRecv);
    }

    /// <summary>
    /// <para>处理来自SOCKET的数据（SOCKET_RECV）。</para>
    /// <para>IPCSocketProcessor只是用来负责分配子进程。</para>
    /// </summary>
    private void processSocketRecv(ushort mainCmd, ushort subCmd, IPCPackageReader pkgReader)
    {
        // Both ushort reads below consume bytes from the shared reader, so the sub-processor
        // receives it positioned at the inner payload.
        BinaryReader reader = pkgReader.reader;       // 获取数据包读取器。
        ushort subProcessorId = reader.ReadUInt16();    // (2byte) 此数据包的目标子进程id。
        ushort dataSubSubCmd = reader.ReadUInt16();     // (2byte) SOCKET_RECV收到的数据包的子命令。

        // An id with no entry is logged and the rest of the packet is dropped unread.
        if (!m_subProcessor.ContainsKey(subProcessorId))
        {
            DebugMsg.instance.appendMessage(String.Format(
                "Error$> IPCSocketProcessor.processSocketRecv(): "
                + "sub command{0} has no entry in processor-table.", dataSubSubCmd));
            return;
        }
        // A key added with a null processor is skipped by the check below.
        RemoteMessageProcessor processor = m_subProcessor[subProcessorId];
        if (processor != null)
        {
            // subProcessorId is passed as the main command, so the sub-processor routes on its own ID.
            processor.process(subProcessorId, dataSubSubCmd, pkgReader);
        }
    }
}
#endregion
#endregion
