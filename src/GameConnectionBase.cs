/*
 * Game-side wrapper around a pluggable IRemoteConnection. initialize first fills the processor
 * table, then asks the overridable getInitParam for an implementation type and its settings. It
 * registers that type with RemoteConnectionFactory, creates an instance and passes the settings
 * on. The wrapper registers itself as the instance's listener, so incoming packages arrive in
 * onRemoteData and are routed by main command to a RemoteMessageProcessor, which routes them on by
 * sub command. The other calls forward to the instance and do nothing while none exists, and
 * update throttles the instance's own update.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GameConnectionBase : IRemoteConnection, IRemoteConnectionListener
{
    protected IRemoteConnection m_connectionImpl;

    protected float m_timeSinceLastCheck;

    private const float CMD_QUEUE_CHECK_INTERVAL = 0.2f;

    /// <summary>
    /// Keyed by main command and filled by subclasses in initProcessorTable; a null value makes
    /// matching packages be closed without any processing.
    /// </summary>
    protected Dictionary<ushort, RemoteMessageProcessor> m_msgProcessorTable;

    public GameConnectionBase()
    {
        m_connectionImpl = null;

        m_msgProcessorTable = new Dictionary<ushort, RemoteMessageProcessor>();
    }

    public virtual void initialize()
    {
        // The table is filled before the connection exists, so any package delivered after the
        // connection is created already finds its processor.
        initProcessorTable();

        GameConnectionInitParam param = getInitParam();
        setConnectionType(param.connectionImplType, param.connectionType);
        setConnectionParam(param.connectionParam);
    }

    public virtual void setConnectionType(Type connectionType, RemoteConnectionType type)
    {
        // The factory rejects a key registered twice, so this runs once per connection type. The
        // registered class needs a public parameterless constructor and must implement
        // IRemoteConnection, otherwise the factory yields null.
        RemoteConnectionFactory.instance.registerConnectionType(connectionType, (int)type);
        m_connectionImpl = RemoteConnectionFactory.instance.getRemoteConnection((int)type);
        m_connectionImpl.addRemoteConnectionListener(this);
    }

    public virtual void setConnectionParam(RemoteConnectionParam param)
    {
        if (m_connectionImpl != null)
        {
            // Restarting the timer means the newly configured connection gets its first update a
            // full interval later.
            m_timeSinceLastCheck = 0.0f;
            m_connectionImpl.setConnectionParam(param);
        }
    }

    public virtual void sendRemotePackage(IPCPackageWritter pkg)
    {
        if (m_connectionImpl != null)
        {
            m_connectionImpl.sendRemotePackage(pkg);
        }

        // The package is closed even when no connection exists, so callers must not write to or
        // resend it afterward.
        pkg.Close();
    }

    public virtual bool startConnection()
    {
        return (m_connectionImpl == null) ? false : m_connectionImpl.startConnection();
    }

    public virtual void close()
    {
        if (m_connectionImpl != null)
        {
            m_connectionImpl.close();
        }
    }

    public virtual RemoteConnectionType getRemoteConnectionType()
    {
        return (m_connectionImpl == null) ? RemoteConnectionType.None : m_connectionImpl.getRemoteConnectionType();
    }

    public virtual void update()
    {
        if (m_connectionImpl != null)
        {
            // Time.deltaTime accumulates until it reaches 0.2 s, which at 60 frames per second is
            // about every 12th frame. The reset drops any overshoot, and at most one update runs
            // per frame.
            m_timeSinceLastCheck += Time.deltaTime;

            if (m_timeSinceLastCheck >= CMD_QUEUE_CHECK_INTERVAL)
            {
                m_timeSinceLastCheck = 0.0f;
                m_connectionImpl.update();
            }
        }
    }

    public virtual void addRemoteConnectionListener(IRemoteConnectionListener listener)
    {
        if (m_connectionImpl != null)
        {
            m_connectionImpl.addRemoteConnectionListener(listener);
        }
    }

    public virtual void onRemoteData(IPCPackageReader package)
    {
        // An unknown main command is logged and the method returns here, before the Close at the
        // end.
        if (!m_msgProcessorTable.ContainsKey(package.ipcMainCmd))
        {
            DebugMsg.instance.appendMessage(string.Format("Error$> GameConnectionBase.onRemoteData(): main command{0} has no entry in processor-table.", package.ipcMainCmd));
            return;
        }
        RemoteMessageProcessor processor = m_msgProcessorTable[package.ipcMainCmd];
        if (processor != null)
        {
            processor.process(package.ipcMainCmd, package.ipcSubCmd, package);
        }

        package.Close();
    }

    public virtual void onRemoteConnected()
    {
        DebugMsg.instance.appendMessage("Remote Connection established...");
    }

    public virtual void onRemoteClosed(bool closedByServer)
    {
    }

    protected virtual void initProcessorTable()
    {
    }

    protected virtual GameConnectionInitParam getInitParam()
    {
        // Default settings pick the dummy implementation under RemoteConnectionType.None;
        // subclasses override this to supply a real one.
        return new GameConnectionInitParam(typeof(RemoteConnectionDummyImpl), RemoteConnectionType.None, new RemoteConnectionParam());
    }
}
