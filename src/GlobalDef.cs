/*
 * Collects the constants and record types shared by the network and IPC code: length limits,
 * ports, buffer sizes, status and type codes, and classes mirroring wire headers and user records.
 * Only tagUserScore and tagUserData decode data. Their readFrom methods walk an IPCPackageReader's
 * binary reader field by field in a fixed order, skipping gap bytes so each wider field is read at
 * the offset the sender's layout uses. Several length constants here feed those reads and the
 * string reads in GlobalFrame, so they shape parsing as well as recording sizes. The remaining
 * types only declare fields or values.
 */
using UnityEngine;
using System.Net.Sockets;
using System;
using LitJson;
public class GlobalDef
{
    //网络常量
    public const ushort MAX_CHAIR           = 100;					    //最大人数
    public const ushort MAX_ANDROID         = 256;						//最大机器人数
    public const ushort MAX_CHAIR_NORMAL    = 8;						//常规人数
    public const ushort MAX_CHAT_LEN        = 512;						//聊天长度

    public const ushort MAX_MESSAGE_LEN     = 512;						//会话长度
    /// <summary>
    /// unchecked is required because casting the constant -1 to ushort is otherwise a compile
    /// error. The wrap gives 65535 (0xFFFF), the top of the ushort range, and INVALUD_CHAIR below
    /// uses the same value.
    /// </summary>
    public const ushort INVALID_TABLE       = unchecked((ushort)(-1));				//无效桌子
    public const ushort INVALUD_CHAIR       = unchecked((ushort)(-1));				//无效椅子

    public const string MAIN_DLG_CLASSNAME  = "LK78GamePlaza";			//主框类名

    //端口宏定义
    public const ushort PORT_VIDEO_SERVER = 7600;					//视频端口
    public const ushort PORT_LOGON_SERVER = 9000;					//登录端口
    public const ushort PORT_CENTER_SERVER = 9010;					//中心端口
    public const ushort PORT_ALLOCATE_SERVER_OUT = 9020;				//对外分配
    public const ushort PORT_ALLOCATE_SERVER_IN = 9021;             //对内分配
    public const ushort PORT_CHAT_SERVER = 9020;					//聊天服务器

    //版本信息
    public const ushort SOCKET_VER = 65;							//网络版本
    public const ushort SOCKET_PACKAGE = 2046;						//连达数据包
    /// <summary>
    /// Works out to 2046 + 16 = 2062 bytes and is computed from SOCKET_PACKAGE, so changing the
    /// package size moves the buffer with it. The sum must stay within the ushort range or the
    /// constant fails to compile.
    /// </summary>
    public const ushort SOCKET_BUFFER = (SOCKET_PACKAGE + 16);		//网络缓存

    //socket命令
    public const ushort MDM_KN_COMMAND      = 0;                    //内核命令
    public const ushort SUB_KN_DETECT_SOCKET = 1;                   //检测命令

    //IPC版本
    public const ushort IPC_VER = 1;								//IPC版本
    public const ushort IPC_IDENTIFIER = 1;							//标识定义

    //IPC 结构
    public const ushort IPC_PACKAGE = 4096;						//IPC包长度
    /// <summary>
    /// Works out to 4096 + 8 = 4104 bytes, and the 8 extra bytes equal the four ushort fields of
    /// IPC_Head (4 × 2).
    /// </summary>
    public const ushort IPC_BUFFER = (IPC_PACKAGE + 8);				//IPC缓冲

    //长度定义
    public const ushort TYPE_LEN = 32;								//种类长度
    public const ushort KIND_LEN = 32;								//类型长度
    public const ushort STATION_LEN = 32;								//站点长度
    public const ushort SERVER_LEN = 32;								//房间长度
    public const ushort MODULE_LEN = 32;								//进程长度

    //头像定义
    public const ushort MAX_FACE_LEN = 50;
    public const ushort MAX_FACE_WIDTH = 50;
    public const ushort MAX_FACE_HEIGHT = 50;
    public const ushort MAX_FACE_DATA = 2000;
    public const ushort CUSTOMIZE_FACE_ID = 1000;

    //性别定义
    public const ushort GENDER_BOY = 0;								//男性性别
    public const ushort GENDER_GIRL = 1;								//女性性别

