/// <summary>
/// Holds the shared numeric and string keys the game uses to look up localized text, scene objects,
/// physics layers, prefabs, XML configs, UI atlases, windows, icons, animations and particles. Each
/// group is its own key space, so the same number can appear in several groups: 100 is a prefab id,
/// an atlas id and a window id. Only the group a value is passed with gives it meaning. The values
/// are compile-time constants, so code in other assemblies keeps the old number until it is rebuilt
/// after a change.
/// </summary>
public class GameResourceDef
{
    /// <summary>
    /// Text ids passed to I18NReposite.getResString. GameStatics.cellScore uses the string for
    /// I18N_App_Title as a string.Format pattern with the cell score as its single argument, so any
    /// placeholder above {0} in that text would make the call throw FormatException.
    /// </summary>
    public const int I18N_App_Title = 0;
    public const int I18N_PriceType_GoldCoin = 1;
    public const int I18N_PriceType_Crystal = 2;
    public const int I18N_PriceType_KCoin = 3;
    public const int I18N_Coin_Count = 4;
    public const int I18N_No_Gift = 5;
    public const int I18N_Coin_Gift = 6;
    /// <summary>
    /// The text ids jump from 6 to 14 here, and later skip 24 and 45 to 49, so the I18N ids are not
    /// a dense range and cannot be walked by counting up from 0.
    /// </summary>
    public const int I18N_LocalPlayer_Privilege = 14;
    public const int I18N_LocalPlayer_ExpDiff = 15;
    public const int I18N_LocalPlayer_Honor = 16;
    public const int I18N_TablePlayer_Level = 17;
    public const int I18N_Chat_System = 18;
    public const int I18N_Chat_Talk = 19;
    public const int I18N_Chat_SlowDown = 20;
    public const int I18N_Chat_System_Forbidden = 21;
    public const int I18N_EXP = 22;
    public const int I18N_Game_Coins = 23;
    public const int I18N_Mysterious_Item = 25;
    public const int I18N_SYTHE_MAKEUP_COST_PROMPT = 26;
    public const int I18N_SYTHE_MAKEUP_COST_CONFIRM = 27;
    public const int I18N_SYTHE_MAKEUP_COST_LACK = 28;
    public const int I18N_MATS_MAKEUP_RET_PROMPT = 29;
    public const int I18N_MATS_MAKEUP_RET_PRESENT = 30;
    public const int I18N_SYNTHE_MAGIC_COST_PROMPT = 31;
    public const int I18N_SYNTHE_MAGIC_COST_CONFIRM = 32;
    public const int I18N_SYNTHE_MAGIC_COST_LACK = 33;
    public const int I18N_SYNTHE_MAGIC_RET = 34;
    public const int I18N_SYNTHE_MAGIC_RET_PRESENT = 35;
    public const int I18N_SYNTHE_PROMPT = 36;
    public const int I18N_SYNTHE_RET_SUCC = 37;
    public const int I18N_SYNTHE_RET_FAIL = 38;
    public const int I18N_SYNTHE_ITEMS_COUNT = 39;
    public const int I18N_LUCKY_DRAW_COST = 40;
    public const int I18N_LUCKY_DRAW_MAT = 41;
    public const int I18N_LUCKY_DRAW_CONFIRM = 42;
    public const int I18N_LACK_OF = 43;
    public const int I18N_LUCKY_DRAW_RET_SUCC = 44;
    /// <summary>
    /// The three lack-of messages follow the same order as the price types above (gold coin,
    /// crystal, K coin), followed by the system error and success texts.
    /// </summary>
    public const int I18N_BuyBullet_LackOfCoin = 50;
    public const int I18N_BuyBullet_LackOfCrystal = 51;
    public const int I18N_BuyBullet_LackOfKCoin = 52;
    public const int I18N_BuyBullet_SysError = 53;
    public const int I18N_BuyBullet_Succ = 54;

