using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Collections;

/// <summary>
/// 资源管理器
/// </summary>
public class ResourceManagerBase : MonoBehaviour {
	
	// 外部资源ID起始值
	static int Min_External_Resource_Id = 100000;
	
	// 资源缓存
	protected Dictionary<int,ResourceLoadResult> m_cachedMap;
	
	// 路径到资源ID映射 
	protected Dictionary<string, int> m_pathToResourceIDMap;
	
	// Load列队
	protected Queue<ResourceLoadWrapper> m_loadQueue;
	
	// Load指针
	protected int m_currentResourceID;
	
    public ResourceManagerBase() {
        
    }

    // Awake
	protected virtual void Awake()
	{
		// Collections are created in Awake, not the constructor, so load and the getters must not
		// run before Awake.
		m_cachedMap = new Dictionary<int, ResourceLoadResult>();
		m_loadQueue = new Queue<ResourceLoadWrapper>();
		m_pathToResourceIDMap = new Dictionary<string, int>();
		// Path-based ids count up from 100000: the first new path gets 100000, the next 100001.
		m_currentResourceID = Min_External_Resource_Id;
	}
    
	/// <summary>
	/// 使用时只需要调用此方法即可
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	/// <param name='subscriber'>
	/// Subscriber.
	/// </param>
	public void load(ResourceItem item, IResourceLoadSubscriber subscriber)
	{
        // Only one loadNext chain runs at a time. A chain starts only when the queue goes from
        // empty to one entry; otherwise the running chain reaches the new entry later.
        m_loadQueue.Enqueue(new ResourceLoadWrapper(item, subscriber));
        if (m_loadQueue.Count == 1)
        {
            // StartCoroutine runs loadNext up to its first yield right away, inside this call.
            StartCoroutine(loadNext());
        }
	}
	
	/// <summary>
	/// Gets the resource.
	/// </summary>
	/// <returns>
	/// The resource.
	/// </returns>
	/// <param name='resourceID'>
	/// Resource I.
	/// </param>
	public object getResource(int resourceID)
	{
		// Unknown ids and ids not yet loaded both give null; callers cannot tell them apart.
		if (m_cachedMap.ContainsKey(resourceID))
		{
			return m_cachedMap[resourceID].resourceData;
		}
		else
		{
			
			return null;
		}
	}
	
	/// <summary>
	/// Gets the resource from path.
	/// </summary>
	/// <returns>
	/// The resource from path.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param>
	public object getResourceFromPath(string path)
	{
		int resourceID;
		// Only paths registered by getExternalResourceId or by a finished packed load resolve
		// here.
		if (m_pathToResourceIDMap.TryGetValue(path, out resourceID))
		{
			return getResource(resourceID);
		}
		return null;
	}
	
	/// <summary>
	/// Gets the external resource identifier.
	/// </summary>
	/// <returns>
	/// The external resource identifier.
	/// </returns>
	/// <param name='path'>
	/// Path.
	/// </param>
	public int getExternalResourceId(string path)
	{
		int resourceID;
		if (m_pathToResourceIDMap.TryGetValue(path, out resourceID))
		{
			return resourceID;
		}
		else
		{
			// Reserves the next id for a new path without loading anything; the same path always
			// returns the same id afterwards.
			m_pathToResourceIDMap.Add(path, m_currentResourceID);
			return m_currentResourceID++;
		}
	}
	
