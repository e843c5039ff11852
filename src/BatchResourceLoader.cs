/*
 * Loads a list of resource items through the resource manager and reports the batch as a whole to
 * one IBatchResourceLoadSubscriber. resourceManager must be set before startLoad. Every item uses
 * this object as its subscriber, and a shared counter turns the single completions into one
 * batchComplete call.
 */
using UnityEngine;
using System.Collections;

using System.Collections;
public class BatchResourceLoader : MonoBehaviour, IResourceLoadSubscriber
{
    private ResourceManagerBase m_resourceMgr;
    private IBatchResourceLoadSubscriber    m_batchSubscriber;

    private int m_essResTotal;
    private int m_essResLoaded;


    public BatchResourceLoader()
    {
    } 
    void Awake()
    {
        m_essResTotal = 0;
        m_essResLoaded = 0;
    }

    public ResourceManagerBase resourceManager
    {
        get { return m_resourceMgr; }
        set{ m_resourceMgr = value; }
    }
    /// <summary>
    /// An empty list completes at once, without any batchStart call.
    /// </summary>
    public void startLoad(ArrayList itemList, IBatchResourceLoadSubscriber batchSubscriber)
    {
        m_batchSubscriber = batchSubscriber;

        m_essResTotal = itemList.Count;
        m_essResLoaded = 0;

        if (m_essResTotal == 0)
        {
            gameEssResLoaded();
            return;
        }

        foreach (ResourceItem item in itemList)
        {
            m_resourceMgr.load(item, this);
        }
    }

    #region IResourceLoadSubscriber
    /// <summary>
    /// batchStart fires for every item that starts before the first one finishes.
    /// </summary>
    public void onLoadStart(ResourceItem item)
    {
        if (m_essResLoaded == 0)
        {
            m_batchSubscriber.batchStart();
        }
    }
    public void onLoadProgress(ResourceItem item, float progress)
    {
    }
    /// <summary>
    /// Errors are forwarded but not counted, so a failed item keeps batchComplete from firing.
    /// </summary>
    public void onLoadError(ResourceItem item, string error)
    {
        m_batchSubscriber.batchError(error);
    }
    public void onLoadEnd(ResourceItem item, byte[] fileBytes)
    {
        _onLoadEnd();
    }
    public void onLoadEnd(ResourceItem item, AssetBundle bundle)
    {
        _onLoadEnd();
    }
    public void onLoadEnd(ResourceItem item, Object obj)
    {
        _onLoadEnd();
    }
    /// <summary>
    /// Any of the three completion overloads counts; with three items, the third completion reaches
    /// 3 &gt;= 3 and completes the batch.
    /// </summary>
    private void _onLoadEnd()
    {
        m_essResLoaded++;
        if (m_essResLoaded >= m_essResTotal)
        {
            gameEssResLoaded();
        }
    }
    #endregion
    protected void gameEssResLoaded()
    {
        m_batchSubscriber.batchComplete();
    }
}
