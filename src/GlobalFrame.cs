/*
 * Declares the IPC and game-frame command numbers and the payload types that go with them. Command
 * numbers work in pairs: the socket, config, user and control main commands each number their subs
 * from 1, and the SUB_GF values reuse numbers such as 100, so a sub value only has meaning
 * alongside its main value. The IIPCPackage classes decode fixed binary layouts in readFrom,
 * skipping gap bytes before wider fields. IPC_UserScore reads its own leading fields and then
 * passes the same package to GlobalDef.tagUserScore for the rest. The other classes only hold
 * fields.
 */
using UnityEngine;

public class GlobalFrame
{
    public const ushort GS_FREE = 0x00;			    	//空闲状态
    public const ushort GS_PLAYING = 100;				//游戏状态

    //接口命令
    public const ushort IPC_MAIN_SOCKET = 1;					//网络接口数据
    /// <summary>
    /// IPC_MAIN_SOCKET and IPC_SUB_SOCKET_SEND are both 1. A sub value is read together with its
    /// main value, so the repeated number is not a clash.
    /// </summary>
    public const ushort IPC_SUB_SOCKET_SEND = 1;					//网络接口数据
    public const ushort IPC_SUB_SOCKET_RECV = 2;					//网络接口数据

    //配置命令
    public const ushort IPC_MAIN_CONFIG = 2;					//配置命令
    public const ushort IPC_SUB_SERVER_INFO = 1;					//房间信息
    public const ushort IPC_SUB_COLUMN_INFO = 2;					//列表信息

    //用户信息
    public const ushort IPC_MAIN_USER = 3;					//用户命令
    public const ushort IPC_SUB_USER_COME = 1;					//用户信息
    public const ushort IPC_SUB_USER_STATUS = 2;					//用户状态
    public const ushort IPC_SUB_USER_SCORE = 3;					//用户分数
    public const ushort IPC_SUB_GAME_START = 4;					//游戏开始
    public const ushort IPC_SUB_GAME_FINISH = 5;					//游戏结束
    public const ushort IPC_SUB_UPLOAD_FACE = 6;					//上传头像
    public const ushort IPC_SUB_DOWNLOAD_FACE = 7;					//下载头像
    public const ushort IPC_SUB_FRAME_MESSAGE = 8;					//消息信息
    public const ushort IPC_SUB_UPDATE_EXP = 9;                     //经验等级更新
    public const ushort IPC_SUB_SEND_USER_RANK = 10;                //等级的排名


    //系统命令
    public const ushort IPC_MAIN_CONTROL = 4;					//框架控制
    public const ushort IPC_SUB_START_FINISH = 1;					//启动完成
    public const ushort IPC_SUB_CLOSE_FRAME = 2;					//关闭框架
    public const ushort IPC_SUB_JOIN_IN_GAME = 3;					//加入游戏

    /// <summary>
    /// Both the main and the sub value are 0xFFFF (65535), the top of the ushort range and far
    /// above the main numbers 1 to 4 used above.
    /// </summary>
    public const ushort IPC_UNITY_TRANSFER = 0xFFFF;
    public const ushort IPC_SUB_UNITY_INITIALIZED = 0xFFFF;


    //游戏命令
    public const ushort MDM_GF_GAME = 100;					//游戏命令
    public const ushort MDM_GF_FRAME = 101;					//框架命令

    //游戏命令
    public const ushort SUB_GF_INTO = 1;					//游戏场景
    public const ushort SUB_GF_USER_READY = 2;					//用户同意
    public const ushort SUB_GF_LOOKON_CONTROL = 3;					//旁观控制
    public const ushort SUB_GF_KICK_TABLE_USER = 4;					//踢出用户
    public const ushort SUB_GF_USER_COMPLAIN = 5;                   //用户投诉
    public const ushort SUB_GF_AWARD_AMOUNT = 6;                    //奖励信息
    public const ushort SUB_GF_USER_OFFLINE = 7;					//用户断线

    //框架命令
    public const ushort SUB_GF_OPTION = 100;					//游戏配置
    public const ushort SUB_GF_SCENE = 101;					//场景设置
    public const ushort SUB_GF_USER_CHAT = 200;					//用户聊天
    public const ushort SUB_GF_MESSAGE = 300;					//系统消息
    public const ushort SUB_GF_GIFT = 400;					//用户赠送
    public const ushort SUB_GF_GLOBAL_CHAT = 401;					//全局聊天