	/// <summary>
	/// Loads the next.
	/// </summary>
	/// <returns>
	/// The next.
	/// </returns>
	IEnumerator loadNext()
	{
		// 拿到队首
		ResourceLoadWrapper wrapper = m_loadQueue.Peek();
        
		DebugMsg.instance.appendMessage("Start loading: " + wrapper.resourceItem.path);
		// onLoadStart fires for cache hits as well as disk loads.
		wrapper.loadSubscriber.onLoadStart(wrapper.resourceItem);
		
        // 先到缓存中去找
        object obj = getResource(wrapper.resourceItem.id);
        
		// Cache hit: no file access, but the result still goes through notifyLoadEnd, so the
		// subscriber hears about it a frame later.
		if (obj != null) 
        {
            if (wrapper.resourceItem.assetBundle)
            {
                // 如果缓存中已经有了直接回调并返回(使用AssetBundle解压)
                if(Com.USE_PACK) {
                    // The cast decides which onLoadEnd overload the subscriber receives.
                    StartCoroutine(notifyLoadEnd(wrapper, obj as AssetBundle));
                } else {
                    StartCoroutine(notifyLoadEnd(wrapper, (Object)obj));
                }
            }
            else
            {
                StartCoroutine(notifyLoadEnd(wrapper, obj as byte[]));
            }
            
        }
        else
        {       
            // 这里是改成文件流实现式资源加载
           
            if (Com.USE_PACK || !wrapper.resourceItem.assetBundle)
            {
                // Packed mode and raw files read from disk here, and read the whole file
                // synchronously.
                byte[] fileBytes = null;
                try
                {
                    FileStream fs = new FileStream(wrapper.resourceItem.path, FileMode.Open);
                    fileBytes = new byte[fs.Length];
                    fs.Read(fileBytes, 0, (int)fs.Length);
                    fs.Close();
                }
                catch (System.Exception e)
                {
                    // A missing or unreadable file is reported to the subscriber; fileBytes stays
                    // null, so the steps below are skipped and the queue still advances.
                    StartCoroutine(notifyLoadError(wrapper, e.Message));
                }
                //检查加载完成
                if (fileBytes != null)
                {
                    //解压
                    if (wrapper.resourceItem.assetBundle)
                    {
                        AssetBundleCreateRequest req = AssetBundle.CreateFromMemory(fileBytes);
                        // The head entry stays queued while the bundle builds, so later requests
                        // wait behind it.
                        yield return req;

                        //缓存
                        if (m_cachedMap.ContainsKey(wrapper.resourceItem.id))
                        {
                            Debug.LogError("same key: " + wrapper.resourceItem.path);
                        }

                        // Cached under the item id, so later loads of the same id take the
                        // cache-hit branch.
                        m_cachedMap.Add(wrapper.resourceItem.id, new ResourceLoadResult(wrapper.resourceItem, req.assetBundle));

                        //回调
                        StartCoroutine(notifyLoadEnd(wrapper, req.assetBundle));
                    }
                    else
                    {
                        if (m_cachedMap.ContainsKey(wrapper.resourceItem.id))
                        {
                            Debug.LogError("same key: " + wrapper.resourceItem.path);
                        }

                        // The cached array itself is handed out, so every later hit receives the
                        // same byte[] instance.
                        m_cachedMap.Add(wrapper.resourceItem.id, new ResourceLoadResult(wrapper.resourceItem, (object)fileBytes));
                        //回调
                        StartCoroutine(notifyLoadEnd(wrapper, fileBytes));
                    }

                    // Links the path to the item id for getResourceFromPath; an existing mapping
                    // for this path is left unchanged.
                    if (!m_pathToResourceIDMap.ContainsKey(wrapper.resourceItem.path))
                    {
                        m_pathToResourceIDMap.Add(wrapper.resourceItem.path, wrapper.resourceItem.id);
                    }
                }
            }
            else
            {
                // Plain-file mode: the path is an asset path under Assets, loaded through the
                // engine and cached as an Object, which the cache-hit branch above hands out.
                Object asset = Resources.LoadAssetAtPath(wrapper.resourceItem.path, typeof(Object));
                if (asset == null)
                {
                    StartCoroutine(notifyLoadError(wrapper, "asset not found: " + wrapper.resourceItem.path));
                }
                else
                {
                    m_cachedMap.Add(wrapper.resourceItem.id, new ResourceLoadResult(wrapper.resourceItem, (object)asset));
                    StartCoroutine(notifyLoadEnd(wrapper, asset));
                }
            }
        }

		// 队首出列
        m_loadQueue.Dequeue();
        DebugMsg.instance.appendMessage("dequeue download queue..");
		
		// 还有资源继续Load
		if (m_loadQueue.Count > 0)
		{
			// The head is dequeued only after it is handled, so load() sees Count > 1 meanwhile
			// and never starts a second chain. A cache hit has no yield, so successive hits are
			// processed in one frame through nested starts.
			StartCoroutine(loadNext());
		}
	}
    
    /// <summary>
    /// 通知成功
    /// </summary>
	/// <returns>
	/// The load end.
	/// </returns>
	/// <param name='wrapper'>
	/// Wrapper.
	/// </param>
    IEnumerator notifyLoadEnd(ResourceLoadWrapper wrapper, AssetBundle assetBundle)
    {
        DebugMsg.instance.appendMessage("Succ loading: " + wrapper.resourceItem.path + " time: " + Time.realtimeSinceStartup);
        
        // The one-frame delay makes the subscriber run after loadNext has dequeued this entry,
        // never inside load().
        yield return null;
        
        wrapper.loadSubscriber.onLoadEnd(wrapper.resourceItem, assetBundle);
    }
    
    IEnumerator notifyLoadEnd(ResourceLoadWrapper wrapper, byte[] fileRawBytes)
    {
        DebugMsg.instance.appendMessage("Succ loading: " + wrapper.resourceItem.path + " time: " + Time.realtimeSinceStartup);
        
        yield return null;
        
        wrapper.loadSubscriber.onLoadEnd(wrapper.resourceItem, fileRawBytes);
    }

    IEnumerator notifyLoadEnd(ResourceLoadWrapper wrapper, Object obj)
    {
        DebugMsg.instance.appendMessage("Succ loading: " + wrapper.resourceItem.path + " time: " + Time.realtimeSinceStartup);

        yield return null;

        wrapper.loadSubscriber.onLoadEnd(wrapper.resourceItem, obj);
    }
	
	/// <summary>
	/// 通知失败
	/// </summary>
	/// <returns>
	/// The load error.
	/// </returns>
	/// <param name='wrapper'>
	/// Wrapper.
	/// </param>
	/// <param name='errorMessage'>
	/// Error message.
	/// </param>
	IEnumerator notifyLoadError(ResourceLoadWrapper wrapper, string errorMessage)
	{
		DebugMsg.instance.appendMessage(string.Format("Error loading: {0} > {1}", wrapper.resourceItem.path, errorMessage));
		
		// Same one-frame delay as the success path.
		yield return null;
		
		wrapper.loadSubscriber.onLoadError(wrapper.resourceItem, errorMessage);
	}
}
