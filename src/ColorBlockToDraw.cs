using UnityEngine;

public class ColorBlockToDraw : ElementToDraw
{
	protected Color m_color;
	protected Texture2D m_colorBlock;

	//-- ctor
	public ColorBlockToDraw(ICWND owner, uint color, int destX, int destY, int destW, int destH)
		:base(owner, destX, destY, destW, destH)
	{
		m_color = UnityUtils.parseSolidColorBGR(color);

		m_colorBlock = new Texture2D(1, 1);
		// Texture is 1x1 and this writes outside it; with Repeat wrap (the default) the write
		// wraps onto its one pixel.
		m_colorBlock.SetPixel(1, 1, m_color);
		m_colorBlock.wrapMode = TextureWrapMode.Repeat;
		m_colorBlock.Apply();
	}

	public override void draw()
	{
		GUI.DrawTexture(m_destRect, m_colorBlock, ScaleMode.ScaleAndCrop, false, 0.0f);
	}

	/// <summary>
	/// Each block owns a texture, so this must run when the window clears its elements or it stays
	/// allocated.
	/// </summary>
	public override void removeFromWindow()
	{
		UnityEngine.Object.Destroy(m_colorBlock);
	}
}
