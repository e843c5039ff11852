/// <summary>
/// Defines the one-byte result codes and the ushort command numbers for a coin pusher game's
/// messages. A second class holds goods-list and client-only command numbers and one outgoing
/// packet. The only code that runs is in CMD_GR_InGameSocialActionData, whose toPackageWritter
/// wraps a user ID in an IPCPackageWritter tagged with the main and sub command the caller passes.
/// Everything else is a constant, and each number only has meaning when it matches the value the
/// other end of the connection uses, so values must stay unique within their range and keep their
/// numbers.
/// </summary>
public class CMD_CoinPusher
{
	/// <summary>
	/// Only Succ is given a value and the rest count up from it, so LackOfGoldCoins is 1,
	/// LackOfCrystal 2, LackOfKCoins 3, ExceedMaxCoins 4 and Error 5. The byte base keeps every
	/// code in one byte, and inserting a member shifts every code after it.
	/// </summary>
	public enum BuyBulletRetCode:byte
	{
		BuyBulletRetCode_Succ = 0,                // 成功
		BuyBulletRetCode_LackOfGoldCoins,         // 金币不足
		BuyBulletRetCode_LackOfCrystal,           // 水晶不足
		BuyBulletRetCode_LackOfKCoins,           	// K币不足
		BuyBulletRetCode_ExceedMaxCoins,          // 装弹超过最大限制
		BuyBulletRetCode_Error,                   // 其余错误
	};
	
	/// <summary>
	/// The channels are plain ints rather than an enum, so the type itself does not limit a channel
	/// to 0, 1 or 2.
	/// </summary>
	public const int ChatChannel_Room = 0;
	public const int ChatChannel_Table = 1;
	public const int ChatChannel_System = 2;
	
	public const int COIN_PUSHER_PLAYERS = 4;
	public const int MONSTER_ROULETTE_SLOTS = 12;

	/// <summary>
	/// Lies outside the 1000-and-up block that the other coin pusher sub-commands use.
	/// </summary>
	public const ushort SUB_GR_GAME_BROADCAST = 448;
	
	//返回给客户端的消息
	public const ushort SUB_GF_BUY_BULLET_CS = 1000;	
	/// <summary>
	/// Every number from 1000 through 1041 is taken, with no gaps, so a new sub-command needs a
	/// value outside this run to avoid clashing with an existing one.
	/// </summary>
	public const ushort SUB_GF_BUY_BULLET_RET_SC = 1001;	
	public const ushort SUB_GF_SHOOT_BULLET_CS = 1002;
	
	public const ushort SUB_GF_NORMAL_MONSTER_SC = 1003;
	public const ushort SUB_S_START_PULLPAR = 1004;	
	public const ushort SUB_GF_NORMAL_MONSTER_DEAD = 1005;	
	public const ushort SUB_GF_SYNC_CACHED_CS = 1006;	
	public const ushort SUB_GF_JACKPOT_UPDATE_SC = 1007;
	public const ushort SUB_GF_COINPUSHER_LEVELUP = 1008;	
	public const ushort SUB_GF_EXP_BROADCAST_SC = 1009;	
	public const ushort SUB_GF_SYNC_HEAT_SC = 1010;
	
	public const ushort SUB_GF_SYNC_BULLET_TO_TABLE_PLAYER = 1011;
	public const ushort SUB_GF_CHAT_MESSAGE_CS = 1012;
	public const ushort SUB_GF_CHAT_MESSAGE_SC = 1013;
	
	public const ushort SUB_GF_ITEM_DROP_SC = 1014;	
	public const ushort SUB_GF_MAKEUP_SYNTHE_MATS_CS = 1015;
	public const ushort SUB_GF_SYNTHE_CS = 1016;
	public const ushort SUB_GF_SYNTHE_MAGIC_CS = 1017;	
	
	public const ushort SUB_GF_SYNTHE_RET_SC = 1018;	
	public const ushort SUB_GF_SYNTHE_MAGIC_RET_SC = 1019;
	public const ushort SUB_GF_MAKEUP_LUCKYDRAW_MATS_CS = 1020;
	public const ushort SUB_GF_MAKEUP_SYNTHE_MATS_RET_SC = 1021;
	public const ushort SUB_GF_MAKEUP_LUCKYDRAW_MATS_RET_SC = 1022;
	
