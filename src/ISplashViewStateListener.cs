/// <summary>
/// 启动画面状态监听器
/// </summary>
public interface ISplashViewStateListener
{
    /// <summary>
    /// Loaded and timed-out are reported through separate callbacks, not one flag.
    /// </summary>
    void onsplashLoaded();

    void onsplashTimeout();
}
