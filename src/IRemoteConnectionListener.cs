/// <summary>
/// The closedByServer flag separates server-side closes from local ones.
/// </summary>
public interface IRemoteConnectionListener
{
    /// <summary>
    /// 收到数据包
    /// </summary>
    /// <param name="package"></param>
    void onRemoteData(IPCPackageReader package);

    /// <summary>
    /// 远程连接已经连接上了
    /// </summary>
    void onRemoteConnected();

    /// <summary>
    /// 远程连接已经关闭了
    /// </summary>
    void onRemoteClosed(bool closedByServer);
}