    //游戏类型定义
    public const ushort GAME_GENRE_SCORE = 1;								//点值类型
    public const ushort GAME_GENRE_GOLD = 2;								//金币类型
    public const ushort GAME_GENRE_MATCH = 4;								//比赛类型
    public const ushort GAME_GENRE_EDUCATE = 8;								//训练类型

    //比赛类型
    public const ushort MATCH_TYPE_NONE = 0;								//普通类型
    public const ushort MATCH_TYPE_NORMAL = 1;								//普通类型
    public const ushort MATCH_TYPE_TICKET = 2;								//门票赛制
    public const ushort MATCH_TYPE_NETBAR = 3;								//赛点赛制
    public const ushort MATCH_TYPE_PRIZE = 4;								//奖牌赛制
    public const ushort MATCH_TYPE_TIME = 5;								//TIMER赛制
    public const ushort MATCH_TYPE_DB = 6;								//数据赛制
    public const ushort MATCH_TYPE_REGION = 7;								//地区赛
    public const ushort MATCH_TYPE_HIGHLEVEL = 8;								//高段赛

    //比赛奖励类型
    public const ushort AWARDS_TYPE_GOLD = 0;								//金币
    public const ushort AWARDS_TYPE_CRYSTAL = 1;								//水晶

    //服务费类型
    public const ushort REVENUE_TYPE_RATE = 0;									//比例服务费
    public const ushort REVENUE_TYPE_FIX = 1;									//固定服务费

    //用户状态
    public const ushort US_NULL             = 0x00;							//没有状态
    public const ushort US_FREE             = 0x01;							//站立状态
    public const ushort US_SIT              = 0x02;							//坐下状态
    public const ushort US_READY            = 0x03;							//同意状态
    public const ushort US_LOOKON           = 0x04;							//旁观状态
    public const ushort US_PLAY             = 0x05;							//游戏状态
    public const ushort US_OFFLINE          = 0x06;							//断线状态

    //长度宏定义
    public const ushort NAME_LEN             = 32;								//名字长度
    public const ushort PASS_LEN             = 32;								//密码长度
    public const ushort EMAIL_LEN            = 32;								//邮箱长度
    public const ushort NICK_NAME            = 32;								//昵称长度
    public const ushort GROUP_LEN            = 32;								//社团长度
    public const ushort COMPUTER_ID_LEN      = 33;                              //机器序列
    public const ushort UNDER_WRITE_LEN      = 32;								//个性签名
    public const ushort MAX_COMPLAIN         = 128;								//最大投诉长度
    public const ushort MAX_CARD_DATA        = 64;

    //人生密保长度
    public const ushort ADDRESS_LEN          = 32;								//地址长度
    public const ushort COMPELLATION_LEN     = 16;								//姓名长度
    public const ushort IDCARD_NUMBER_LEN    = 32;								//身份证号
    public const ushort QQ_NUMBER_LEN        = 16;								//QQ号码
    public const ushort DWELLING_PLACE_LEN   = 256;								//所在地
    public const ushort MC_QUESTION_LEN      = 256;								//密保问题
    public const ushort MC_ANSWER_LEN        = 256;								//密保回答
    public const ushort DATE_LEN             = 20;								//日期长度
    public const ushort MC_CONTENT_LEN       = 1024;								//内容长度

    /// <summary>
    /// wDataSize takes 2 bytes and the two single-byte fields add 1 each, giving the size of 4.
    /// </summary>
    public class CMD_Info
    {
        public static int size = 4;
        public ushort wDataSize;                    //数据大小
        public byte cbCheckCode;                   //校验字段
        public byte cbMessageVer;                  //信息版本
    };

    /// <summary>
    /// Two ushorts take 2 + 2 = 4 bytes, which matches size.
    /// </summary>
    public class CMD_Command
    {
        //静态变量
        public static int size = 4;

        //数据变量
        public ushort wMainCmdID;                  //主命令码
        public ushort wSubCmdID;                   //子命令码
    };

