/*
 * Maps prefab IDs read from XML to resource IDs and turns already-loaded resources into prefab
 * GameObjects. getPrefab only looks in the resource manager's cache and never starts a load. It
 * returns null until some other caller has loaded the resource, and ParticleManager then queues
 * that load using getResID. Resolved prefabs are kept in a second map so later lookups skip the
 * resource manager.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


/// <summary>
/// 预制管理器
/// </summary>
public class PrefabManager
{
    private class ModelPrefabConfigItem
    {
        public        int resourceID;

        public ModelPrefabConfigItem(int resID)
        {
            resourceID = resID;
        }
    }

    /// <summary>
    /// Filled by initialize; a prefab ID absent here always yields null from getPrefab and -1 from
    /// getResID.
    /// </summary>
    private Dictionary<int, ModelPrefabConfigItem> m_configMap;
    /// <summary>
    /// Only successful lookups are stored, so a miss is retried on every call until the resource
    /// has been loaded.
    /// </summary>
    private Dictionary<int, GameObject> m_cachedMap;

    private static readonly PrefabManager c_instance;               // 静态成员变量
    private static readonly byte[] c_staticLocker = new byte[0];

    /// <summary>
    /// Initializes a new instance of the <see cref="PrefabManager"/> class.
    /// </summary>
    private PrefabManager()
    {
        m_configMap = new Dictionary<int, ModelPrefabConfigItem>();

        m_cachedMap = new Dictionary<int, GameObject>();
    }

    static PrefabManager() 
    {
        if (null == c_instance) {
            lock (c_staticLocker) {
                if (null == c_instance) {
                    c_instance = new PrefabManager();
                }
            }
        }
    }
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
    public static PrefabManager instance
    {
        get { return c_instance; }
    }
	
	/// <summary>
	/// Initialize the specified xmlDoc.
	/// </summary>
	/// <param name='xmlDoc'>
	/// XML document.
	/// </param>
    public void initialize(XmlDocument xmlDoc)
    {
        XmlNodeList nodeLs = xmlDoc.GetElementsByTagName("item");

        int len = nodeLs.Count;
        for (int i = 0; i < len; ++i)
        {
            XmlNode node = nodeLs.Item(i);

            int id = System.Xml.XmlConvert.ToInt32(node.Attributes["id"].Value);
            int resID = System.Xml.XmlConvert.ToInt32(node.Attributes["resourceID"].Value);
            
            // Add throws on a repeated id. A missing attribute or a non-integer value throws
            // during parsing.
            m_configMap.Add(id, new ModelPrefabConfigItem(resID));
        }
    }

    // 通过预设ID查询ResourceID
    public int   getResID(int prefabID) {
        ModelPrefabConfigItem item = null;
        m_configMap.TryGetValue(prefabID, out item);

        // An unknown prefab ID gives -1.
        return item == null ? -1 : item.resourceID;
    }

	/// <summary>
	/// Gets the prefab.
	/// </summary>
	/// <returns>
	/// The prefab.
	/// </returns>
	/// <param name='modelPrefabID'>
	/// Model prefab ID.
	/// </param>
    public GameObject getPrefab(int modelPrefabID)
    {
        GameObject re = null;

        if (m_cachedMap.TryGetValue(modelPrefabID, out re) == false)
        {
            ModelPrefabConfigItem item = null;
            if (m_configMap.TryGetValue(modelPrefabID, out item))
            {
                // The cached object is a GameObject in unpacked mode and an AssetBundle in packed
                // mode, matching what ResourceManagerBase stores for asset-bundle items.
                if(Com.USE_PACK == false) {
                    // 直接引用Assets中的资源，不使用Unity AssetBundle的加、解密写回方式
                    Object obj = GameKernalObjects.resourceManager.getResource(item.resourceID) as Object;
                    if (obj != null)
                    {
                        re = obj as GameObject;
                        if (re != null)
                        {
                            m_cachedMap.Add(modelPrefabID, re);
                        }
                    }
                } 
                else {
                    // 写成AssetBundle格式进行打包发布，此方式对.prefab、FBX等原始资源有加、解密写回跳转出现时使用
                    AssetBundle bundle = GameKernalObjects.resourceManager.getResource(item.resourceID) as AssetBundle;
                    if (bundle != null) {
                        // The bundle's main asset must be a GameObject; otherwise re stays null
                        // and nothing is cached.
                        re = bundle.mainAsset as GameObject;
                        if (re != null) {
                            m_cachedMap.Add(modelPrefabID, re);
                        }
                    }
                }
            }
        }
        return re;
    }
}
