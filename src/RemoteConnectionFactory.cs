/*
 * Process-wide singleton mapping integer connection-type keys to implementation classes.
 * registerConnectionType records a class, and getRemoteConnection builds a fresh instance of it on
 * each call.
 */
using System;
using System.Collections;

public class RemoteConnectionFactory
{
    private static readonly RemoteConnectionFactory _instance;
    private static byte[] _staticLocker;

    private Hashtable _typeMap;

    private RemoteConnectionFactory()
    {
        _typeMap = new Hashtable();
    }

    /// <summary>
    /// The static constructor runs once, before first use, and creates the single instance.
    /// </summary>
    static RemoteConnectionFactory()
    {
        _staticLocker = new byte[0];

        if (_instance == null)
        {
            lock (_staticLocker)
            {
                if (_instance == null)
                {
                    _instance = new RemoteConnectionFactory();
                }
            }
        }
    }

    public static RemoteConnectionFactory instance
    {
        get
        {
            return _instance;
        }
    }

    public void registerConnectionType(Type connectionType, int typeKey)
    {
        // Hashtable.Add throws when the key is already registered.
        _typeMap.Add(typeKey, connectionType);
    }

    public IRemoteConnection getRemoteConnection(int typeKey)
    {
        if (!_typeMap.Contains(typeKey))
        {
            return null;
        }

        Type conType = _typeMap[typeKey] as Type;
        if (conType == null)
        {
            return null;
        }

        // The class needs a public parameterless constructor; one that does not implement
        // IRemoteConnection yields null.
        return Activator.CreateInstance(conType) as IRemoteConnection;
    }
}
