/*
 * Static lookup of client item records, read from the item elements of an XML document and keyed
 * by item id. Initialize fills the map and the getters read it, returning -1 or an empty string
 * for ids never loaded.
 */
using System.Xml;
using System.Collections.Generic;


public class ClientItemsManager
{
    /// <summary>
    /// Shared by all callers and never cleared, so running Initialize twice over the same data
    /// would hit duplicate keys.
    /// </summary>
    private static Dictionary<int, ClientItem> s_ClientItemsMap = new Dictionary<int, ClientItem> { };

    /// <summary>
    /// 物品列表初始化
    /// </summary>
    /// <param name="doc"></param>
    public static void Initialize(XmlDocument doc)
    {
        Com.Assert((doc != null), "doc == null (ClientItemsManager)");

        //物品
        XmlNodeList nodeList = doc.GetElementsByTagName("item");
        foreach (XmlNode node in nodeList)
        {
            XmlAttributeCollection attributes = node.Attributes;
            int id = XmlConvert.ToInt32(attributes["id"].Value);
            int resId = XmlConvert.ToInt32(attributes["resId"].Value);
            string name = attributes["name"].Value;
            string iconName = attributes["iconName"].Value;
            string description = attributes["description"].Value;
            // Dictionary.Add throws on a repeated id, so ids must be unique across the document; a
            // missing attribute also throws, through the .Value access on null.
            s_ClientItemsMap.Add(id, new ClientItem(id, resId, name, iconName, description));
        }
    }
    /// <summary>
    /// 根据物品id得到物品信息
    /// </summary>
    /// <param name="id">物品id</param>
    /// <returns></returns>
    public static ClientItem GetClientItem(int id)
    {
        // TryGetValue leaves Item null for an unknown id, and the getters below turn that into
        // their default values.
        ClientItem Item = null;
        s_ClientItemsMap.TryGetValue(id, out Item);
        return Item;
    }
    public static int GetClientItemResID(int id)
    {
        ClientItem Item = GetClientItem(id);
        if (Item == null)
        {
            return -1;
        }
        return Item.resId;
    }
    public static string GetClientItemName(int id)
    {
        ClientItem Item = GetClientItem(id);
        if (Item == null)
        {
            return string.Empty;
        }
        return Item.name;
    }
    public static string GetClientItemIconName(int id)
    {
        ClientItem Item = GetClientItem(id);
        if (Item == null)
        {
            return string.Empty;
        }
        return Item.iconName;
    }
    public static string GetClientItemDescription(int id)
    {
        ClientItem Item = GetClientItem(id);
        if (Item == null)
        {
            return string.Empty;
        }
        return Item.description;
    }
}
