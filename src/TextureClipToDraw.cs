/*
 * Draws a pixel sub-rectangle of an image, measured from the top, into a destination rect of the
 * given size. On the first draw after the texture is available, the source is clamped to the
 * texture and converted to cached normalized coordinates with y flipped.
 */
using UnityEngine;

/// <summary>
/// texture clip to draw for dll
/// </summary>
internal class TextureClipToDraw : TextureToDraw
{
	protected int m_srcX;
	protected int m_srcY;
	protected int m_srcW;
	protected int m_srcH;
	protected Rect m_textureRect;
	
	//-- ctor
	public TextureClipToDraw(ICWND owner, string rawPath, int destX, int destY, int destW, int destH,
	                         int srcX, int srcY, int srcW, int srcH)
		:base(owner, rawPath, destX, destY)
	{
		m_destRect.width = destW;
		m_destRect.height = destH;
		m_srcX = srcX;
		m_srcY = srcY;
		m_srcW = srcW;
		m_srcH = srcH;
		// An x of -1 marks the texture coordinates as not computed yet.
		m_textureRect.Set(-1, -1, -1, -1);
	}
	
	//-- draw
	public override void draw()
	{
		if (m_textureWrapper.texture != null)
		{
			if (m_textureRect.x == -1)
			{
				int textureWidth = m_textureWrapper.texture.width;
				int textureHeight = m_textureWrapper.texture.height;
				
				if ((m_srcX + m_srcW) > textureWidth)
				{
					m_srcW = textureWidth - m_srcX;
				}
				if ((m_srcY + m_srcH) > textureHeight)
				{
					m_srcH = textureHeight - m_srcY;
				}
				// Example: for a 256x128 texture and source (64, 32, 32, 16), the result is x
				// 0.25, y 1 - 48/128 = 0.625, w 0.125 and h 0.125.
				m_textureRect.Set(m_srcX * 1.0f / textureWidth, (1.0f - (m_srcY + m_srcH) * 1.0f / textureHeight),
				                  m_srcW * 1.0f / textureWidth, m_srcH * 1.0f / textureHeight);
			}
			
			GUI.DrawTextureWithTexCoords(m_destRect, m_textureWrapper.texture, m_textureRect);
		}
	}
}