    //系统消息
    public const ushort SMT_INFO = 0x0001;					//信息消息
    public const ushort SMT_EJECT = 0x0002;					//弹出消息
    public const ushort SMT_GLOBAL = 0x0004;					//全局消息
    public const ushort SMT_CLOSE_GAME = 0x1000;					//中断游戏

    public const ushort SMT_EJECT_IE = 0x2000;                  //用浏览器弹出消息
    //////////////////////////////////////////////////////////////////////////

    public class IPC_SocketPacakge
    {
        GlobalDef.CMD_Command Command;//基础结构
        byte[] cbBuffer;//数据缓冲
    }

    public class IPC_GF_ServerInfo : IIPCPackage
    {
        public uint dwUserID;//用户标识
        public ushort wTableID;//桌子号码
        public ushort wChairID;//椅子位置
        public ushort wKindID;//名称索引
        public ushort wServerID;//房间索引
        public ushort wGameGenre;//游戏类型
        public ushort wChairCount;//椅子数目
        public byte cbHideUserInfo;//隐藏信息
        public uint dwVideoAddr;//视频地址

        public string szKindName;//名称索引
        public string szServerName;//房间名称


        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd, ushort ipcSubCmd)
        {
            return null;
        }

        /// <summary>
        /// Reads 4 + 6 × 2 = 16 bytes of IDs and then the one-byte cbHideUserInfo. Skipping 3 bytes
        /// brings the offset to 20, so dwVideoAddr starts on a 4-byte boundary. The two names
        /// follow as fixed-width strings of KIND_LEN and SERVER_LEN.
        /// </summary>
        public void readFrom(IPCPackageReader reader)
        {
            var binaryReader = reader.reader;
            dwUserID = binaryReader.ReadUInt32();
            wTableID = binaryReader.ReadUInt16();
            wChairID = binaryReader.ReadUInt16();
            wKindID = binaryReader.ReadUInt16();
            wServerID = binaryReader.ReadUInt16();
            wGameGenre = binaryReader.ReadUInt16();
            wChairCount = binaryReader.ReadUInt16();
            cbHideUserInfo = binaryReader.ReadByte();
            binaryReader.BaseStream.Position += 3;
            dwVideoAddr = binaryReader.ReadUInt32();
            szKindName = MemoryUtil.readString(binaryReader, GlobalDef.KIND_LEN);
            szServerName = MemoryUtil.readString(binaryReader, GlobalDef.SERVER_LEN);
        }