    public const int I18N_Music_Set = 60;
    public const int I18N_Sound_Set = 61;
    public const int I18N_Screen_Set = 62;
    public const int I18N_Window_Mode = 63;
    public const int I18N_FullScreen_Mode = 64;
    public const int I18N_Quality_Set = 65;
    public const int I18N_Quality_Normal = 66;
    public const int I18N_Quality_Good = 67;
    public const int I18N_Quality_Beautiful = 68;

    /// <summary>
    /// Message box texts start at 10000, well above every gameplay text id, so both groups can grow
    /// without meeting.
    /// </summary>
    public const int I18N_MSGBOX_OK               = 10000;
    public const int I18N_MSGBOX_CANCEL           = 10001;
    public const int I18N_MSGBOX_OK_MAKEUP        = 10002;
    public const int I18N_MSGBOX_OK_MAGIC         = 10003;
    public const int I18N_MSGBOX_TITLE_MAKEUP     = 10004;  
    public const int I18N_MSGBOX_TITLE_MAGIC      = 10005;
    public const int I18N_MSGBOX_TITLE_SYNTHE     = 10006;
    public const int I18N_MSGBOX_TITLE_LUCKYDRAW  = 10007;

    //common game resource name
    public const string Name_startupGlobalObj = "StartupGlobalObject";
    /// <summary>
    /// Where a constant's name and its value differ, as Name_pushBody holding "pusherBody" or
    /// Name_zoombieRoulette holding "zombieRoulette", callers get the value, so renaming a constant
    /// never changes the string it passes.
    /// </summary>
    public const string Name_mainCamera = "mainCamera";
    public const string Name_mainLight = "mainLight";
    public const string Name_pushBody = "pusherBody";
    public const string Name_pusherSideBarrierStatic = "pusherSideBarrierStatic";
    public const string Name_pusherSideBarrierDynamic = "pusherSideBarrierDynamic";
    public const string Name_zoombieRoulette = "zombieRoulette";
    public const string Name_pullpar = "pullpar";
    public const string Name_pusherStrike = "pusherStrike";
    public const string Name_awardRoulette = "awardRoulette";
    public const string Name_centerPillar = "centerPillar";
    public const string Name_awardRouletteIndicator = "awardRouletteIndicator";
    public const string Name_bulletLauncher = "bulletLanucher";

    public const string Name_backgroundPanel = "backgroundPanel";


    //common layer
    public const int Layer_monster = 8;
    /// <summary>
    /// Layer values are Unity layer indices from 0 to 31, not bit masks: a LayerMask for
    /// Layer_coins needs 1 &lt;&lt; 11 = 2048. Indices 8 and up are Unity's user layers, and
    /// Layer_nGuiLayer already takes 31, the last one.
    /// </summary>
    public const int Layer_pusherBody = 9;
    public const int Layer_clientItems = 10;        //client customed objects
    public const int Layer_coins = 11;
    public const int Layer_no_light = 26;           //do not apply light
    public const int Layer_bullet_return = 27;      //coins on this layer go back to bullets 
    public const int Layer_frozeCoinFriction = 28;  //this layer apply the friction unrestorable 
    public const int Layer_restoreCoinFriction = 29;//this layer apply the friction restorable
    public const int Layer_destroyCoin = 30;        //destroy the coins on this layer
    public const int Layer_nGuiLayer = 31;          //ngui layer

    //resource id definition for unity3d. prefabs and scenes all gos here
    public const int ID_Prefab_PusherBarrier_Dynamic = 100;
    public const int ID_Prefab_HiddenTriggers = 101;
    public const int ID_Prefab_BloodBar = 102;
    /// <summary>
    /// GlobalFont is 50, outside the 100-and-up run of the other prefab ids, so a range test over
    /// this block would not include it.
    /// </summary>
    public const int ID_Prefab_GlobalFont = 50;        
    public const int ID_Prefab_Cannon = 104;
    public const int ID_Prefab_CannonBall = 105;
    public const int ID_Prefab_LaserCannon = 106;
    public const int ID_Prefab_HandselScene = 107;
    public const int ID_Prefab_Pullpar = 108;
    public const int ID_Prefab_MainPanel = 110;

