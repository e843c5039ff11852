/*
 * String-keyed connection settings: getParam returns null for a missing key, and addParam throws
 * on a repeated key.
 */
using System.Collections;
public class RemoteConnectionParam
{
    private Hashtable _map;

    public RemoteConnectionParam()
    {
        _map = new Hashtable();
    }

    public object getParam(string key)
    {
        return _map[key];
    }

    public void addParam(string key, object paramValue)
    {
        _map.Add(key, paramValue);
    }
}
