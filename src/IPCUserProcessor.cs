/*
 * Turns user-related messages under main command 3 into changes to the player records held by
 * GameStatics. Each sub-command is mapped to a handler in m_processTable. Each handler that
 * carries data reads its payload struct from the reader before acting on it. An arrival registers
 * a player, and a status change either updates a player, removes them, or quits the game when the
 * local seat drops below ready. Score and experience updates patch an existing PlayerInfo, and
 * several sub-commands are only logged with their payloads left unread.
 */
using static GlobalDef;


public class IPCUserProcessor : GameMessageProcessor
{
    /// <summary>
    /// Main command passed to the base constructor; the sub-command constants below key the handler
    /// table.
    /// </summary>
    private const ushort IPC_MAIN_USER = 3;

    private const ushort IPC_SUB_USER_COME = 1;
    private const ushort IPC_SUB_USER_STATUS = 2;
    private const ushort IPC_SUB_USER_SCORE = 3;
    private const ushort IPC_SUB_GAME_START = 4;
    private const ushort IPC_SUB_GAME_FINISH = 5;
    private const ushort IPC_SUB_DOWNLOAD_FACE = 7;
    private const ushort IPC_SUB_FRAME_MESSAGE = 8;
    private const ushort IPC_SUB_UPDATE_EXP = 9;
    private const ushort IPC_SUB_SEND_USER_RANK = 10;

    /// <summary>
    /// Status threshold: a user status below this value is handled as leaving, and a value at or
    /// above it is applied as a normal status update.
    /// </summary>
    private const byte US_READY = 2;

    public IPCUserProcessor(GameStatics gameStatics)
        : base(IPC_MAIN_USER, gameStatics)
    {

    }

    /// <summary>
    /// Registers one handler per sub-command; every handler shares the (mainCmd, subCmd, reader)
    /// signature so it can be stored in the table under its sub-command value.
    /// </summary>
    protected override void init()
    {
        m_processTable.Add(IPC_SUB_USER_COME, processUserCome);
        m_processTable.Add(IPC_SUB_USER_STATUS, processUserStatus);
        m_processTable.Add(IPC_SUB_USER_SCORE, processUserScore);
		m_processTable.Add(IPC_SUB_GAME_START, processGameStart);
        m_processTable.Add(IPC_SUB_GAME_FINISH, processGameFinish);
        m_processTable.Add(IPC_SUB_DOWNLOAD_FACE, processDownloadFace);
        m_processTable.Add(IPC_SUB_FRAME_MESSAGE, processFrameMessage);
        m_processTable.Add(IPC_SUB_UPDATE_EXP, processUpdateExp);
        m_processTable.Add(IPC_SUB_SEND_USER_RANK, processSendUserRank);
    }

    //用户进入
    private void processUserCome(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("IPC_MAIN_USER, SUB_USER_COME recieved");
        UnityEngine.Debug.Log("IPC_MAIN_USER, SUB_USER_COME recieved");
        GlobalDef.tagUserData tagUserData = new GlobalDef.tagUserData();
        // The payload is decoded into the user struct before logging, so the log shows the
        // received name, chair and balances.
        tagUserData.readFrom(reader);
        DebugMsg.instance.appendMessage(string.Format("UserCome, name:{0}, chair:{1}, coin:{2}, crystal:{3}",
            tagUserData.szName, tagUserData.wChairID, tagUserData.lGoldCoin, tagUserData.lCrystal));
        Com.Assert(tagUserData != null, "useData == null processUserCome");

        // Hands the decoded user to GameStatics; the status and score handlers later look players
        // up there by user ID, and the experience handler by chair.
        m_gameStatics.playerEnter(tagUserData);
    }

    //用户状态
    private void processUserStatus(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("IPC_MAIN_USER, IPC_SUB_USER_STATUS recieved");
        GlobalFrame.IPC_UserStatus userStatus = new GlobalFrame.IPC_UserStatus();
        userStatus.readFrom(reader);


        // Unknown user IDs are ignored, so a status for a user who was never registered changes
        // nothing.
        PlayerInfo info = m_gameStatics.getPlayerInfoByUserID(userStatus.dwUserID);
        if (info != null)
        {
            // For example, status 0 or 1 removes the user, while status 2 or higher is copied into
            // the existing record.
            if (userStatus.cbUserStatus < US_READY)
            {
                // When the leaving user sits in the local player's chair, the whole game is exited
                // instead of just freeing the seat.
                if (info.chairid == m_gameStatics.mechairID)
                {
                    GameLogicUtil.QuitGame(true);
                }
                else
                {
                    m_gameStatics.playerLeave(info.chairid);
                }
            }
            else
            {
                info.updateStatus(userStatus);
            }
        }
    }

    private void processUserScore(ushort mainCmd, ushort subCmd, IPCPackageReader pkg)
    {
        GlobalFrame.IPC_UserScore userScore = new GlobalFrame.IPC_UserScore();
        userScore.readFrom(pkg);
        DebugMsg.instance.appendMessage(string.Format("IPC_MAIN_USER, IPC_SUB_USER_SCORE recieved : {0}", userScore.ToString()));

        // Score updates are matched by user ID; an unknown ID skips the record update.
        PlayerInfo playInfo = m_gameStatics.getPlayerInfoByUserID(userScore.dwUserID);
        if (playInfo != null)
			playInfo.updateUserScore(userScore.UserScore);
        // Only a change to the local player's own score is forwarded to the native wrapper, as
        // gold, K-coin and crystal values.
        if (m_gameStatics.getLocalPlayer() == playInfo)
        {
            DllWrapper.ICOnUserInfoChanged(userScore.UserScore.lGoldCoin, userScore.UserScore.dKCoin, userScore.UserScore.lCrystal);
        }

    }

    private void processGameStart(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        // Game start, finish, face download, frame message and rank messages are only logged;
        // their payloads are not read.
        DebugMsg.instance.appendMessage("IPC_MAIN_USER, IPC_SUB_GAME_START recieved");
    }

    private void processGameFinish(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
            DebugMsg.instance.appendMessage("IPC_MAIN_USER, IPC_SUB_GAME_FINISH recieved");
    }

	//用户头像
    private void processDownloadFace(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
			DebugMsg.instance.appendMessage("IPC_MAIN_USER, IPC_SUB_DOWNLOAD_FACE recieved");
    }

    private void processFrameMessage(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("IPC_MAIN_USER, IPC_SUB_FRAME_MESSAGE recieved");
    }

    private void processUpdateExp(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        GlobalFrame.IPC_UpdateUserExp updateExp = new GlobalFrame.IPC_UpdateUserExp();
        updateExp.readFrom(reader);
        DebugMsg.instance.appendMessage(string.Format("IPC_MAIN_USER, IPC_SUB_UPDATE_EXP recieved : {0}", updateExp.ToString()));

        // Unlike status and score, experience updates are matched by chair ID; only the level is
        // copied, and a missing player is skipped.
        PlayerInfo player = m_gameStatics.getPlayerInfo(updateExp.wChairID);
        if (player != null)
        {
            player.gameLevel = updateExp.dwGameLevel;
        }
    }

    private void processSendUserRank(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        DebugMsg.instance.appendMessage("IPC_MAIN_USER, SUB_SEND_USER_RANK: userrank recieved.");
    }

}
