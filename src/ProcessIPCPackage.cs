/// <summary>
/// 处理IPC数据包的委托
/// </summary>
public delegate void processIPCPackage(ushort mainCmd, ushort subCmd, IPCPackageReader reader);
