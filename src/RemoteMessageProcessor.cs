/*
 * Second dispatch stage below GameConnectionBase: one instance per main command maps sub commands
 * to handler delegates, which an overridden init fills in.
 */
using System.Collections.Generic;

public class RemoteMessageProcessor
{
    protected Dictionary<ushort, processIPCPackage> m_processTable;

    protected int m_mainCmd;

    public RemoteMessageProcessor(int mainCmd)
    {
        m_mainCmd = mainCmd;

        m_processTable = new Dictionary<ushort, processIPCPackage>();

        // init runs from the base constructor, before any derived constructor body, so overrides
        // must not depend on state set in that body.
        init();
    }

    virtual public void process(ushort mainCmd, ushort subCmd, IPCPackageReader reader)
    {
        // A package for another main command is ignored silently, an unknown sub command is
        // logged, and a null handler is skipped.
        if (mainCmd != m_mainCmd)
        {
            return;
        }

        if (!m_processTable.ContainsKey(subCmd))
        {
            DebugMsg.instance.appendMessage(string.Format("Error$> {0}.process() with mainCmd {1}: sub command{2} has no entry in processor-table", ToString(), m_mainCmd, subCmd));
            return;
        }
        processIPCPackage processor = m_processTable[subCmd];
        if (processor != null)
        {
            processor(mainCmd, subCmd, reader);
        }
    }

    virtual protected void init()
    {

    }
}