    /// <summary>
    /// The size of 8 equals CMD_Info.size plus CMD_Command.size (4 + 4), but it is written as a
    /// literal, so changing either part means updating it by hand.
    /// </summary>
    public class CMD_Head
    {
        //静态变量
        public static int size = 8;

        //数据变量
        public CMD_Info CmdInfo;
        public CMD_Command CommandInfo;
    };

    //基础数据报
    public class CMD_Buffer
    {
        public CMD_Head head;                       //基本结构  
        public byte[] cbBuffer;                     //缓冲数据
    };

    //内核命令
    public class CMD_KN_DetectSocket                                   //发送检测类型
    {
        uint dwSendTickCount;//发送时间
        uint dwRecvTickCount;//接收时间
    };

    //////////////////////////////////////////////////////////////////////////
    //IPC 数据

    //IPC 包头
    public class IPC_Head
    {
        ushort wVersion;//IPC版本
        ushort wDataSize;//数据大小
        ushort wMainCmdID;//主命令码
        ushort wSubCmdID;//子命令码
    };

    //IPC 包定义
    public class IPC_Buffer
    {
        IPC_Head head;			//数据包头
        byte[] cbBuffer;			//数据缓冲
    };
    //////////////////////////////////////////////////////////////////////////
    //结构数据包


    //游戏种类
    public class tagGameType
    {
        public ushort wSortID;							//排序标识
        public ushort wTypeID;							//类型标识
        public string szTypeName;						//种类名字
    };

    //游戏类型
    public class tagGameKind
    {
        public ushort cbIsOpen;							//是否圈游戏
        public ushort wSortID;							//游戏排序标识
        public ushort wTypeID;							//类型标识
        public ushort wKindID;							//类型标识
        public ushort dwMaxVersion;						//最新版本
        public ushort dwOnLineCount;						//在线人数
        public string szKindName;						//类型名字
        public string szProcessName;						//启动进程
    };

    //游戏进程
    public class tagGameProcess
    {
        public ushort wSortID;							//游戏排序标识
        public ushort wTypeID;							//类型标识
        public ushort wKindID;							//类型标识
        public ushort wServerPort;						//房间端口
        public ushort dwServerAddr;						//房间地址
        public ushort dwMaxVersion;						//最新版本
        public ushort dwOnLineCount;						//在线人数
        public string szKindName;						//类型名字
        public string szProcessName;						//进程名字
    };

    //用户积分
    public class tagUserScore : IIPCPackage
    {
        public int lScore;							//用户分数
        public int lWinCount;						//胜利盘数
        public int lLostCount;						//失败盘数
        public int lDrawCount;						//和局盘数
        public int lFleeCount;						//断线数目
        public int lExperience;					//用户经验

        public int lModiScore;						//修改积分
        public int lMaxWin;						//最大胜盘记录

        public int lGoldCoin;						//金币数量
        public int lCrystal;						//水晶数量
        public int lGameExp;						//游戏经验
        public double dKCoin;								//K币数量

        /// <summary>
        /// The eleven Int32 fields take 44 bytes. The Int32 read and dropped after lGameExp takes
        /// the offset to 48, so the 8-byte dKCoin starts on a multiple of 8. Removing that read
        /// would shift dKCoin by four bytes and corrupt it.
        /// </summary>
        public void readFrom(IPCPackageReader pkg)
        {
            var reader = pkg.reader;
            lScore = reader.ReadInt32();
            lWinCount = reader.ReadInt32();
            lLostCount = reader.ReadInt32();
            lDrawCount = reader.ReadInt32();
            lFleeCount = reader.ReadInt32();
            lExperience = reader.ReadInt32();
            lModiScore = reader.ReadInt32();
            lMaxWin = reader.ReadInt32();
            lGoldCoin = reader.ReadInt32();
            lCrystal = reader.ReadInt32();
            lGameExp = reader.ReadInt32();
            reader.ReadInt32();
            dKCoin = reader.ReadDouble();
        }

        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd,ushort ipcSubCmd)
        {
            return null;
        }

