/*
 * Holds a texture atlas as a Unity component: a serialized texture plus a serialized list of
 * sprite entries, each with a name, a source asset path, a UV rectangle and a pixel size. Name
 * lookups go through getSprite, which scans the list once per name and caches each hit in a
 * dictionary that is not serialized and is rebuilt on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class AUIAtlas : MonoBehaviour
{
    [SerializeField]
    private Texture2D m_textureAtlas;
    [SerializeField]
    private List<AUIAtlasInnerSprite> m_sprites;
    /// <summary>
    /// Cache of name lookups that only getSprite fills; it is not serialized, so it starts empty
    /// after each load and refills as names are requested.
    /// </summary>
    private Dictionary<string, AUIAtlasInnerSprite> m_spriteMap;
    [SerializeField]
    private List<int> m_testList;

    public AUIAtlas() { }

    public Texture2D atlasTexture
    {
        get
        {
            return m_textureAtlas;
        }
        set
        {
            m_textureAtlas = value;
        }
    }

    public List<AUIAtlasInnerSprite> sprites
    {
        get
        {
            // Creates the list when the field is still null, so callers can add to the returned
            // list without checking for null.
            if (null == m_sprites)
            {
                m_sprites = new List<AUIAtlasInnerSprite>();
            }
            return m_sprites;
        }
    }

    /// <summary>
    /// Linear scan that compares asset paths; the cache is keyed by sprite name, so it is not used
    /// here.
    /// </summary>
    public bool isSpriteExist(string assetPath)
    {
        foreach (AUIAtlasInnerSprite item in this.sprites)
        {
            if (item.assetPath == assetPath)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// On a cache miss, takes the first list entry whose name matches and caches it, so later
    /// entries with the same name are never returned. A name with no match returns null and is not
    /// cached, so each such call scans the whole list again.
    /// </summary>
    public AUIAtlasInnerSprite getSprite(string spriteName)
    {
        AUIAtlasInnerSprite sprite = null;
        if (!this.spriteMap.TryGetValue(spriteName, out sprite))
        {
            foreach (AUIAtlasInnerSprite item in sprites)
            {
                if (item.spriteName == spriteName)
                {
                    sprite = item;
                    spriteMap.Add(spriteName, sprite);
                    break;
                }
            }
        }
        return sprite;
    }

    private Dictionary<string, AUIAtlasInnerSprite> spriteMap
    {
        get
        {
            if (null == m_spriteMap)
            {
                m_spriteMap = new Dictionary<string, AUIAtlasInnerSprite>();
            }
            return m_spriteMap;
        }
    }
}

[System.Serializable]
public class AUIAtlasInnerSprite
{
    [SerializeField]
    private Rect m_uvRect;
    [SerializeField]
    private string m_name;
    [SerializeField]
    private string m_assetPath;
    [SerializeField]
    private int m_width;
    [SerializeField]
    private int m_height;

    public AUIAtlasInnerSprite(string argSpriteName, string argAssetPath, Rect argUVRect)
    {
        this.spriteName = argSpriteName;
        this.assetPath = argAssetPath;
        this.uvRect = argUVRect;
    }

    public string spriteName
    {
        get
        {
            return m_name;
        }
        set
        {
            m_name = value;
        }
    }

    public Rect uvRect
    {
        get
        {
            return m_uvRect;
        }
        set
        {
            m_uvRect = value;
        }
    }

    public string assetPath
    {
        get
        {
            return m_assetPath;
        }
        set
        {
            m_assetPath = value;
        }
    }

    public int width
    {
        get
        {
            return m_width;
        }
        set
        {
            m_width = value;
        }
    }

    public int height
    {
        get
        {
            return m_height;
        }
        set
        {
            m_height = value;
        }
    }
}
