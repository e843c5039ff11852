/*
 * Draws one sprite region of an atlas texture at the node's stage position, stretched to the
 * node's width and height, which start at the sprite's pixel size.
 */
using UnityEngine;

// IMAGE
public class AUIImage : AUIDisplayObject
{
    protected AUIAtlas m_atlas;
    protected AUIAtlasInnerSprite m_atlasSprite;

    public AUIImage()
    {
        m_atlas = null;
        m_atlasSprite = null;
    }

    public AUIImage(AUIAtlas atlas, string spriteInAtlas)
    {
        m_atlas = atlas;
        m_atlasSprite = m_atlas.getSprite(spriteInAtlas);
        if (m_atlas != null && m_atlasSprite != null)
        {
            width  = m_atlasSprite.width;
            height = m_atlasSprite.height;
        }
    }

    // protected functions
    protected override void _render()
    {
        // Nothing is drawn if the atlas, its texture or the sprite is missing, for example when
        // the sprite name was not found in the atlas.
        if (m_atlas == null || m_atlas.atlasTexture == null || m_atlasSprite == null || !visible)
        {
            return;
        }

        GUI.DrawTextureWithTexCoords(
            new Rect(m_stageX, m_stageY, width, height),
            m_atlas.atlasTexture,
            m_atlasSprite.uvRect);
    }
}
