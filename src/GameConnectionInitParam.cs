/*
 * Plain holder returned by getInitParam that tells GameConnectionBase.initialize which
 * implementation class to register, under which connection type key and with what settings.
 */
using System;

public class GameConnectionInitParam
{
    public Type connectionImplType;
    public RemoteConnectionType connectionType;
    public RemoteConnectionParam connectionParam;

    public GameConnectionInitParam(Type implType, RemoteConnectionType type, RemoteConnectionParam param)
    {
        connectionImplType = implType;
        connectionType = type;
        connectionParam = param;
    }
}