	public const ushort SUB_GF_BAG_LUCKY_DRAW_CS = 1023;
	public const ushort SUB_GF_BAG_LUCKY_DRAW_SC = 1024;	
	public const ushort SUB_GF_MAKEUP_SYNTHE_MATS_COST_CS = 1025;	
	public const ushort SUB_GF_MAKEUP_SYNTHE_MATS_COST_SC = 1026;	
	public const ushort SUB_GF_SYNTHE_MAGIC_COST_CS = 1027;	
	
	public const ushort SUB_GF_SYNTHE_MAGIC_COST_SC = 1028;	
	public const ushort SUB_GF_SYNTHE_ADD_TO_FAV_CS = 1029;	
	public const ushort SUB_GF_SYNTHE_ADD_TO_FAV_SC = 1030;
	public const ushort SUB_GF_SYNTHE_RMV_FROM_FAV_CS = 1031;	
	public const ushort SUB_GF_SYNTHE_RMV_FROM_FAV_SC = 1032;
	
	public const ushort SUB_GF_PLAYER_FAV_SC = 1033;	
	public const ushort SUB_GF_MAKEUP_LUCKYDRAW_MATS_COST_CS = 1034;	
	public const ushort SUB_GF_MAKEUP_LUCKYDRAW_MATS_COST_SC = 1035;	
	public const ushort SUB_GF_EXISTED_MONSTERS = 1036;
	public const ushort SUB_GF_EXISTED_DROPPED_ITEMS = 1037;
	
	public const ushort SUB_GF_SEND_BULLETS_BEGIN_CS = 1038;	
	public const ushort SUB_GF_SEND_BULLETS_CS = 1039;		
	public const ushort SUB_GF_SEND_BULLETS_END_CS = 1040;
	public const ushort SUB_GF_SEND_BULLETS_SC = 1041;
	
	//protocols with legacy game server. 
	public const ushort SUB_C_PULLPAR_EVENT = 1046;		//推币机结束然后下次启动	
	public const ushort SUB_S_END_SMALL_GAME = 1047;
	public const ushort SUB_S_INC_BULLET = 1048;	
	public const ushort SUB_C_RES_LOADED = 1049;	
	public const ushort SUB_S_CANNON_READY = 1050;
	
	public const ushort SUB_S_CANNON_ENERGY = 1051;	
	public const ushort SUB_S_JACKPOT_READY = 1052;	
	public const ushort SUB_S_JACKPOT_RESTORE = 1053;	
	public const ushort SUB_S_BOSS_DROP_GAME_COIN = 1054;	
	public const ushort SUB_S_BOSS_LEAVE = 1055;
	
	public const ushort SUB_S_BOSS_READY = 1056;
	public const ushort SUB_C_BOSS_READY = 1057;	
	public const ushort SUB_S_INIT_GAME_COIN = 1058;	
	public const ushort SUB_S_BOSS_LEAVE_TIP = 1059;	
	public const ushort SUB_S_INIT_PULLPAR = 1060;	
	
	public const ushort SUB_S_GAME_INFO = 1061;	
	public const ushort SUB_S_EXCEPTION_INFO = 1062;	
	public const ushort SUB_S_JACKPOT_CONFIG = 1063;	
	public const ushort SUB_S_FIRST_ENTER = 1064;	
	public const ushort SUB_C_JACKPOT_FINISH = 1065;	
	
	public const ushort SUB_C_GAME_END_REQUEST = 1067;	
	public const ushort SUB_S_GAME_END = 1068;	
	public const ushort SUB_S_GAME_LEVEL_UP = 1069;	
	public const ushort SUB_C_CANNON_REQUEST = 1070;	
	public const ushort SUB_S_UPDATE_FOX_DIAMONDS = 1071;
	
