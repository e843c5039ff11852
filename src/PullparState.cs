public enum PullparState
{
    /// <summary>
    /// Idle is 0, so a default PullparState field reads as Idle.
    /// </summary>
    Idle,               // 待机状态
    Rotating,           // 转动
    Stay_Showing,      // 停顿显示.
    SmallGameRunning,  // 小游戏在进行
};
