/*
 * Implements IRemoteConnection over two shared-memory channels, one for reading and one for
 * writing. setConnectionParam must come before startConnection. startConnection starts a
 * MemDetector on the read channel with this object as its callback and creates a SharedMemory for
 * writing. Incoming packages arrive through onMemoryRead and wait in an IPCPackageQueue until
 * update hands them to every listener; outgoing packages go straight to writeMsg.
 */
using System.Collections;

using UnityEngine;

public class SharedMemoryRemoteConnection : IRemoteConnection, ISharedMemoryReadCaller
{
    ArrayList _listeners;

    IPCPackageQueue         _cmdQueue;
    MemDetector             _readMemDetector;

    SharedMemory            _writeSharedMemory;

    RemoteConnectionParam   _readParams;
    RemoteConnectionParam   _writeParams;

    public SharedMemoryRemoteConnection()
    {
        _listeners          = new ArrayList();
        _cmdQueue           = new IPCPackageQueue();
        _readMemDetector    = new MemDetector();
        _writeSharedMemory  = new SharedMemory();
    }

    /// <summary>
    /// param must contain readParams and writeParams entries that are themselves
    /// RemoteConnectionParam; otherwise the as casts leave the fields null.
    /// </summary>
    public void setConnectionParam( RemoteConnectionParam param )
    {
        _readParams     = param.getParam("readParams") as RemoteConnectionParam;
        _writeParams    = param.getParam("writeParams") as RemoteConnectionParam;
    }

    public bool startConnection()
    {
        Debug.Log("startConnection");
        string readMutexName = _readParams.getParam("mutexName") as string;
        string readMsgEventName = _readParams.getParam("msgEventName") as string;
        string readFilemappingName = _readParams.getParam("fileMappingName") as string;
        // fileMappingSize is stored as a string, and UInt32.Parse throws for text that is not a
        // non-negative 32-bit number.
        uint readMemSize = System.UInt32.Parse(_readParams.getParam("fileMappingSize") as string);

        // A read-side failure returns false without a message box, and the write side is then
        // never created.
        if (_readMemDetector.startMemDetecting(readMutexName, readMsgEventName, readFilemappingName, readMemSize, this) == false)
        {
            return false;
        }
		


        string writeMutexName = _writeParams.getParam("mutexName") as string;
        string writeMsgEventName = _writeParams.getParam("msgEventName") as string;
        string writeFilemappingName = _writeParams.getParam("fileMappingName") as string;
        uint writeMemSize = System.UInt32.Parse(_writeParams.getParam("fileMappingSize") as string);

        SharedMemoryCreateRet ret = _writeSharedMemory.init(writeMutexName, writeMsgEventName, writeFilemappingName, writeMemSize);

        if (ret != SharedMemoryCreateRet.SharedMemoryCreateRet_succ)
        {
            Debug.Log(string.Format("SharedMemoryRemoteConnection.startConnection(): Error Creating Shared-Memory. "
            + "SharedMemory.init() Return:{0}", (int)ret));
            MessageBox.instance.show("Error", "Couldn't establish a connection with server! See error log!", MessageBoxButtonMode.MB_BUTTON_OK
            , "Ok", null, null, null);
            return false;
        }

        // Listeners hear onRemoteConnected only when both sides started, and only listeners added
        // before this call.
        foreach (IRemoteConnectionListener listener in _listeners)
        {
            listener.onRemoteConnected();
        }

        return true;
    }

    /// <summary>
    /// Packages are delivered on the thread that calls update, in queue order, each to every
    /// listener in registration order.
    /// </summary>
    public void update()
    {
        // deal package from other process
        ArrayList pkgList = _cmdQueue.getCmdListAndClear();
        if (pkgList != null)
        {
            foreach (IPCPackageReader pkg in pkgList)
            {
                foreach (IRemoteConnectionListener listener in _listeners)
                {
                    listener.onRemoteData(pkg);
                }
            }
        }
    }

    // close connection
    public void close()
    {
        if (_readMemDetector != null)
            _readMemDetector.clear();

        if (_writeSharedMemory != null)
            _writeSharedMemory.clear();
    }

	// listener management
    public void addRemoteConnectionListener( IRemoteConnectionListener listener )
    {
        _listeners.Add( listener );
    }



    /// <summary>
    /// GetBuffer returns the stream's whole backing array, so bufferSize limits the copy to the
    /// written bytes; writeMsg drops a package larger than the remaining space.
    /// </summary>
    public void sendRemotePackage(IPCPackageWritter pkg)
    {
        if (_writeSharedMemory != null)
            _writeSharedMemory.writeMsg(pkg.memStream.GetBuffer(), pkg.bufferSize);
    }


    public RemoteConnectionType getRemoteConnectionType()
    {
        return RemoteConnectionType.SharedMemory;
    }

    /// <summary>
    /// Queues the package instead of dispatching it, so listeners see the data only when update
    /// next runs.
    /// </summary>
    public void onMemoryRead(byte[] blockArr, int blockSize)
    {
        IPCPackageReader pkg = new IPCPackageReader(blockArr, blockSize);

        _cmdQueue.pushCmd(pkg);
    }
}
