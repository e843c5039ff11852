/*
 * Loads external images into Texture2D objects, one wrapper per path, held in a static cache.
 * getWrapper returns the cached wrapper or creates one, and load registers it before loading so
 * later requests for the same path share it. When bytes arrive, bytesReady either converts
 * UCI-decoded raw pixels or lets Unity decode the file. It then assigns texture, whose setter
 * updates the size and raises textureLoaded.
 */
using System.Collections.Generic;

using UnityEngine;


public class ExternalTextureWrapper : ExternalResourceWrapper
{
    /// <summary>
    /// Subscribers to textureLoaded are notified on every texture assignment, including the one in
    /// the cache check.
    /// </summary>
    public delegate void TextureLoaded(ExternalTextureWrapper wrapper);

    public TextureLoaded textureLoaded;

    /// <summary>
    /// Keyed by the path passed to load; a .lk retry registers the same wrapper under the second
    /// path as well.
    /// </summary>
    private static Dictionary<string, ExternalTextureWrapper>   m_cachedTextureWrappers;
    protected Texture2D             m_texture;

    protected int                   m_textureWidth;
    protected int                   m_textureHeight;

    protected bool                  m_encrypted;
    protected bool                  m_needDecode;

    protected ExternalTextureWrapper()
    {
        m_texture = null;
        m_textureWidth = 0;
        m_textureHeight = 0;
    }

    static ExternalTextureWrapper()
    {
        m_cachedTextureWrappers = new Dictionary<string, ExternalTextureWrapper>();
    }
    /// <summary>
    /// decryptor and decoder only matter when a new wrapper is created. A cached wrapper is
    /// returned as is, possibly with its texture still null, and the caller then learns of the
    /// texture through textureLoaded.
    /// </summary>
    public static ExternalTextureWrapper getWrapper(string path, IResourceDecryptor decryptor = null, IResourceDecoder decoder = null)
    {
        ExternalTextureWrapper wrapper = null;
        if (!m_cachedTextureWrappers.TryGetValue(path, out wrapper))
        {
            wrapper = new ExternalTextureWrapper();
            wrapper.load(path, decryptor, decoder);
        }

        return wrapper;
    }

    private static Texture2D    getCachedTexture(string path)
    {
        ExternalTextureWrapper wrapper = null;
        m_cachedTextureWrappers.TryGetValue(path, out wrapper);

        return wrapper == null ? null : wrapper.texture;
    }
    private static void addExternalTextureWrapper(string path, ExternalTextureWrapper wrapper)
    {
        if (!m_cachedTextureWrappers.ContainsKey(path))
            m_cachedTextureWrappers.Add(path, wrapper);
    }

    /// <summary>
    /// Setting the texture recomputes width and height from it, or zero for null, before listeners
    /// are notified.
    /// </summary>
    public virtual Texture2D texture
    {
        get { return m_texture; }
        set 
        {
            m_texture = value;
            if (m_texture != null)
            {
                m_textureWidth = m_texture.width;
                m_textureHeight = m_texture.height;
            }
            else
            {
                m_textureWidth = 0;
                m_textureHeight = 0;
            }
            if (textureLoaded != null)
            {
                textureLoaded(this);
            }
        }

    }

    public int textureWidth { get { return m_textureWidth; } }
    public int textureHeight { get { return m_textureHeight; } }


    protected override void load(string path, IResourceDecryptor decryptor, IResourceDecoder decoder)
    {
        addExternalTextureWrapper(path, this);
        base.load(path, decryptor, decoder);
    }


    /// <summary>
    /// Checks whether the wrapper cached for this path already holds a texture; if it does, the
    /// assignment notifies listeners and processing stops.
    /// </summary>
    protected override bool checkCachedWhenLoaded(ResourceItem item, byte[] fileBytes)
    {
        texture = getCachedTexture(item.path);

        return texture != null;
    }


    protected override object getDecodeParam()
    {
        return new UCIDecoder.UCIDecoderParam();
    }

    /// <summary>
    /// With a decoder, the bytes are raw pixels described by the UCI parameter. Rows are stride
    /// bytes apart, and the first row becomes the top of the texture because Texture2D rows count
    /// from the bottom; with height 4, row 0 lands at y 3.
    /// </summary>
    protected override void bytesReady(byte[] fileBytes, object decodeParam, ResourceItem item)
    {
        UCIDecoder.UCIDecoderParam UCIParam = decodeParam as UCIDecoder.UCIDecoderParam;
        Texture2D   tex2d       = null;
        if (m_resDecoder != null)
        {
            m_textureWidth  = UCIParam.w;
            m_textureHeight = UCIParam.h;
            tex2d = new Texture2D(m_textureWidth, m_textureHeight);
            tex2d.anisoLevel = 0;
            tex2d.filterMode = FilterMode.Point;

            // For 32 bpp, pixel j of a row starts at 4*j, with bytes in blue, green, red, alpha
            // order, so byte +2 is red and byte +3 is alpha. Depths other than 32 and 24 leave the
            // new texture unfilled.
            if (UCIParam.bpp == 32)
            {
                for (int i = 0; i < m_textureHeight; ++i)
                {
                    int startIdx = i * UCIParam.stride;
                    for (int j = 0; j < m_textureWidth; ++j)
                    {
                        int curIdx = startIdx + 4 * j;

                        tex2d.SetPixel(j, m_textureHeight - i - 1, new Color(fileBytes[curIdx + 2] / 255.0f, fileBytes[curIdx + 1] / 255.0f, fileBytes[curIdx + 0] / 255.0f, fileBytes[curIdx + 3] / 255.0f));
                    }
                }
            }
            else if (UCIParam.bpp == 24)
            {
                // For 24 bpp, pixels are 3 bytes in the same blue, green, red order, with alpha
                // fixed at 1.
                for (int i = 0; i < m_textureHeight; ++i)
                {
                    int startIdx = i * UCIParam.stride;
                    for (int j = 0; j < m_textureWidth; ++j)
                    {
                        int curIdx = startIdx + 3 * j;

                        tex2d.SetPixel(j, m_textureHeight - i - 1, new Color(fileBytes[curIdx + 2] / 255.0f, fileBytes[curIdx + 1] / 255.0f, fileBytes[curIdx + 0] / 255.0f, 1.0f));
                    }
                }
            }
            tex2d.Apply();
        }
        else
        {
            // Without a decoder the bytes are an encoded image file; LoadImage replaces the 1x1
            // placeholder with an image of the decoded size.
            tex2d = new Texture2D(1, 1);
            tex2d.LoadImage(fileBytes);
        }

        texture = tex2d;
    }

}
