/*
 * Loads bullet settings from XML into a map keyed by bullet id and spawns bullet objects from
 * them. initialize must run before getBullet. Besides filling the map, it creates the
 * bulletContainer GameObject that spawned bullets are parented to and publishes it as
 * GameKernalObjects.s_bulletContainer. getBullet instantiates the configured prefab through
 * PrefabManager and attaches a BulletBaseBehaviour_mono that carries the config.
 * SetBulletPrefabShader changes the shader on the configured prefabs' materials.
 */
using UnityEngine;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;

public class BulletManager
{
    private BulletManager()
    {
        m_configMap = new Dictionary<int, BulletConfigItem>();
    }

    private static readonly BulletManager c_instance = null;
    private static readonly byte[] c_staticLocker = new byte[0];
    static BulletManager()
    {
        if(c_instance == null)
        {
            lock(c_staticLocker)
            {
                if(c_instance == null)
                {
                    c_instance = new BulletManager();
                }
            }
        }
    }

    /// <summary>
    /// Each "item" needs every attribute and a scale written as "x,y,z"; fewer than three parts
    /// throws. float.Parse reads them in the invariant culture.
    /// </summary>
    public void initialize(XmlDocument xmlDoc)
    {
        XmlNodeList nl = xmlDoc.GetElementsByTagName("item");
        foreach (XmlNode nd in nl)
        {
            int bulletId = XmlConvert.ToInt32(nd.Attributes["bulletID"].Value);
            int expense = XmlConvert.ToInt32(nd.Attributes["expense"].Value);
            // "1,0.5,1" gives x=1, y=0.5, z=1; parts beyond the third are ignored.
            string[] splitter = nd.Attributes["scale"].Value.Split(new char[] { ',' });
            Vector3 figure = new Vector3(float.Parse(splitter[0], CultureInfo.InvariantCulture), float.Parse(splitter[1], CultureInfo.InvariantCulture), float.Parse(splitter[2], CultureInfo.InvariantCulture));
            int prefabId = XmlConvert.ToInt32(nd.Attributes["prefabID"].Value);
            int firstCollisonPsID = XmlConvert.ToInt32(nd.Attributes["firstCollisonPsID"].Value);
            int flyingPsID = XmlConvert.ToInt32(nd.Attributes["flyingPsID"].Value);
            int layer = XmlConvert.ToInt32(nd.Attributes["layer"].Value);
            // A repeated bulletID makes Add throw, leaving earlier items loaded.
            m_configMap.Add(bulletId, new BulletConfigItem(bulletId, expense, figure, prefabId, firstCollisonPsID, flyingPsID, layer));
        }
        // The container sits at the origin with unit scale and no rotation, so its children's
        // local and world coordinates coincide.
        m_bulletContainer = new GameObject("bulletContainer");
        m_bulletContainer.transform.position = Vector3.zero;
        m_bulletContainer.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        m_bulletContainer.transform.localEulerAngles = Vector3.zero;
        Com.Assert(m_bulletContainer != null, "bullet container == null");
        GameKernalObjects.s_bulletContainer = m_bulletContainer;
    }

    /// <summary>
    /// Walks ids 1 through Count in order and returns at the first id missing from the map or whose
    /// prefab is missing. With ids 1, 2 and 5 loaded, Count is 3, so the loop returns at id 3 and
    /// id 5 keeps its shader.
    /// </summary>
    public void SetBulletPrefabShader(string shaderName)
    {
        for (int i = 0; i < m_configMap.Count; i++)
        {
            BulletConfigItem configItem = null;
            m_configMap.TryGetValue(i+1, out configItem);
            if (configItem == null)
            {
                return;
            }
            GameObject prefab = PrefabManager.instance.getPrefab(configItem.prefabID);
            if (prefab == null)
            {
                return; 
            }
            Shader shader = Shader.Find(shaderName);
            Com.Assert(shader != null, "shader == null");
            prefab.renderer.material.shader = shader;
        }
    }

    /// <summary>
    /// Returns null for an unknown id. Otherwise it returns a fresh instance under the container,
    /// with its config item attached for the behaviour to read.
    /// </summary>
    public GameObject getBullet(int bulletID)
    {
        GameObject bullet = null;
        BulletConfigItem item = null;
        if(m_configMap.TryGetValue(bulletID, out item))
        {
            GameObject prefab = PrefabManager.instance.getPrefab(item.prefabID);
            bullet = Object.Instantiate(prefab) as GameObject;
            if(bullet != null)
            {
                bullet.transform.parent = m_bulletContainer.transform;
                BulletBaseBehaviour_mono bulletBehaviour = bullet.AddComponent<BulletBaseBehaviour_mono>();
                bulletBehaviour.configItem = item;
            }
        }
        return bullet;
    }

    public static BulletManager instance
    {
        get { return c_instance; }
    }

    Dictionary<int, BulletConfigItem> m_configMap;
    GameObject m_bulletContainer;
}
