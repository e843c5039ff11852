/*
 * Models one reward produced during play and delivers it either as a physical pickup or as an
 * immediate effect. ActDrop picks a model id from the drop source, sub type and count, then loads
 * it asynchronously. The nested listener instantiates the loaded object and hands it to
 * DropToTable, while both a missing resource and a load error fall back to GotByClient. ActNoDrop
 * instead triggers the effect for the sub type and returns how long that effect stays active. The
 * remaining members derive names, tips, icons and texture paths from rawType and realCount.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// clientItemId starts at 0 and is set only through its property after construction. ActDrop and
/// ActNoDrop read it for client items, so it must be set before either is called.
/// </summary>
public class DropItem
{
    public DropItem(DropItemSource dropSource, DropItemSubType subType, uint dropItemWrapperId, uint realCount, bool dropToTable)
    {
        m_dropSource = dropSource;
        m_subType = subType;
        m_dropItemWrapperId = dropItemWrapperId;
        m_realCount = realCount;
        m_dropToTable = dropToTable;
        m_clientItemId = 0;
        m_gotByClient = false;
        m_dropPosition = Vector3.zero;
        m_hoverTip = null;
        m_itemGetTexturePath = null;
    }

    /// <summary>
    /// For DropItemSource_Pullpar, a count above 20 cell scores picks the gold box; with cellScore
    /// 10, a count of 250 exceeds 200. Any other Pullpar count picks the silver box. For
    /// DropItemSource_Unknown the model comes from the tiers below. Any other source leaves
    /// m_modelId at 0.
    /// </summary>
    public void ActDrop(Vector3 dropPosition)
    {
        m_dropPosition = dropPosition;
        m_modelId = 0;

        if (m_dropSource == DropItemSource.DropItemSource_Pullpar)
        {
            //推币机金币掉落数判断
            if (m_realCount > 20 * GameStatics.instance.cellScore)
            {
                m_modelId = GameResourceDef.ID_Resource_GoldBox;
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_Unknown, 0f, 1);
            }
            else
            {
                m_modelId = GameResourceDef.ID_Resource_SilverBox;
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_Unknown, 0, 0);
            }
        }
        else if (m_dropSource == DropItemSource.DropItemSource_Unknown)
        {
            // Client items take their model from ClientItemsManager rather than from the count
            // tiers. In the tiers, the .001 offsets push a count exactly equal to a multiple down
            // one tier. With cellScore 10, a count of 20 fails 20.01 but passes 10.01, giving
            // GiftBox2, while 21 reaches GiftBox3. The uint count is compared as a float.
            if (m_subType == DropItemSubType.DropItemSubType_ClientItem)
            {
                // only call to this API to get clientItem
                m_modelId = ClientItemsManager.GetClientItemResID((int)m_clientItemId);
            }
            else if (m_realCount >= (100.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox10;

            }
            else if (m_realCount >= (8.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox8;
            }
            else if (m_realCount >= (5.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox6;
            }
            else if (m_realCount >= (4.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox5;
            }
            else if (m_realCount >= (3.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox4;
            }
            else if (m_realCount >= (2.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox3;
            }
            else if (m_realCount >= (1.001f * GameStatics.instance.cellScore))
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox2;
            }
            else
            {
                m_modelId = GameResourceDef.ID_Resource_GiftBox1;
            }
        }

        // A missing resource entry skips the visual and goes straight to GotByClient. Otherwise
        // loading runs asynchronously, and a new ClientItemLoadListener finishes the drop.
        ResourceItem clientItemPrefab = GameKernalObjects.getResourceItem(m_modelId);
        if (clientItemPrefab == null)
        {
            GotByClient();
            Debug.LogWarning("can not find Resource ID model: " + m_modelId);
        }
        else
        {
            GameKernalObjects.resourceManager.load(clientItemPrefab, new ClientItemLoadListener(this));
        }
        
    }

    /// <summary>
    /// Applies the sub type's effect at once and returns the number of seconds it counts as active,
    /// for example 12 for BarrierUp or 100 for either auto-attack. Sub types without a case log a
    /// message and return 0.
    /// </summary>
    public float ActNoDrop()
    {
        float activeTime = 0;
        switch (m_subType)
        {
            case DropItemSubType.DropItemSubType_BarrierUp:
                // The barrier is looked up by its scene object name on every call.
                GameObject sideBarrier = GameObject.Find("pusherSideBarrierDynamic");
                sideBarrier.GetComponent<SideBarrierBehaviour_mono>().startMove(10.0f);
                activeTime = 12.0f;
                break;
            case DropItemSubType.DropItemSubType_ClearPush:
                GameObject pusherStrite = GameObject.Find("pusherStrike");
                pusherStrite.GetComponent<PusherStrikeBehaviour_mono>().AddClearPushCmd();
                activeTime = 15.0f;
                break;
            case DropItemSubType.DropItemSubType_Jackpot:
                MiscGUITips.instance.ShowStopFire(-1);
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_Jackpot, 0, 0);
                activeTime = 3f;
                break;
            case DropItemSubType.DropItemSubType_SuperCannon:
                WeaponManager.ChangeWeapon(Weapon_E.SUPER_CANNON);
                // Assigning, rather than adding, makes the pusher's ForceStopStayShowEnd the super
                // cannon's only fire-end callback.
                WeaponManager.GetWeaponByType(Weapon_E.SUPER_CANNON).m_fireEnd = GameKernalObjects.s_pullpar.ForceStopStayShowEnd;
                activeTime = 13.0f;
                break;
            case DropItemSubType.DropItemSubType_DoubleAttack_5:
                // Each cast assumes the NORMAL_WEAPON entry is a NormalWeapon; any other type
                // throws InvalidCastException.
                NormalWeapon normalWeapon1 = (NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON);
                normalWeapon1.SetDoubleAttack(8f);
                activeTime = 10.0f;
                break;
            case DropItemSubType.DropItemSubType_DoubleAttack_10:
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_DoubleAttack_10, 10.0f, 0);
                NormalWeapon normalWeapon2 = (NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON);
                normalWeapon2.SetDoubleAttack(10f);
                activeTime = 12.0f;
                break;
            case DropItemSubType.DropItemSubType_AutoAttack_10:
                NormalWeapon normalWeapon3 = (NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON);
                normalWeapon3.StartAutoRun(10);
                activeTime = 100f;
                break;
            case DropItemSubType.DropItemSubType_AutoAttack_30:
                NormalWeapon normalWeapon4 = (NormalWeapon)WeaponManager.GetWeaponByType(Weapon_E.NORMAL_WEAPON);
                normalWeapon4.StartAutoRun(30);
                activeTime = 100f;
                break;
            case DropItemSubType.DropItemSubType_FlyCoin:
                SmallGame_SkyFulOfGoldCoin.Start(50, 1, true, 10f);
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_FlyCoin, 0f, 0);
                activeTime = 3f;
                // activeTime is set first so the stop-fire tip lasts the same 3 seconds the method
                // returns.
                MiscGUITips.instance.ShowStopFire(activeTime);
                break;
            case DropItemSubType.DropItemSubType_GoldCoin:
                // The count is cast to int for both the hint and the debug gold total.
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_GoldCoin, 0f, (int)m_realCount);
                GameStatics.instance.DEBUG_getGoldCoinTotal += (int)m_realCount;
                activeTime = 3f;
                break;
            case DropItemSubType.DropItemSubType_GameCoins:
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_GameCoins, 0f, (int)m_realCount);
                activeTime = 3f;
                break;
            case DropItemSubType.DropItemSubType_Crystal:
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_Crystal, 0f, (int)m_realCount);
                activeTime = 3f;
                break;
            case DropItemSubType.DropItemSubType_PullparNextLayer:
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_PullparNextLayer, 0f, 0);
                activeTime = 3f;
                break;
            case DropItemSubType.DropItemSubType_PullparLastLayer:
                GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_PullparLastLayer, 0f, 0);
                activeTime = 3f;
                break;
            case DropItemSubType.DropItemSubType_ClientItem:
                //娃娃券变身碎片
                if (m_clientItemId == (uint)ClientItem_E.CardChip10)
                {
                    // Each of the three card chip ids adds one to its counter on the local
                    // player's synthe data and passes 10, 50 or 100 to the hint. Other client item
                    // ids only return 3 seconds.
                    GameStatics.instance.getLocalPlayer().CurSyntheElementsData.CardChip10++;
                    GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_ClientItem
                        , 10, (int)m_clientItemId);
                }
                else if (m_clientItemId == (uint)ClientItem_E.CardChip50)
                {
                    GameStatics.instance.getLocalPlayer().CurSyntheElementsData.CardChip50++;
                    GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_ClientItem
                        , 50, (int)m_clientItemId);
                }
                else if (m_clientItemId == (uint)ClientItem_E.CardChip100)
                {
                    GameStatics.instance.getLocalPlayer().CurSyntheElementsData.CardChip100++;
                    GameKernalObjects.s_smallGameHintsMgr.PlayHintRequest(DropItemSubType.DropItemSubType_ClientItem
                        , 100, (int)m_clientItemId);
                }
                activeTime = 3f;
                break;
            default:
                Debug.Log("unhandle smallGame!");
                break;
        }

        return activeTime;
    }


    /// <summary>
    /// The instantiated object has no parent yet, so localPosition acts as the world position.
    /// Assigning parent afterwards keeps that world position, and the particle then plays at the
    /// same spot.
    /// </summary>
    public void DropToTable(GameObject itemPrefab)
    {
        TabledDropItemBehaviour behaviour = itemPrefab.AddComponent<TabledDropItemBehaviour>();
        behaviour.targetItem = this;
        itemPrefab.transform.localPosition = m_dropPosition;
        itemPrefab.transform.parent = GameKernalObjects.s_bulletContainer.transform;
        ParticleManager.instance.PlayParticle(GameResourceDef.ID_PARTICLE_PRESENT, itemPrefab.transform.position, -1);

        // Client item id 4 is launched with a fixed spin and upward velocity, which requires the
        // prefab to carry a Rigidbody.
        if (m_clientItemId == 4u)
        {
            itemPrefab.rigidbody.angularVelocity = new Vector3(-5.0f, 0.0f, 0.0f);
            itemPrefab.rigidbody.velocity = new Vector3(0.0f, 8.0f, -1.5f);
            // 娃娃Jump
        }
    }
    /// <summary>
    /// Credits the item to the local player only when it was flagged to drop to the table; it does
    /// not set gotByClient.
    /// </summary>
    public void GotByClient()
    {
        if (dropToTable)
        {
            GameStatics.instance.getLocalPlayer().addDroppedClientItem(this, true);
        }
    }

    public uint tagId
    {
        get { return m_dropItemWrapperId; }
    }

    public uint clientItemId
    {
        get { return m_clientItemId; }
        set { m_clientItemId = value; }
    }

    public uint realCount
    {
        get { return m_realCount; }
        set { m_realCount = value; }
    }

    public DropItemSource source
    {
        get { return m_dropSource; }
    }

    public DropItemSubType subType
    {
        get { return m_subType; }
    }

    /// <summary>
    /// Sub types beyond DropItemSubType_Exp are identified by clientItemId, and lower ones by their
    /// own enum value. getItemIconName and getItemName split on the same boundary.
    /// </summary>
    public uint rawType
    {
        get { return m_subType > DropItemSubType.DropItemSubType_Exp ? m_clientItemId : (uint)m_subType; }
    }

    /// <summary>
    /// For crystal, unknown and game-coin sub types the count is prefixed with no separator, so 5
    /// crystals give "5" followed by the localized crystal name.
    /// </summary>
    public string nameWithCount
    {
        get
        {
            StringBuilder tmpSB = new StringBuilder();
            if (m_subType == DropItemSubType.DropItemSubType_Crystal
                || m_subType == DropItemSubType.DropItemSubType_Unknown
                || m_subType == DropItemSubType.DropItemSubType_GameCoins)
            {
                tmpSB.Append(m_realCount);
            }

            tmpSB.Append(getItemName(rawType));
            return tmpSB.ToString();
        }
    }

    public bool dropToTable
    {
        get { return m_dropToTable; }
    }

    public bool gotByClient
    {
        get { return m_gotByClient; }
        set { m_gotByClient = value; }
    }

    /// <summary>
    /// Computed on first read and then cached, so later changes to realCount or clientItemId do not
    /// show. A client item whose description is empty gets the localized mysterious-item text
    /// instead.
    /// </summary>
    public string mouseHoverTip
    {
        get
        {
            if (m_hoverTip == null)
            {
                // 客户端道具人性化处理
                if (subType == DropItemSubType.DropItemSubType_ClientItem)
                {
                    m_hoverTip = ClientItemsManager.GetClientItemDescription((int)m_clientItemId);
                    if (m_hoverTip == string.Empty)
                    {
                        m_hoverTip = I18NReposite.instance.getResString(GameResourceDef.I18N_Mysterious_Item);
                    }
                }
                else
                {
                    m_hoverTip = nameWithCount;
                }
            }
            return m_hoverTip;
        }
    }

    /// <summary>
    /// Cached on first read like mouseHoverTip. rawType 3 with realCount 50 gives the bundle name
    /// 3-50.bundle in the PullparDropItems folder.
    /// </summary>
    public string itemGetTexturePath
    {
        get
        {
            if (m_itemGetTexturePath == null)
            {
                string raw = string.Format("{0}-{1}", rawType, realCount);
                m_itemGetTexturePath = ResourcePathBuilder.buildUnityStreamPath(string.Format("/Texture/ClientItems/PullparDropItems/{0}.bundle", raw));
            }
            return m_itemGetTexturePath;
        }
    }

    /// <summary>
    /// Recomputed on each read as 1000000 plus rawType plus realCount; rawType 3 and realCount 50
    /// give 1000053.
    /// </summary>
    public int itemGetTextureId
    {
        get { return (1000000 + (int)rawType + (int)realCount); }
    }
    public int ModelID
    {
        get { return m_modelId; }
    }

    /// <summary>
    /// Types above Exp get their name from ResourcePathBuilder. The five base types map to fixed
    /// file names, and any other value yields an empty string.
    /// </summary>
    public static string getItemIconName(uint itemType)
    {
        if (itemType > (uint)DropItemSubType.DropItemSubType_Exp)
        {
            return ResourcePathBuilder.getInventoryItemFullName(itemType);
        }

        switch ((DropItemSubType)itemType)
        {
            case DropItemSubType.DropItemSubType_GoldCoin:
                return "GoldCoin.png.lk";
            case DropItemSubType.DropItemSubType_Crystal:
                return "Crystal.png.lk";
            case DropItemSubType.DropItemSubType_KCoin:
                return "item0.png.lk";
            case DropItemSubType.DropItemSubType_GameCoins:
                return "coinPusherGameCoin.png.lk";
            case DropItemSubType.DropItemSubType_Exp:
                return "Exp.png.lk";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Types above Exp resolve through getClientItem and yield "--" when none is found. Base types
    /// come from I18NReposite, and unlisted ones yield an empty string.
    /// </summary>
    public static string getItemName(uint itemType)
    {
        I18NReposite res = I18NReposite.instance;
        if (itemType > (uint)DropItemSubType.DropItemSubType_Exp)
        {
            ClientItem ci = getClientItem(itemType);
            if (ci != null)
            {
                return ci.name;
            }
            else
            {
                return "--";
            }
        }

        string fmt = string.Empty;
        switch ((DropItemSubType)itemType)
        {
            case DropItemSubType.DropItemSubType_GoldCoin:
                fmt = res.getResString(GameResourceDef.I18N_PriceType_GoldCoin);
                break;
            case DropItemSubType.DropItemSubType_Crystal:
                fmt = res.getResString(GameResourceDef.I18N_PriceType_Crystal);
                break;
            case DropItemSubType.DropItemSubType_KCoin:
                fmt = res.getResString(GameResourceDef.I18N_PriceType_KCoin);
                break;
            case DropItemSubType.DropItemSubType_Exp:
                fmt = res.getResString(GameResourceDef.I18N_EXP);
                break;
            case DropItemSubType.DropItemSubType_GameCoins:
                fmt = res.getResString(GameResourceDef.I18N_Game_Coins);
                break;
            default:
                break;
        }

        return fmt;
    }

    /// <summary>
    /// Returns null when the id is absent from the shared static map.
    /// </summary>
    public static ClientItem getClientItem(uint id)
    {
        ClientItem ret = null;
        m_clientItemMap.TryGetValue(id, out ret);
        return ret;
    }

    /// <summary>
    /// Routes resource-loading callbacks back to its DropItem. The AssetBundle and Object overloads
    /// of onLoadEnd instantiate the asset and drop it, the byte-array overload does nothing, and an
    /// error logs and falls back to GotByClient.
    /// </summary>
    private class ClientItemLoadListener : IResourceLoadSubscriber
    {
        private DropItem m_host = null;
        public ClientItemLoadListener(DropItem host)
        {
            m_host = host;
        }

        #region IResourceLoadSubscriber Members

        public void onLoadStart(ResourceItem item)
        {

        }

        public void onLoadProgress(ResourceItem item, float progress)
        {

        }

        public void onLoadEnd(ResourceItem item, byte[] fileBytes)
        {

        }

        public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
        {
            GameObject tmp = UnityEngine.Object.Instantiate(obj) as GameObject;
            m_host.DropToTable(tmp);
        }

        public void onLoadError(ResourceItem item, string error)
        {
            Debug.LogError(string.Format("Tried to load prefab for ClientItem:{0} failed! \nDetails:{1}", m_host.rawType, error));
            m_host.GotByClient();
        }

        public void onLoadEnd(ResourceItem item, AssetBundle assetBundle)
        {
            GameObject tmp = UnityEngine.Object.Instantiate(assetBundle.mainAsset) as GameObject;
            m_host.DropToTable(tmp);
        }

        #endregion
    }

    private DropItemSource m_dropSource = DropItemSource.DropItemSource_Pullpar;
    private DropItemSubType m_subType = DropItemSubType.DropItemSubType_Unknown;
    private uint m_dropItemWrapperId = 0;
    private uint m_realCount = 0;
    private bool m_dropToTable = false;
    private uint m_clientItemId = 0;        // default 0 means item is not client item
    private bool m_gotByClient = false;
    private Vector3 m_dropPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Null marks a value not yet computed; the matching getters fill these once.
    /// </summary>
    private string m_hoverTip = null;
    private string m_itemGetTexturePath = null;
    /// <summary>
    /// Stays 0 until ActDrop chooses a model, and remains 0 for sources other than Pullpar and
    /// Unknown.
    /// </summary>
    private int m_modelId = 0;
    /// <summary>
    /// Static, so one map is shared by every DropItem and read through getClientItem.
    /// </summary>
    private static Dictionary<uint, ClientItem> m_clientItemMap = new Dictionary<uint, ClientItem>();

}
