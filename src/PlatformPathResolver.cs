/*
 * Builds file paths for inventory icons and other resources. In standalone mode it uses a fixed
 * file URL root; otherwise it uses a folder one level above Application.dataPath.
 */
using System;
using UnityEngine;

/// <summary>
/// 平台路径解析器，解析和获得运行平台对应的路径。
/// </summary>
public class PlatformPathResolver
{
    public PlatformPathResolver()
    {

    }

    /// <summary>
    /// 获取背包物品存放路径。
    /// </summary>
    public static string getInventoryItemPath(UInt32 inventoryItemID)
    {
        if (Com.isStandaloneEnabled)
            return string.Format("file:///F:/InventoryItems/items/item{0}.png.lk", inventoryItemID);

        return string.Format(Application.dataPath + "/../inventory/items/item{0}.png.lk", inventoryItemID);
    }

    public static string getInventoryItemPath(string iconName)
    {
        // The icon name is used as given, so it must already include any suffix, such as one built
        // by getImgFullName.
        if (Com.isStandaloneEnabled)
            return string.Format("file:///F:/InventoryItems/items/{0}", iconName);
        return string.Format(Application.dataPath + "/../inventory/items/{0}", iconName);
    }

    public static string getPath(string relativePath)
    {
        return string.Format("{0}/../{1}", Application.dataPath, relativePath);
    }

    public static string getImgFullName(string imgName)
    {
        return string.Format("{0}.png.lk", imgName);
    }
}
