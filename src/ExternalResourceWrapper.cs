/*
 * Base for loading a file by path through the shared resource manager and turning its bytes into
 * something usable. load builds a ResourceItem and subscribes this object. The byte-array
 * onLoadEnd then runs the cache check, optional decryption, optional decoding and bytesReady;
 * subclasses override the cache check, the decode parameter and bytesReady. The first load error
 * triggers one retry with the .lk suffix toggled.
 */
using System;

using UnityEngine;


public class ExternalResourceWrapper : IResourceLoadSubscriber
{
    private static ResourceManagerBase m_resourceMgr;

    /// <summary>
    /// Runs on first use of the class and needs a GameObject named StartupGlobalObject that has a
    /// ResourceManagerBase; without one, the static constructor throws.
    /// </summary>
    static ExternalResourceWrapper()
    {
        m_resourceMgr = GameObject.Find("StartupGlobalObject").GetComponent<ResourceManagerBase>();
    }

    protected IResourceDecryptor m_resDecryptor;
    protected IResourceDecoder  m_resDecoder;

    public ExternalResourceWrapper()
    {
        m_resDecoder = null;
        m_resDecryptor = null;

        m_firstLoadError = true;
    }

    protected virtual void    load(string path, IResourceDecryptor decryptor = null, IResourceDecoder decoder = null)
    {
        m_resDecoder = decoder;
        m_resDecryptor = decryptor;
        // The item id comes from the manager for this path, and the current time is passed as the
        // fourth constructor argument.
        ResourceItem item = new ResourceItem(m_resourceMgr.getExternalResourceId(path), path, string.Empty, DateTime.Now.ToFileTime(), false);
        m_resourceMgr.load(item, this);
    }

    #region IResourceLoadSubscriber
    public void onLoadStart(ResourceItem item)
    {
    }

    public void onLoadProgress(ResourceItem item, float progress)
    {
    }

    public void onLoadEnd(ResourceItem item, AssetBundle bundle)
    {
    }

    public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
    {
    }
    
    private bool m_firstLoadError;
    /// <summary>
    /// Only the first error retries. "a/b.png" is retried as "a/b.png.lk" with the default
    /// decryptor and UCI decoder, and "a/b.png.lk" as "a/b.png" with neither. Later errors are
    /// ignored.
    /// </summary>
    public void onLoadError(ResourceItem item, string error)
    {
        if (m_firstLoadError == true)
        {
            m_firstLoadError = false;
            if (item.path.EndsWith(".lk"))
            {
				string path = item.path.Substring(0, item.path.Length - 3);
                load(path);
            }
            else
            {
                string path = item.path + ".lk";
                load(path, LKDefaultDecryptor.instance, UCIDecoder.instance);
            }
        }
    }

    /// <summary>
    /// The decode parameter object is created before decoding so the decoder can fill it and
    /// bytesReady can read it back.
    /// </summary>
    public void onLoadEnd(ResourceItem item, byte[] fileBytes)
    {
        if (checkCachedWhenLoaded(item, fileBytes) == true)
        {
            return;
        }

        byte[]      texBytes    = fileBytes;
        if (m_resDecryptor != null)
        {
            texBytes = m_resDecryptor.decrypt(texBytes);
        }
        object decodeParam = getDecodeParam();
        if (m_resDecoder != null)
        {
            texBytes = m_resDecoder.decode(texBytes, decodeParam);
        }

        bytesReady(texBytes, decodeParam, item);
    }

    /// <summary>
    /// Returning true skips all processing, so this base class discards the bytes; a subclass
    /// returns false when work is still needed.
    /// </summary>
    protected virtual bool checkCachedWhenLoaded(ResourceItem item, byte[] fileBytes)
    {
        return true;
    }


    protected virtual object getDecodeParam()
    {
        return null;
    }

    protected virtual void bytesReady(byte[] fileBytes, object decodeParam, ResourceItem item)
    {
    }
    #endregion
}