	public const ushort SUB_C_MIX_FOX_DIAMONDS = 1072;	
	public const ushort SUB_S_MIX_FOX_DIAMONDS_BONUS = 1073;	
	public const ushort SUB_C_SCRATCH_CARD_REQUEST = 1074;	
	public const ushort SUB_S_SCRATCH_CARD_RESULT = 1075;	
	public const ushort SUB_C_SCRATCH_CARD_END = 1076;	
	
	/// <summary>
	/// Numbering jumps from 1076 to 1200 here, and within 1200 to 1213 the value 1210 is
	/// unassigned.
	/// </summary>
	public const ushort SUB_S_SCRATCH_CARD_CONFIG = 1200;	
	public const ushort SUB_S_SCRATCH_CARD_ENABLED = 1201;	
	public const ushort SUB_S_SCRATCH_CARD_RESTORE_BONUS = 1202;

	public const ushort SUB_S_LEVEL_UP_PRESENT = 1203;	
	public const ushort SUB_S_JACKPOT_AUTO_FILL_INFO = 1204;	
	public const ushort SUB_S_DROP_PRESENT_BOXES_ONCE = 1205;	
	public const ushort SUB_S_NETWORK_STATE = 1206;	
	public const ushort SUB_S_SYNTHE_PROP_LIST = 1207;
	
	public const ushort SUB_C_SYNTHE_REQUEST = 1208;	
	public const ushort SUB_S_SYNTHE_SUCCESS = 1209;	
	public const ushort SUB_S_SCRATCH_CARD_LEVEUP3_BONUS = 1211;
	public const ushort SUB_S_NOVICE_BULLET_LIMIT = 1212;
	public const ushort SUB_S_CANNON_ENERGY_FACTOR = 1213;
}
/// <summary>
/// The goods-list sub-commands occupy 414 to 418 in a row, and the client-only main command and its
/// subs below use 19000 to 19011.
/// </summary>
public class CMD_Game {
	public const ushort SUB_GR_GOODSLIST = 414;			
	public const ushort SUB_GR_GOODSLIST_FINISH = 415;   
	public const ushort SUB_GR_GET_GOODS = 416;	 		
	public const ushort SUB_GR_REMOVE_GOODS = 417;
	public const ushort SUB_GR_GOODS_UPDATE = 418;
    /// <summary>
    /// Outgoing packet whose only payload is dwUserID.
    /// </summary>
    public class CMD_GR_InGameSocialActionData : IIPCPackage
    {
        public uint dwUserID;

        /// <summary>
        /// Builds a writer tagged with the caller's main and sub command, then writes dwUserID
        /// after it. Because the caller picks the command pair, the same payload can go out under
        /// any command.
        /// </summary>
        public IPCPackageWritter toPackageWritter(ushort ipcMainCmd,ushort ipcSubCmd)
        {
            IPCPackageWritter writter = new IPCPackageWritter(ipcMainCmd,ipcSubCmd);
            writter.writer.Write(dwUserID);
            return writter;
        }

        public void readFrom(IPCPackageReader reader)
        {

        }
    }

    /// <summary>
    /// The main command value 19000 is one below its first sub-command, and the subs run from 19001
    /// to 19011 with none skipped.
    /// </summary>
    public const ushort MDM_GR_CLIENT_ONLY = 19000;
	public const ushort SUB_GR_SET_USER_FRIEND = 19001;      
	public const ushort SUB_GR_SET_USER_DETEST = 19002;      
	public const ushort SUB_GR_KICK_OUT = 19003;             
	public const ushort SUB_GR_LOGIN_URL = 19004;            
	public const ushort SUB_GR_SWITCH_ROOM = 19005;          
	public const ushort SUB_GR_SWITCH_ROOM_BY_ID = 19006;    
	public const ushort SUB_GR_SEND_STATSTICS = 19007;       
	public const ushort SUB_GR_SWITCH_ROOM_BY_ID_EX = 19008; 
	public const ushort SUB_GR_AUTO_SWITCH_TO_CELL_ROOM = 19009;
	public const ushort SUB_GR_SHOW_MSG_BOX = 19010;         
	public const ushort SUB_GR_RETURN_TO_SERVER_LIST = 19011;
}