    public const int ID_Prefab_HandselAniUnderModel = 114;
    public const int ID_Prefab_HandselColorModel = 115;
    public const int ID_Prefab_HandselOpenBallAni = 116;
    public const int ID_Prefab_GemstonePlane = 117;

    //xml resource
    public const int ID_XML_BulletConfig = 150;     //子弹信息初始化配置文件
    public const int ID_XML_MonsterConfig = 151;

    //ui atlas ids, internal use only, ui编辑器的Atlas选择框不能设置为以下id
    public const int ID_Atlas_MessageBox = 100;
    /// <summary>
    /// MessageBox and Common both hold 100, so a lookup by atlas id returns the same atlas for both
    /// names.
    /// </summary>
    public const int ID_Atlas_Common = 100;
    public const int ID_Atlas_Buy_Bullet = 101;
    public const int ID_Atlas_Cornucopia = 102;
    public const int ID_Atlas_Option = 103;
    public const int ID_Atlas_Help = 104;
    public const int ID_Atlas_Misc = 105;
    public const int ID_Atlas_HandselUI = 106;

    /// <summary>
    /// From here the atlas ids mix a 2xx run (200 to 230) with 20xx values (2001, 2019 to 2023,
    /// 2029), so numeric order does not follow declaration order.
    /// </summary>
    public const int ID_Atlas_FundationUI = 200;
    public const int ID_Atlas_BalanceUI = 201;
    public const int ID_Atlas_AUIAnimation = 2001;
    public const int ID_Atlas_RANKING = 203;

    //珍宝岛收花
    public const int ID_Atlas_QuickCollecting = 204;
    public const int ID_Atlas_QC_Btn3Ani = 205;
    public const int ID_Atlas_QC_Btn9Ani = 206;
    public const int ID_Atlas_QC_Btn18Ani = 207;
    public const int ID_Atlas_QC_getDidAni = 208;
    public const int ID_Atlas_QC_congratulationAni = 209;
    //活动
    public const int ID_Atlas_Activity_BtnAni = 210;
    public const int ID_Atlas_Activity_Wnd = 211;
    //提示
    public const int ID_Atlas_Game_Tips = 212;

    public const int ID_Resource_LevelupAniAtlas		= 2019;
    public const int ID_Resource_LightAni01Atlas		= 2020;
    public const int ID_Resource_LightAni02Atlas		= 2021;
    public const int ID_Resource_LightAni03Atlas		= 2022;
    public const int ID_Resource_GetGoldBoxAniAtlas = 2023;
    //buyitem
    public const int ID_Atlas_LotteryTicket_Wnd = 213;

    public const int ID_Atlas_LotteryScrapeAni = 214;
    public const int ID_Atlas_ScrapeLottery = 215;

    public const int ID_Atlas_PowderAni = 224;  //粉粒
    public const int ID_Atlas_RewardAni1 = 225;//奖励老虎机动画1 完美
    public const int ID_Atlas_RewardAni2 = 226;//奖励老虎机动画2 良好

    //彩票说明
    public const int ID_Atlas_LotteryGuide = 227;
    public const int ID_Atlas_LotteryGuideLockAni = 228;

    public const int ID_Atlas_RuHuaAni = 2029;//如花

    public const int ID_Atlas_HandredAni = 230;//手机摇一摇animation

    //sprite name in atlas(the correct atlas here) for usage by codes.
    public const string Name_AtlasSprite_MessageBox_Bg = "messageBoxBackground";

    //ui id. used for ui open close manage. internal use.
    public const int ID_Message_Box = 1;

    /// <summary>
    /// The numbers 1001 and 1003 are not used in the 1000 block, while the message box sits apart
    /// at 1 and the test window at 100.
    /// </summary>
    public const int ID_WND_Test			= 100;

