/*
 * Describes one client-side item. fullDescription is built once in the constructor as name, colon,
 * description, so later edits to either field leave it unchanged.
 */
using UnityEngine;

public class ClientItem
{
    public ClientItem(int id, int resourceId, string argName, string icon, string argDescription)
    {
        itemId = id;
        resId = resourceId;
        name = argName;
        iconName = icon;
        description = argDescription;
        fullDescription = argName + ": " + argDescription;
    }

    public int itemId;
    public int resId;
    public string name;
    public string iconName;
    public string description;
    public string fullDescription;
}
