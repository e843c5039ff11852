/*
 * Draws a whole texture at the stage position. Assigning the texture resizes the object to the
 * texture's pixel size, or to 0×0 for null, so any custom width or height must be set after the
 * texture is assigned.
 */
using UnityEngine;

public class AUISimpleTexture : AUIDisplayObject
{
    private Texture m_texture;

    public AUISimpleTexture()
    {
    }

    public Texture texture
    {
        set
        {
            m_texture = value;
            if (m_texture != null)
            {
                width = m_texture.width;
                height = m_texture.height;
            }
            else
            {
                width = height = 0;
            }
        }

        get { return m_texture; }
    }

    protected override void _render()
    {
        if (m_texture == null || !visible)
        {
            return;
        }
        GUI.DrawTexture(new Rect(m_stageX, m_stageY, width, height), m_texture);
    }
}
