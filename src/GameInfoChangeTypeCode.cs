/// <summary>
/// Values follow declaration order from 0, so inserting a member shifts every later code.
/// </summary>
public enum GameInfoChangeTypeCode
{
    /// <summary>
    /// 玩家炮弹类型发生了变化. 参数是:(int finalLauncherEffect,  int currentBulletValue)
    /// 这个参数需要每个人辨识的.
    /// </summary>
    PlayerBulletType,

    /// <summary>
    /// 有玩家进来
    /// </summary>
    PlayerCome,

    /// <summary>
    /// 玩家离开
    /// </summary>
    PlayerLeave,

    /// <summary>
    /// 玩家位置上的状态发生了变化
    /// </summary>
    PlayerStatusChanged,

    /// <summary>
    /// ScenePlayerCount发生变化
    /// </summary>
    InitSceneRecieved,

    /// <summary>
    /// 游戏服务器信息变化
    /// </summary>
    GameServerInfoChanged,

    /// <summary>
    /// 炮弹数量改变的通知
    /// </summary>
    PlayerBulletLeftChange,



    /// <summary>
    /// 炮弹购买失败
    /// </summary>
    PlayerBulletBuyFailed,

    HandselChanged,

    /// <summary>
    /// 经验值变化
    /// </summary>
    GameExpChanged,

    /// <summary>
    /// 等级变化
    /// </summary>
    LevelUp,

    PlayerScoreChanged,


    GameHeatChanged,

    LastSyncBullet,

    ChatMessage,
    InventoryChanged,
    /// <summary>
    /// Append new codes after SyntheSmelter so existing codes keep their numbers.
    /// </summary>
    SyntheSmelter,
};
