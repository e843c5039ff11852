/*
 * List of received packages shared across threads: producers append with pushCmd and a consumer
 * drains everything at once with getCmdListAndClear.
 */
using System.Collections;

public class IPCPackageQueue
{
    private ArrayList _cmdList;

    private byte[] _dataLocker = new byte[0];

    public IPCPackageQueue()
    {
        _cmdList = new ArrayList();
    }

    public void pushCmd(IPCPackageReader item)
    {
        lock (_dataLocker)
        {
            _cmdList.Add(item);
        }
    }

    public ArrayList getCmdListAndClear()
    {
        ArrayList cmdListCopy = null;

        lock( _dataLocker )
        {
            // Copying and clearing happen under one lock, so a package pushed concurrently lands
            // either in this copy or in the next one, and none falls between the two steps.
            cmdListCopy = _cmdList.Clone() as ArrayList;
            _cmdList.Clear();
        }

        return cmdListCopy;
    }
}
