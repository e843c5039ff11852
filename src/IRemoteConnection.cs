/// <summary>
/// 远程连接的类型
/// </summary>
public enum RemoteConnectionType
{
    /// <summary>
    /// None is 0, so an unset RemoteConnectionType field reads as no connection.
    /// </summary>
    None = 0,           // 没有连接
    SharedMemory,       // 共享内存
    Pipe,               // 管道.
    MailSlot,           // 邮件槽
    /// <summary>
    /// The other members are numbered 1 to 4 in declared order.
    /// </summary>
    Socket             // Socket
};

/// <summary>
/// 远程连接，不管内部实现如何，我们都要实现这个接口
/// </summary>
public interface IRemoteConnection
{
    /// <summary>
    /// Parameters arrive through this call; startConnection itself takes no arguments.
    /// </summary>
    void setConnectionParam(RemoteConnectionParam param);

    /// <summary>
    /// 发送远程数据
    /// </summary>
    void sendRemotePackage(IPCPackageWritter pkg);

    /// <summary>
    /// 启动连接
    /// </summary>
    /// <returns>如果启动了，那么，就返回true，不然返回false</returns>
    bool startConnection();

    /// <summary>
    /// 关闭连接
    /// </summary>
    void close();

    /// <summary>
    /// 获取远程连接的类型
    /// </summary>
    /// <returns></returns>
    RemoteConnectionType getRemoteConnectionType();

    /// <summary>
    /// 帧刷新
    /// </summary>
    void update();

    /// <summary>
    /// 添加连接监听器
    /// </summary>
    /// <param name="listener"></param>
    void addRemoteConnectionListener(IRemoteConnectionListener listener);
}
