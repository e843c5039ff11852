/*
 * Drives the startup load of the game resource list. It obtains the config package, reads the
 * resource XML inside it, registers every listed ResourceItem with GameKernalObjects and
 * batch-loads those marked for preload. Awake must run first to find the ResourceManagerBase on
 * the same GameObject and to add the BatchResourceLoader it wires to that manager. Progress goes
 * to the StartupEntryBase_mono component on this GameObject: configFileLoaded after the package
 * arrives, and batchComplete once the preload batch finishes.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

using System;

using System.Collections;


public class GameEssentialResLoader : MonoBehaviour, IBatchResourceLoadSubscriber, IResourceLoadSubscriber
{
    private string                              m_resourceXMLPath;


    private ResourceManagerBase m_resourceMgr;
    private BatchResourceLoader                 m_batchLoader;

    StartupParam                                m_param;

    public GameEssentialResLoader()
    {
    }
    void Awake()
    {
        m_resourceMgr = gameObject.GetComponent<ResourceManagerBase>();
        m_batchLoader = gameObject.AddComponent<BatchResourceLoader>();

        m_batchLoader.resourceManager = m_resourceMgr;
    }

    /// <summary>
    /// The config package always uses id 0, which onLoadEnd relies on to tell it apart from other
    /// items.
    /// </summary>
    public void startLoad(string resourceXMLPath, StartupParam param)
    {
        m_resourceXMLPath = resourceXMLPath;
        m_param = param;
        ResourceItem item = new ResourceItem(0, ResourcePathBuilder.buildUnityStreamPath(m_resourceXMLPath), "game config pacakge", DateTime.Now.ToFileTime(), true);


        // Outside packed mode nothing is loaded; calling onLoadEnd with a null bundle makes it
        // read the XML straight from file.
        if (Com.USE_PACK)
        {
            m_resourceMgr.load(item, this);
        }
        else
        {
            // dummy loaded, when load from file system
            onLoadEnd(item, (AssetBundle)null);
        }
    }
    #region IResourceLoadSubscriber
    public void onLoadStart(ResourceItem item)
    {
    }
    public void onLoadProgress(ResourceItem item, float progress)
    {
    }
    public void onLoadError(ResourceItem item, string error)
    {
    }

    public void onLoadEnd(ResourceItem item, byte[] fileBytes)
    {
    }
    /// <summary>
    /// Only the config package is handled here; the essential items report to BatchResourceLoader,
    /// not to this object.
    /// </summary>
    public void onLoadEnd(ResourceItem item, AssetBundle bundle)
    {
        if (item.id == 0)
        {
            gameObject.GetComponent<StartupEntryBase_mono>().configFileLoaded(bundle);

            XmlDocument xmlDoc = null;
            if (bundle != null)
            {
                xmlDoc = XMLUtil.getXMLFromAssetBundle(bundle, m_param.gameResourceXMLName);
            }
            else
            {
                xmlDoc = XMLUtil.getXMLFromFile(m_param.gameResourceXMLName);
            }
            // Each item element needs id, releasePath, editorPath, description, innerVesion and
            // preload attributes, spelled as here; if one is missing, the .Value access throws.
            XmlNodeList nodeList = xmlDoc.GetElementsByTagName("item");
            int nodeCount = nodeList.Count;
            ArrayList itemList = new ArrayList();
            for (int i = 0; i < nodeCount; i++)
            {
                XmlNode node = nodeList.Item(i);
                int id = XmlConvert.ToInt32(node.Attributes["id"].Value);

                string releasePath = node.Attributes["releasePath"].Value;
                string editorPath = node.Attributes["editorPath"].Value;
                string description = node.Attributes["description"].Value;
                Int64 inner = XmlConvert.ToInt64(node.Attributes["innerVesion"].Value);

                // Packed builds use the stream path built from releasePath, and other builds use
                // editorPath as written.
                string path = Com.USE_PACK ? ResourcePathBuilder.buildUnityStreamPath(releasePath) : editorPath;
                ResourceItem resItem = new ResourceItem(id, path, description, inner, true);

                // Only preload == 1 joins the batch, but every item is registered, so the others
                // can be loaded later by id, as AudioManager does through getResourceItem.
                if (XmlConvert.ToInt32(node.Attributes["preload"].Value) == 1)
                {
                    itemList.Add(resItem);
                }

                GameKernalObjects.addResourceItem(id, resItem);
            }

            m_batchLoader.startLoad(itemList, this);
        }
    }
    public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
    {
    }
    #endregion

    #region IBatchResourceLoadSubscriber
    public void batchStart()
    {
    }

    /// <summary>
    /// An error in any essential item only shows a message, and because the batch loader does not
    /// count errors, batchComplete then never arrives.
    /// </summary>
    public void batchError(string error)
    {
        MessageBox.instance.show("Error", "Fatal Error when loading essential resources!" + error, MessageBoxButtonMode.MB_BUTTON_OK
            , "ok", null, null, null);
    }

    public void batchComplete()
    {
        Destroy(m_batchLoader);
        gameObject.GetComponent<StartupEntryBase_mono>().batchComplete();
    }
    #endregion
}
