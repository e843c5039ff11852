/*
 * Caches one icon object per icon name and loads its image through the shared decryptor and
 * decoder. Constructing an icon sets iconName. That starts the load and registers the instance in
 * the cache at once, so later getIcon calls for the same name get this object even while its
 * texture is still loading. When the base class assigns the texture, the image is split down the
 * middle into a normal and a disabled texture, and inventoryLoaded is raised.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 平台道具贴图，左半为正常贴图，右半为禁用贴图
/// </summary>
public class PlatformInventoryIcon : ExternalTextureWrapper {
    public delegate void InventoryLoaded(PlatformInventoryIcon icon);

    public InventoryLoaded inventoryLoaded = null;

    /// <summary>
    /// Shared across all icons and keyed by icon name. Entries are only ever added, never replaced.
    /// </summary>
    private static Dictionary<string, PlatformInventoryIcon> m_cachedInventoryIcons = new Dictionary<string, PlatformInventoryIcon>();

    private string m_iconName;

    private Texture2D m_normalTexture = null;

    private Texture2D m_disableTexture = null;

    protected PlatformInventoryIcon(uint argClientItemId)
        : this(ResourcePathBuilder.getInventoryItemFullName(argClientItemId)) {
    }

    /// <summary>
    /// Assigning iconName here is what starts the load; no separate call is needed.
    /// </summary>
    protected PlatformInventoryIcon(string argIconName) {
        iconName = argIconName;
    }

    public static PlatformInventoryIcon getIcon(uint clientItemId) {
        PlatformInventoryIcon icon = null;
        // Uses the same full name as the uint constructor, so the id and name overloads share
        // cache entries.
        if (!m_cachedInventoryIcons.TryGetValue(ResourcePathBuilder.getInventoryItemFullName(clientItemId), out icon)) {
            icon = new PlatformInventoryIcon(clientItemId);
        }

        return icon;
    }

    public static PlatformInventoryIcon getIcon(string iconName) {
        PlatformInventoryIcon icon = null;
        if (!m_cachedInventoryIcons.TryGetValue(iconName, out icon)) {
            icon = new PlatformInventoryIcon(iconName);
        }

        return icon;
    }

    private static void addPlatformInventoryIcon(string clientItemName, PlatformInventoryIcon icon) {
        // The first instance registered for a name wins; a later one with that name is not cached.
        if (!m_cachedInventoryIcons.ContainsKey(clientItemName)) {
            m_cachedInventoryIcons.Add(clientItemName, icon);
        }
    }

    public string iconName {
        get { return m_iconName; }
        private set {
            m_iconName = value;
            
            // Builds the file path from the name and loads it with LKDefaultDecryptor and
            // UCIDecoder.
            load(ResourcePathBuilder.buildLKPlatformInventoryItemPath(m_iconName), LKDefaultDecryptor.instance, UCIDecoder.instance);
        }
    }

    public Texture2D normalTexture { get { return m_normalTexture; } }

    public Texture2D disableTexture { get { return m_disableTexture; } }

    /// <summary>
    /// Load the specified path, decryptor and decoder.
    /// </summary>
    /// <param name='path'>
    /// Path.
    /// </param>
    /// <param name='decryptor'>
    /// Decryptor.
    /// </param>
    /// <param name='decoder'>
    /// Decoder.
    /// </param>
    protected override void load(string path, IResourceDecryptor decryptor, IResourceDecoder decoder) {
        // Registers before the base load starts, so the cache entry exists before any texture
        // arrives.
        addPlatformInventoryIcon(m_iconName, this);
        base.load(path, decryptor, decoder);
    }

    public override Texture2D texture { 
        get { return base.texture; }
        set {
            base.texture = value;
            
            if (m_texture != null) {
                // The split runs only once. Later texture assignments leave both halves unchanged
                // and do not raise inventoryLoaded again.
                if (m_normalTexture == null || m_disableTexture == null) {
                    // Each half is half the source width, so a 128x64 source gives two 64x64
                    // textures.
                    m_normalTexture = new Texture2D((int)(m_textureWidth * 0.5f), m_texture.height, TextureFormat.ARGB32, false);
                    m_normalTexture.anisoLevel = 9;
                    m_normalTexture.filterMode = FilterMode.Trilinear;

                    m_disableTexture = new Texture2D((int)(m_textureWidth * 0.5f), m_texture.height, TextureFormat.ARGB32, false);
                    m_disableTexture.anisoLevel = 9;
                    m_disableTexture.filterMode = FilterMode.Trilinear;

                    Color[] pixels = m_texture.GetPixels();
                    
                    for(int n = 0; n < m_textureHeight; n++) {
                        for(int i = 0; i < m_textureWidth; i++) {
                            Color rgba = pixels[n * m_textureWidth + i];
                            // For a 128-wide source, columns 0 to 63 go to the normal texture at
                            // the same x. Column 64 maps to x 0 of the disabled texture, and
                            // column 127 to x 63.
                            int disableIndex = i - (int)(m_textureWidth * 0.5f);

                            if(disableIndex < 0 )
                                m_normalTexture.SetPixel(i, n, rgba);
                            else
                                m_disableTexture.SetPixel(disableIndex, n, rgba);
                        }
                    }

                    m_normalTexture.Apply();
                    m_disableTexture.Apply();

                    // Raised only at the split, so a handler attached afterwards never runs for
                    // this icon.
                    if(inventoryLoaded != null)
                        inventoryLoaded(this);
                }

            }
        }
    }

}
