/*
 * Draws an atlas sprite stretched to the object's width and height as nine pieces. The corners
 * keep their native size, the edges stretch along one axis, and the centre stretches along both.
 * m_scale9Grid is in sprite pixels: x and y are the left and top border sizes, and width and
 * height are the stretchable inner size. Screen rects run top-down from the stage position, but UV
 * rects run bottom-up, so the top row samples the upper end of the sprite's UV rect. Several
 * pieces take their position from the rect of the piece before, so the order of the nine draws
 * matters.
 */
using UnityEngine;

public class AUIScale9GridImage : AUIImage
{
    private Rect m_scale9Grid;

    public AUIScale9GridImage()
    {
    }

    public AUIScale9GridImage(AUIAtlas atlas, string spriteName, Rect scale9Grid)
        : base(atlas, spriteName)
    {
        m_scale9Grid = scale9Grid;
    }

    protected override void _render()
    {
        // Nothing is drawn without an atlas, a sprite and a texture, or while the object is
        // hidden.
        if (m_atlas == null || m_atlasSprite == null || m_atlas.atlasTexture == null || !visible)
        {
            return;
        }

        Rect atlasSpriteUVRect = m_atlasSprite.uvRect;
        Rect drawUVRect=new Rect(); 
        Rect drawScreenRect=new Rect();
        float atlasSpriteWidth = m_atlasSprite.width;
        float atlasSpriteHeight = m_atlasSprite.height;
        float scale9GridX = m_scale9Grid.x;
        float scale9GridY = m_scale9Grid.y;
        float scale9GridWidth = m_scale9Grid.width;
        float scale9GridHeight = m_scale9Grid.height;
        // The centre takes whatever the left and right borders leave. For example, a 30-pixel
        // sprite with grid x 10 and width 10 has a right border of 10, so drawing it at width 100
        // leaves a centre 80 wide.
        float gridCenterWidth = width - scale9GridX - (atlasSpriteWidth - scale9GridX - scale9GridWidth);
        float gridCenterHeight = height - scale9GridY - (atlasSpriteHeight - scale9GridY - scale9GridHeight);
        float rightWidth = atlasSpriteWidth - scale9GridX - scale9GridWidth;
        float bottomHeight = atlasSpriteHeight - scale9GridY - scale9GridHeight;
        // These are the shares of the sprite taken by the left and top borders, e.g. 10 / 30 ≈
        // 0.333.
        float uvX = scale9GridX / atlasSpriteWidth;
        float uvY = scale9GridY / atlasSpriteHeight;


        // topLeft
        drawScreenRect.Set(m_stageX, m_stageY, scale9GridX, scale9GridY);
        // Because V grows upward, the top strip starts at the top of the sprite's UV rect minus
        // the top border's share.
        drawUVRect.Set(atlasSpriteUVRect.x, atlasSpriteUVRect.y + atlasSpriteUVRect.height - atlasSpriteUVRect.height * uvY,
         atlasSpriteUVRect.width * uvX, atlasSpriteUVRect.height * uvY);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);

        //top
        drawScreenRect.Set(m_stageX + scale9GridX, m_stageY, gridCenterWidth, scale9GridY);
        // This piece starts at the right edge of the previous piece's UV rect, so it depends on
        // the top-left piece being set first.
        drawUVRect.Set(drawUVRect.x + drawUVRect.width, drawUVRect.y, atlasSpriteUVRect.width * scale9GridWidth / atlasSpriteWidth,
         drawUVRect.height);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);

        //topRight
        drawScreenRect.Set(m_stageX + scale9GridX + gridCenterWidth, m_stageY, rightWidth, scale9GridY);
        drawUVRect.Set(drawUVRect.x + drawUVRect.width, drawUVRect.y, atlasSpriteUVRect.width * rightWidth / atlasSpriteWidth,
         drawUVRect.height);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);


        //left
        drawScreenRect.Set(m_stageX, m_stageY + scale9GridY, scale9GridX, gridCenterHeight);
        // The middle row in UV space sits directly above the bottom strip, so it starts
        // bottomHeight's share up from the UV rect's base.
        drawUVRect.Set(atlasSpriteUVRect.x, atlasSpriteUVRect.y + atlasSpriteUVRect.height * bottomHeight / atlasSpriteHeight
         , atlasSpriteUVRect.width * scale9GridX / atlasSpriteWidth, atlasSpriteUVRect.height * scale9GridHeight / atlasSpriteHeight
        );
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);

        //center
        drawScreenRect.Set(m_stageX + scale9GridX, m_stageY + scale9GridY, gridCenterWidth, gridCenterHeight);
        drawUVRect.Set(drawUVRect.x + drawUVRect.width, drawUVRect.y, atlasSpriteUVRect.width * scale9GridWidth / atlasSpriteWidth
         , drawUVRect.height);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);

        //right
        drawScreenRect.Set(drawScreenRect.x + drawScreenRect.width, drawScreenRect.y, rightWidth, drawScreenRect.height);
        drawUVRect.Set(drawUVRect.x + drawUVRect.width, drawUVRect.y, atlasSpriteUVRect.width * rightWidth / atlasSpriteWidth
         , drawUVRect.height);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);

        //bottomleft
        drawScreenRect.Set(m_stageX, drawScreenRect.y + drawScreenRect.height, scale9GridX, bottomHeight);
        // The bottom strip samples from the very base of the sprite's UV rect.
        drawUVRect.Set(atlasSpriteUVRect.x, atlasSpriteUVRect.y, atlasSpriteUVRect.width * scale9GridX / atlasSpriteWidth,
         atlasSpriteUVRect.height * bottomHeight / atlasSpriteHeight);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);

        //bottom
        drawScreenRect.Set(drawScreenRect.x + drawScreenRect.width, drawScreenRect.y, gridCenterWidth, drawScreenRect.height);
        drawUVRect.Set(drawUVRect.x + drawUVRect.width, drawUVRect.y, atlasSpriteUVRect.width * scale9GridWidth / atlasSpriteWidth,
         drawUVRect.height);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);


        //bottomright
        drawScreenRect.Set(drawScreenRect.x + drawScreenRect.width, drawScreenRect.y, rightWidth, drawScreenRect.height);
        drawUVRect.Set(drawUVRect.x + drawUVRect.width, drawUVRect.y, atlasSpriteUVRect.width * rightWidth / atlasSpriteWidth,
         drawUVRect.height);
        GUI.DrawTextureWithTexCoords(drawScreenRect, m_atlas.atlasTexture, drawUVRect);
    }
}