        /// <summary>
        /// Lists every field, and IPC_UserScore.ToString embeds this text.
        /// </summary>
        public override string ToString()
        {
            return string.Format ("[lScore={0}, lWinCount={1}, lLostCount={2}, lDrawCount={3}, lFleeCount={4}, lExperience={5}, lModiScore={6}, lMaxWin={7}, lGoldCoin={8}, lCrystal={9}, lGameExp={10}, dKCoin={11}]", lScore, lWinCount, lLostCount, lDrawCount, lFleeCount, lExperience, lModiScore, lMaxWin, lGoldCoin, lCrystal, lGameExp, dKCoin);
        }
    };

    //用户状态
    public class tagUserStatus
    {
        public ushort wTableID;						//桌子号码
        public ushort wChairID;						//椅子位置
        public byte cbUserStatus;					//用户状态
    };

    //用户头像
    public class tagUserFace
    {
        public uint dwUserID;//用户标识
        public uint dwFaceSize;//图片大小
        public byte[] FaceData;//图片数据
    };

    //用户属性
    public class tagUserData : IIPCPackage
	{
		public uint			dwFaceID;						//头像索引
        public uint			dwUserID;						//用户 I D

        public uint			dwGroupID;						//社团索引
        public uint			dwGameID;						//用户 I D
        public uint			dwUserRight;					//用户等级
        public uint			dwMasterRight;					//管理权限

        public string		szName;							//用户名字
        public string		szGroupName;					//社团名字
        public string		szUnderWrite;					//个性签名

        public byte			cbGender;						//用户性别
        public byte			cbMemberOrder;					//会员等级
        public byte			cbMasterOrder;					//管理等级

        public int			lScore;							//用户分数
        public int			lWinCount;						//胜利盘数
        public int			lLostCount;						//失败盘数
        public int			lDrawCount;						//和局盘数
        public int			lFleeCount;						//断线数目
        public int			lExperience;					//用户经验

        public ushort		wTableID;						//桌子号码
        public ushort		wChairID;						//椅子位置
        public byte			cbUserStatus;					//用户状态
        public byte			cbCompanion;					//用户关系

        public int			lModifyScore;					//修改积分
        public int			lMaxWinCount;					//最大胜盘记录

        public int			lMatchRank;						//比赛名次		
        public int			lMatchReward;					//比赛结算奖励
        public int			lGoldCoin;						//金币数量
        public int			lCrystal;						//水晶数量

        public string		szNickName;						//用户昵称
        public uint			dwGameLevel;					//游戏等级

        public string		szProvince;						//所在省份
        public string		szCity;							//所在城市
        public ushort		wRank;							//在地区所有用户中的排名
        public byte			cbSoundRule;					//语音规则
        public double		dbKCoin;                        //K币

        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd, ushort ipcSubCmd)
        {
            return null;
        }

        /// <summary>
        /// Reads a fixed binary layout front to back with no length checks. Fixed-width strings
        /// take their width from NAME_LEN, NICK_NAME or a literal 32, and three skips over gap
        /// bytes keep the later fields in step with the sender.
        /// </summary>
        public void readFrom(IPCPackageReader reader)
        {
            var binaryReader = reader.reader;
            dwFaceID = binaryReader.ReadUInt32();
            dwUserID = binaryReader.ReadUInt32();
            dwGroupID = binaryReader.ReadUInt32();
            dwGameID = binaryReader.ReadUInt32();
            dwUserRight = binaryReader.ReadUInt32();
            dwMasterRight = binaryReader.ReadUInt32();
            szName = MemoryUtil.readString(binaryReader, NAME_LEN);
            szGroupName = MemoryUtil.readString(binaryReader, NAME_LEN);
            szUnderWrite = MemoryUtil.readString(binaryReader, NAME_LEN);
            cbGender = binaryReader.ReadByte();
            cbMemberOrder = binaryReader.ReadByte();
            cbMasterOrder = binaryReader.ReadByte();
            // The three one-byte fields plus this skipped byte make 4 bytes, so lScore and the
            // Int32 fields after it start a fresh 4-byte group.
            binaryReader.BaseStream.Position += 1;
            lScore = binaryReader.ReadInt32();
            lWinCount = binaryReader.ReadInt32();
            lLostCount = binaryReader.ReadInt32();
            lDrawCount = binaryReader.ReadInt32();
            lFleeCount = binaryReader.ReadInt32();
            lExperience = binaryReader.ReadInt32();
            wTableID = binaryReader.ReadUInt16();
            wChairID = binaryReader.ReadUInt16();
            cbUserStatus = binaryReader.ReadByte();
            cbCompanion = binaryReader.ReadByte();
            // wTableID and wChairID (2 + 2) plus the two byte fields total 6 bytes, and skipping 2
            // more brings the group to 8 before lModifyScore.
            binaryReader.BaseStream.Position += 2;
            lModifyScore = binaryReader.ReadInt32();
            lMaxWinCount = binaryReader.ReadInt32();
            lMatchRank = binaryReader.ReadInt32();
            lMatchReward = binaryReader.ReadInt32();
            lGoldCoin = binaryReader.ReadInt32();
            lCrystal = binaryReader.ReadInt32();
            szNickName = MemoryUtil.readString(binaryReader, NICK_NAME);
            dwGameLevel = binaryReader.ReadUInt32();
            // szProvince and szCity use a literal 32 rather than a named length, so they do not
            // follow NAME_LEN if it changes.
            szProvince = MemoryUtil.readString(binaryReader, 32);
            szCity = MemoryUtil.readString(binaryReader, 32);
            wRank = binaryReader.ReadUInt16();
            cbSoundRule = binaryReader.ReadByte();
            // wRank (2 bytes) and cbSoundRule (1 byte) take 3 bytes, and skipping 5 completes 8,
            // so the double dbKCoin begins on an 8-byte boundary relative to this group.
            binaryReader.BaseStream.Position += 5;
            dbKCoin = binaryReader.ReadDouble();
        }
    };

    //////////////////////////////////////////////////////////////////////////
    //枚举定义

    //引擎类型
    public enum enAttemperEngineType
    {
        AttemperEngineType_Fox = 0,									//赛狐引擎
        AttemperEngineType_NO_Queue,
        AttemperEngineType_Queue_Free_Match,
        AttemperEngineType_Queue_Award_Match,
        AttemperEngineType_Queue_Multiple,
    }

    //支付方式
    public enum PriceType
    {
        GoldCoin,//金币
        Crystal,//水晶
        KCoin,//K币
    };

    /// <summary>
    /// Lists all three PriceType members as a fixed array, in declaration order. A member added to
    /// PriceType does not appear here unless it is added by hand.
    /// </summary>
    public static readonly PriceType[] PriceTypes = new PriceType[]
        {
            PriceType.GoldCoin,
            PriceType.Crystal,
            PriceType.KCoin,
        };

    //////////////////////////////////////////////////////////////////////////
    // 服务器结构定义

    //服务器属性
    public struct tagGameServer
    {
        public ushort wSortID;							//排序号码
        public ushort wKindID;							//名称号码
        public ushort wServerID;							//房间号码
        public ushort wStationID;						//站点号码
        public ushort wServerPort;						//房间端口
        public uint dwServerAddr;						//房间 I P
        public uint dwOnLineCount;						//在线人数
        public string szServerName;						//房间名称
        public ushort wMatchType;						//比赛类型，0:普通结算，1:实时结算，2:排位模式
        public ushort wMaxConnect;						//最大连接数
        public long lCellScore;						//单位下注
    };

    //游戏站点
    public struct tagGameStation
    {
        public ushort wSortID;					    //排序标识
        public ushort wKindID;					    //类型标识
        public ushort wJoinID;					    //挂入标识
        public ushort wStationID;					//站点索引
        public string szStationName;				//站点名称
    };

    //合并房间
    public struct tagGameMerge
    {
        public ushort wServerID;					    //服务器id
        public uint dwMergeKindId;      //合并房间id
    }

    //合并桌类型
    public struct tagGameMergeKind
    {
        public String szMergeKindName;      //合并桌名称
        public uint dwMergeKindId;          //合并桌id
    }

    //代理服务器
    public struct tagProxyServer
    {
        public byte cbProxyType;					    //代理类型
        public ushort wKindID;					    //类型标识
        public ushort wSourcePort;					//源端端口
        public ushort wProxyPort;					    //代理端口
        public uint dwSourceAddr;						//源端地址
        public uint dwProxyAddr;						//代理地址
    };
}
