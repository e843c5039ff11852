/*
 * Draws a whole image at an offset inside its window. Paths ending in ".lk" get a decoder and
 * decryptor, while others pass nulls. The rect has zero width until the texture first exists, then
 * takes the texture's size.
 */
using UnityEngine;

/// <summary>
/// texture to draw for dll
/// </summary>
internal class TextureToDraw : ElementToDraw
{
	protected ExternalTextureWrapper m_textureWrapper;
	
	//-- ctor
	public TextureToDraw(ICWND owner, string rawPath, int destX, int destY)
		:base(owner, destX, destY, 0, 0)
	{
		IResourceDecoder decoder = null;
		IResourceDecryptor decryptor = null;
		if (rawPath.EndsWith(".lk"))
		{
                decoder = UCIDecoder.instance;
				decryptor = LKDefaultDecryptor.instance;
		}
		m_textureWrapper = ExternalTextureWrapper.getWrapper(ResourcePathBuilder.buildLKPlatformResPath(rawPath),
		                                                     decryptor, decoder);
	}
	
	//-- draw
	public override void draw()
	{
		// Nothing is drawn while the texture is null.
		if (m_textureWrapper.texture != null)
		{
			if (m_destRect.width == 0)
			{
				m_destRect.width = m_textureWrapper.texture.width;
				m_destRect.height = m_textureWrapper.texture.height;
			}
			GUI.DrawTexture(m_destRect, m_textureWrapper.texture);
		}
	}
}
