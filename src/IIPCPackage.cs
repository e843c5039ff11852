using System;

/// <summary>
/// 数据包接口
/// </summary>
public interface IIPCPackage
{
    /// <summary>
    /// 转换成IPC通用的IPCPackageWritter
    /// </summary>
    /// <param name="ipcMainCmd"></param>
    /// <param name="ipcSubCmd"></param>
    /// <returns></returns>
    IPCPackageWritter toPackageWritter(UInt16 ipcMainCmd, UInt16 ipcSubCmd);

    /// <summary>
    /// 从IPC通用的IPCPackageReader中读取
    /// </summary>
    /// <param name="reader"></param>
    void readFrom(IPCPackageReader reader);
}