        public override string ToString()
        {
            return string.Format("[IPC_GF_ServerInfo] userid:{0}, tableid:{1}, chairid:{2}, kindid:{3}, serverid:{4}, gameGenre:{5}, chaircount:{6}, hideuserinfo:{7}, kindname:{8}, servername:{9}", dwUserID, wTableID, wChairID, wKindID, wServerID, wGameGenre, wChairCount, cbHideUserInfo, szKindName, szServerName);
        }
    }

    public class IPC_UserFace
    {
        public uint dwUserID;//用户标识
        public uint dwFaceSize;//图片大小
        public byte[] FaceData;//图片数据
    }

    public class IPC_UserStatus : IIPCPackage
    {
        public uint dwUserID;//用户标识
        public ushort wNetDelay;//用户延时
        public byte cbUserStatus;//用户状态

        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd, ushort ipcSubCmd)
        {
            return null;
        }

        /// <summary>
        /// Reads 4 + 2 + 1 = 7 bytes with no trailing skip, so nothing after cbUserStatus is
        /// consumed.
        /// </summary>
        public void readFrom(IPCPackageReader reader)
        {
            var binaryReader = reader.reader;
            dwUserID = binaryReader.ReadUInt32();
            wNetDelay = binaryReader.ReadUInt16();
            cbUserStatus = binaryReader.ReadByte();
        }
    }

    public class IPC_UserScore : IIPCPackage
    {
        public uint dwUserID;//用户标识

        /// <summary>
        /// Null until readFrom runs.
        /// </summary>
        public GlobalDef.tagUserScore UserScore;

        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd, ushort ipcSubCmd)
        {
            return null;
        }

        /// <summary>
        /// Reads dwUserID and drops the following Int32, 8 bytes in all, then gives the same
        /// package to tagUserScore.readFrom to continue from there. UserScore is replaced by a new
        /// object on every call.
        /// </summary>
        public void readFrom(IPCPackageReader pkg)
        {
            UserScore = new GlobalDef.tagUserScore();

            var reader = pkg.reader;
            dwUserID = reader.ReadUInt32();
            reader.ReadInt32();
            UserScore.readFrom(pkg);
        }

        /// <summary>
        /// Calls UserScore.ToString directly, so it throws NullReferenceException if readFrom has
        /// not run yet.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[dwUserID={0}, UserScore={1}]", dwUserID, UserScore.ToString());
        }
    }

    public class IPC_UpdateUserExp : IIPCPackage
    {
        public ushort wChairID;//椅子位置
        public uint dwGameLevel;//游戏等级


        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd, ushort ipcSubCmd)
        {
            return null;
        }

        /// <summary>
        /// The Int16 read and dropped after wChairID moves the offset from 2 to 4, so dwGameLevel
        /// is read on a 4-byte boundary.
        /// </summary>
        public void readFrom(IPCPackageReader pkg)
        {
            var reader = pkg.reader;
            wChairID = reader.ReadUInt16();
            reader.ReadInt16();
            dwGameLevel = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return string.Format("[wChairID={0}, dwGameLevel={1}]", wChairID, dwGameLevel);
        }
    }

    public class IPC_JoinInGame
    {
        public ushort wTableID;//桌子号码
        public ushort wChairID;//椅子位置
    }

    // 请求回复
    public class CMD_GF_Info//SUB_GF_INFO
    {
        public byte bAllowLookon;//允许旁观
    }

    //游戏选项
    public class CMD_GF_Option//SUB_GF_OPTION
    {
        public byte bGameStatus;//游戏状态
        public byte bAllowLookon;//允许旁观
    }

    //旁观控制
    public class CMD_GF_LookonControl//SUB_GF_LOOKON_CONTROL
    {
        public uint dwUserID;//用户标识
        public byte bAllowLookon;//允许旁观
    }

    //踢出用户
    public class CMD_GF_KickTableUser//SUB_GF_KICK_TABLE_USER
    {
        public uint dwUserID;//用户标识
    }

    //用户聊天
    public class CMD_GF_UserChat//SUB_GF_USER_CHAT
    {
        //属性资料
        public ushort wChatLength;//信息长度
        public uint crFontColor;//信息颜色
        public uint dwSendUserID;//发送用户
        public uint dwTargetUserID;//目标用户 如果为0则表示所有人可见，否则为私聊

        public string szChatMessage;
    }

    //用户赠送
    public class CMD_GF_Gift//SUB_GF_GIFT
    {
        //属性资料
        public uint dwSendUserID;			    //赠送用户
        public uint dwRcvUserID;			    //接受用户
        public ushort wGiftID;			        //成语ID
    }

    //用户赠送
    public class CMD_GF_GiftNotify//SMT_GIFT_NOTIFY
    {
        public uint dwSendUserID;			    //赠送用户
        public uint dwRcvUserID;			    //接受用户
        public ushort wGiftID;			        //成语ID
    }

    //用户断线
    public class CMD_GF_OffLine//SUB_GF_USER_OFFLINE
    {
        public ushort wUserChairID;		        //椅子号
        public bool bOffLineFlag;	        //断线标志
        public uint dwCountDownTime;		    //倒计时
    }

    //全局聊天
    public class CMD_GF_GlobalChat//SUB_GF_GLOBAL_CHAT
    {
        public ushort wMessageType;		        //信息类型
        public ushort wChatLength;		        //信息长度
        public uint crFontColor;		        //信息颜色
        public string szSendUserNickName;       //发送用户名
        public string szChatMessage;	        //聊天消息	
    }

    //系统消息
    public class CMD_GF_Message//SUB_GF_MESSAGE
    {
        public ushort wMessageType;			    //消息类型
        public ushort wMessageLength;		    //消息长度
        public string szContent;			    //消息内容
    }
}
