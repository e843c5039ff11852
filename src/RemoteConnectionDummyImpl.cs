/// <summary>
/// Connection implementation that only logs each call through DebugMsg. startConnection reports
/// success, the type is RemoteConnectionType.None and update does nothing. Listeners are not
/// stored, so no connected, data or closed callback ever reaches them. GameConnectionBase uses it
/// when getInitParam is not overridden.
/// </summary>
public class RemoteConnectionDummyImpl : IRemoteConnection
{
    public RemoteConnectionDummyImpl()
    { 

    }

    public void setConnectionParam(RemoteConnectionParam param)
    {
       DebugMsg.instance.appendMessage("Dummy Remote Connection: set params..."); 
    }

    public void sendRemotePackage(IPCPackageWritter pkg)
    {
        DebugMsg.instance.appendMessage("Dummy Remote Connection: send pkg...");
    }

    public bool startConnection()
    {
        DebugMsg.instance.appendMessage("Dummy Remote Connection: start connection...");
        return true;
    }

    public void close()
    {
        DebugMsg.instance.appendMessage("Dummy Remote Connection: close connection...");
    }

    public RemoteConnectionType getRemoteConnectionType()
    {
        return RemoteConnectionType.None;
    }

    public void update()
    {
    }

    public void addRemoteConnectionListener(IRemoteConnectionListener listener)
    {
        DebugMsg.instance.appendMessage("Dummy Remote Connection: add connection listener...");
    }
}
