/*
 * Holds synthesis formulas read from XML, indexed by id and by type, and keeps the player's
 * favourite formulas in the list stored under type 0. initialize must run before the lookups
 * return anything. It parses each Item element into a BagSyntheItem and files it in both
 * dictionaries. addToFav and removeFromFav edit that type-0 list and raise playerFavSyntheChanged
 * only when the list actually changed. One instance is created by the static constructor and
 * reached through instance.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class BagSyntheManager
{
    public delegate void PlayerFavSyntheChanged();
    /// <summary>
    /// Raised after each successful favourite add or remove. Null means nobody is subscribed, which
    /// both callers check before invoking it.
    /// </summary>
    public PlayerFavSyntheChanged playerFavSyntheChanged;

    private BagSyntheManager()
    {
        m_syntheItemMap = new Dictionary<int, BagSyntheItem>();
        m_syntheItemTypeMap = new Dictionary<int, List<BagSyntheItem>>();
        // Type 0 is seeded empty so getFavList has a list from the start. Formulas whose XML type
        // is 0 are appended by initialize to this same list.
        m_syntheItemTypeMap.Add(0, new List<BagSyntheItem>());
    }

    private static readonly BagSyntheManager c_instance = null;
    private static readonly byte[] c_staticLocker = new byte[0];
    /// <summary>
    /// The runtime runs a static constructor once, before the type's first use, so the instance
    /// exists by the time instance is read.
    /// </summary>
    static BagSyntheManager()
    {
        if (c_instance == null)
        {
            lock (c_staticLocker)
            {
                if (c_instance == null)
                {
                    c_instance = new BagSyntheManager();
                }
            }
        }
    }

    public void initialize(XmlDocument syntheDoc)
    {
        XmlNodeList nodeList = syntheDoc.GetElementsByTagName("Item");
        foreach (XmlNode node in nodeList)
        {
            XmlAttributeCollection attrCol = node.Attributes;
            // A missing attribute makes the indexer return null and the .Value access throw. A
            // repeated id makes Add throw, and items parsed before it stay in the maps.
            int id = XmlConvert.ToInt32(attrCol["id"].Value);
            int type = XmlConvert.ToInt32(attrCol["type"].Value);
            List<SyntheMaterial> materials = SyntheMaterial.parseList(attrCol["materials"].Value);
            SyntheMaterial result = SyntheMaterial.parse(attrCol["result"].Value);
            List<SyntheMaterial> matReclaimWhenFailed = SyntheMaterial.parseList(attrCol["matReclaimWhenFailed"].Value);
            BagSyntheItem item = new BagSyntheItem(id, type, materials, result, matReclaimWhenFailed);
            m_syntheItemMap.Add(id, item);
            // Reuses the per-type list when one exists and otherwise creates and registers it, so
            // each type maps to a single list in XML order.
            List<BagSyntheItem> tmp = getItemsByType(type);
            if (tmp == null)
            {
                tmp = new List<BagSyntheItem>();
                m_syntheItemTypeMap.Add(type, tmp);
            }
            tmp.Add(item);
        }
    }

    /// <summary>
    /// Returns null for a type that no formula uses.
    /// </summary>
    public List<BagSyntheItem> getItemsByType(int type)
    {
        List<BagSyntheItem> ret = null;
        m_syntheItemTypeMap.TryGetValue(type, out ret);
        return ret;
    }

    public BagSyntheItem getItem(int formulaId)
    {
        BagSyntheItem ret = null;
        m_syntheItemMap.TryGetValue(formulaId, out ret);
        return ret;
    }

    /// <summary>
    /// Returns 0 when added, 3 for an unknown id, 1 when the list is full and 2 when the formula is
    /// already a favourite. The checks run in that order, so a full list reports 1 even for a
    /// formula it already holds.
    /// </summary>
    public int addToFav(int formulaId)
    {
        BagSyntheItem item = getItem(formulaId);
        if (item == null)
        {
            // formulaId not exist
            return 3;
        }
        List<BagSyntheItem> favList = getFavList();
        if (favList.Count >= c_favMaxCount)
        {
            // full
            return 1;
        }
        foreach (BagSyntheItem it in favList)
        {
            if (it.id == formulaId)
            {
                // formulaId already exist
                return 2;
            }
        }
        favList.Add(item);
        if (playerFavSyntheChanged != null)
        {
            playerFavSyntheChanged();
        }
        return 0;
    }

    /// <summary>
    /// Returns 0 on removal, 1 for an unknown id and 2 when the formula was not in the list. Only a
    /// successful removal raises the change event.
    /// </summary>
    public int removeFromFav(int formulaId)
    {
        BagSyntheItem item = getItem(formulaId);
        if (item == null)
        {
            // formulaId not exist
            return 1;
        }
        List<BagSyntheItem> favList = getFavList();
        if (!favList.Remove(item))
        {
            // removeMiss
            return 2;
        }
        if (playerFavSyntheChanged != null)
        {
            playerFavSyntheChanged();
        }
        return 0;
    }

    public bool isItemFav(int formulaId)
    {
        BagSyntheItem item = getItem(formulaId);
        if (item == null)
        {
            return false;
        }
        return (getFavList().IndexOf(item) != -1);
    }

    List<BagSyntheItem> getFavList()
    {
        List<BagSyntheItem> ret = null;
        m_syntheItemTypeMap.TryGetValue(0, out ret);
        return ret;
    }

    public static BagSyntheManager instance
    {
        get { return c_instance; }
    }

    Dictionary<int, BagSyntheItem> m_syntheItemMap;
    // type_0 leagalSymthes(favorities)
    Dictionary<int, List<BagSyntheItem>> m_syntheItemTypeMap;

    /// <summary>
    /// Cap on the favourites list: once it holds 10 entries, addToFav returns 1.
    /// </summary>
    const int c_favMaxCount = 10;
}