    public const int ID_WND_BUY_BULLET		= 1000;
    public const int ID_WND_Cornucopia		= 1002;
    public const int ID_WND_OPTIONS			= 1004;
    public const int ID_WND_PULLAR_TIPS		= 1005;
    public const int ID_WND_HELP			= 1006;
    public const int ID_WND_BALANCE         = 1007; //筹码结算界面
    public const int ID_WND_RANKING_Window  = 1008; //排行榜
    public const int ID_WND_ACTIVITY        = 1009;
    public const int ID_WND_LOTTERYHISTORY_Window = 1010;//中奖记录	
    public const int ID_WND_ColloctFlower_Window = 1011;//收集花窗体


    public const string Name_Wnd_Test		= "testWindow";

    //custom ui icon
    public const int ID_Resource_SilverBox			= 3000;
    public const int ID_Resource_GoldBox			= 3001;//宝箱大奖
    public const int ID_Resource_GiftBox1			= 3002;
    public const int ID_Resource_GiftBox2			= 3003;
    public const int ID_Resource_GiftBox3			= 3004;
    public const int ID_Resource_GiftBox4			= 3005;
    public const int ID_Resource_GiftBox5			= 3006;
    public const int ID_Resource_GiftBox6			= 3007;
    /// <summary>
    /// From GiftBox8 on, the id no longer follows the box number. GiftBox1 to GiftBox6 are 3002 to
    /// 3007, but GiftBox8 is 3008 and GiftBox10 is 3009, so an id cannot be computed from a box
    /// number.
    /// </summary>
    public const int ID_Resource_GiftBox8			= 3008;
    public const int ID_Resource_GiftBox10			= 3009;
    /// <summary>
    /// The two cursor ids are 112 and 113, in the 100s rather than in the 3000 block of the other
    /// custom icons.
    /// </summary>
    public const int ID_Resource_GameCursor			= 112;	//游戏
    public const int ID_Resource_LotteryCursor		= 113;	//彩票

    public const int ID_Animation_EnterHandsel      = 400;  //进入珍宝岛cg动画
    public const int ID_Animation_FireWork          = 401;  //珍宝岛大礼包花动画
    public const int ID_Animation_StartAni          = 402;  //登陆加载过程的动画

    //particle id
    public const int ID_PARTICLE_ITEM_DROP		= 2;
    public const int ID_PARTICLE_PULLPAR_INDICATOR = 3;
    public const int ID_PARTICLE_COIN_RETURN = 4;
    public const int ID_PARTICLE_PULLPAR00 = 5;
    public const int ID_PARTICLE_PULLPAR01 = 6;
    public const int ID_PARTICLE_MONSTER_DEAD = 7;
    public const int ID_PARTICLE_PRESENT = 8;
    public const int ID_PARTICLE_SUPER_CANNON = 9;
    public const int ID_PARTICLE_CSM = 10;
    public const int ID_PARTICLE_LASER = 11;
    public const int ID_PARTICLE_LASER_HITED = 12;
    public const int ID_PARTICLE_DOUBLE_ATTACK = 14;
    public const int ID_PARTICLE_LION_APPEAR = 15;
    public const int ID_PARTICLE_FLY_GOLD = 16;
    public const int ID_PARTICLE_FLY_PIG = 17;
    public const int ID_PARTICLE_HANDSEL_CONGRATULATION = 18;
    public const int ID_PARTICLE_HANDSEL_ANIMAL_APPEAR = 19;
    public const int ID_PARTICLE_HANDSEL_CAMERA = 20;
    public const int ID_PARTICLE_PIG_FIRE = 21;
    public const int ID_PARTICLE_INSERT_CAMERA = 22;
    public const int ID_PARTICLE_PUSH_ALL = 23;
    public const int ID_PARTICLE_HOLD_ENERGY = 24;
    public const int ID_PARTICLE_LOVE_HEART = 25;
}
